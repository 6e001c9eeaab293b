using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A hamster of the whack game (Level6): it pops up holding a number, and a tap hits it. The one
/// holding the answer ducks back into its hole and raises OnSelectNum; any other shakes off the hit.
/// </summary>
public class HamsterPig : MonoBehaviour, IPointerClickHandler
{
    public delegate void SelectNum();
    public SelectNum OnSelectNum;

    /// <summary>
    /// false when a hit lands (no more knocks until the hamster has reacted), true once a wrong
    /// hamster has shaken it off.
    /// </summary>
    public delegate void BeatPig(bool click);
    public BeatPig OnBeatPig;

    public Image numImg;

    /// <summary>
    /// Set by the level; a hamster ignores taps while it is false.
    /// </summary>
    public bool isBeat = true;

    //洞内的深度
    public float hideY = 200f;

    private bool isRight;

    //洞口位置
    private Vector3 sourePos;

    void Awake()
    {
        // Captured in Awake, as Move can run before Start on a hamster just switched on.
        sourePos = transform.localPosition;
    }

    void Update()
    {

    }

    public void SetNumInfo(Sprite sprite, bool right)
    {
        numImg.sprite = sprite;
        numImg.SetNativeSize();
        isRight = right;
    }

    /// <summary>
    /// Pops up out of the hole.
    /// </summary>
    public void Move()
    {
        transform.localPosition = sourePos - new Vector3(0, hideY, 0);
        transform.DOLocalMove(sourePos, 0.3f);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!isBeat)
            return;

        if (OnBeatPig != null)
            OnBeatPig(false);

        if (isRight)
        {
            SoundManager.Instance.PlaySound("SXSounds", new string[] { "se_right" }, SoundType.Operate, false, null);
            transform.DOLocalMove(sourePos - new Vector3(0, hideY, 0), 0.3f).OnComplete(() =>
            {
                if (OnSelectNum != null)
                    OnSelectNum();
            });
        }
        else
        {
            SoundManager.Instance.PlaySound("SXSounds", new string[] { "se_wrong" }, SoundType.Operate, false, null);
            transform.DOShakePosition(1, new Vector3(5, 5, 0), 10, 90, false, true).OnComplete(() =>
            {
                transform.localPosition = sourePos;
                if (OnBeatPig != null)
                    OnBeatPig(true);
            });
        }
    }
}
