using UnityEngine;
using DG.Tweening;

/// <summary>
/// Sends an object off once it has been reached: it spins one full turn while rising 300 units,
/// then hides and calls back.
/// </summary>
public class GOMoveAnimaton : MonoBehaviour
{
    public void RotateAndMove(System.Action callBack = null)
    {
        transform.DOLocalRotate(new Vector3(0, 0, 360), 1f, RotateMode.FastBeyond360).SetEase(Ease.Linear);
        transform.DOLocalMoveY(transform.localPosition.y + 300f, 1f).SetEase(Ease.Linear).OnComplete(() =>
        {
            gameObject.SetActive(false);
            if (callBack != null) callBack();
        });
    }
}
