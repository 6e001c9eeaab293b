using UnityEngine;
using DG.Tweening;

/// <summary>
/// Hand guide: slides the finger from one point to another to show the child where to drag, over
/// and over when looping, or once, after which it hides and calls back.
/// </summary>
public class FingerGuideManager : MonoBehaviour
{
    Vector3 fromPos;
    Vector3 toPos;
    bool loop;
    System.Action callBack;

    public void Init(Vector3 fromPos, Vector3 toPos, bool loop = false, System.Action callBack = null)
    {
        this.fromPos = fromPos;
        this.toPos = toPos;
        this.loop = loop;
        this.callBack = callBack;
        Move();
    }

    void Move()
    {
        transform.position = fromPos;
        // One second a slide; a looping guide starts again from the first point after a short pause.
        transform.DOMove(toPos, 1f).SetEase(Ease.Linear).OnComplete(() =>
        {
            if (loop)
            {
                Invoke("Move", 0.5f);
                return;
            }
            gameObject.SetActive(false);
            if (callBack != null) callBack();
        });
    }
}
