/*
 * Drop slot that accepts a ToyDrap whose selfTag equals its own tag. SetShadow assigns the outline
 * sprite, the tag and a location index, and shows the shadow. A matching drop hides the toy,
 * copies its sprite into this slot's image, and flies that image to the object named Target while
 * spinning and shrinking it over one second. When the flight ends, the image is hidden and its
 * transform restored, then OnToyPlaceComplete receives the tag and location index. A mismatch only
 * plays an error sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
public class ToyDrop : MonoBehaviour, IDropHandler
{
    public delegate void ToyPlaceComplete(int tag, int locationIndex);
    public ToyPlaceComplete OnToyPlaceComplete;

    public Image shadow;
    public Image image;

    private int selfTag;

    GameObject target;

    int locIndex;

    Vector3 shadowPos;
    void Start()
    {
        // The fly-out destination is looked up once by name, so Start must run before the first
        // matching drop.
        target = GameObject.Find("Target");
        // The original position is kept so that SetOffset shifts relative to it instead of piling
        // up offsets.
        shadowPos = shadow.gameObject.transform.localPosition;
    }
    void Update()
    {

    }

    /// <summary>
    /// 设置阴影偏移量
    /// </summary>
    /// <param name="offset"></param>
    public void SetOffset(float offset)
    {
        // An offset of zero restores the exact original position, including its z.
        if (offset == 0)
        {
            shadow.transform.localPosition = shadowPos;
            return;
        }
        // Only x is shifted, and z is forced to 0. For example, an original x of 10 with offset 5
        // gives x 15.
        shadow.transform.localPosition = new Vector3(shadowPos.x + offset, shadowPos.y, 0);

    }

    /// <summary>
    ///是否要阴影
    /// </summary>
    /// <param name="active"></param>
    public void IsShadow(bool active)
    {
        shadow.gameObject.SetActive(active);
    }

    public void SetShadow(Sprite sprite, int tag, int locationIndex)
    {
        shadow.sprite = sprite;
        shadow.SetNativeSize();
        selfTag = tag;
        locIndex = locationIndex;

        IsShadow(true);
    }

    public void OnDrop(PointerEventData eventData)
    {
        var toyDrag = eventData.pointerDrag.GetComponent<ToyDrap>();
        if (toyDrag.selfTag == selfTag)
        {

            toyDrag.gameObject.SetActive(false);
            toyDrag.ResetPosition();

            image.sprite = toyDrag.image.sprite;
            image.gameObject.SetActive(true);
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "reduce" }, SoundType.Scene);
            // Three one-second tweens run together: a full turn, a shrink to zero and a move to
            // Target. Only the move's completion callback is used.
            image.transform.DOLocalRotate(new Vector3(0, 0, 360), 1f, RotateMode.FastBeyond360);
            image.transform.DOScale(new Vector3(0, 0, 0), 1f);//飞出
            image.transform.DOMove(target.transform.position, 1f).OnComplete(() =>
            {
                image.gameObject.SetActive(false);
                // The local transform is reset so the image starts unrotated, full size and
                // centred on the next match.
                image.transform.localPosition = Vector3.zero;
                image.transform.localEulerAngles = Vector3.zero;
                image.transform.localScale = new Vector3(1, 1, 1);

                if (OnToyPlaceComplete != null)
                {
                    OnToyPlaceComplete(selfTag, locIndex);
                }
            });

        }
        else
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "error" }, SoundType.Scene);
        }
    }


}
