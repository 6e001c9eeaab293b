/*
 * Drop target that accepts only the dragged M5Drag whose dragIndex equals its own index. A match
 * hides the dragged piece, shows this slot's image, fires OnDropComplete and plays a success
 * sound; a mismatch plays two failure sounds.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class M5Drop : MonoBehaviour, IDropHandler
{
    public delegate void DropComplete();
    public DropComplete OnDropComplete;
    public Image image;

    private int dropIndex;

    void Start()
    {

    }

    void Update()
    {

    }

    public void SetInfo(int index, Sprite sprite,bool active)
    {
        dropIndex = index;
        image.sprite = sprite;
        image.gameObject.SetActive(active);
    }

    public void OnDrop(PointerEventData eventData)
    {
        // A visible image means the slot is already filled, either by an earlier match or by
        // SetInfo with active true, so any further drop is ignored.
        if (image.IsActive())
        {
            return;
        }

        M5Drag draggableItem = eventData.pointerDrag.GetComponent<M5Drag>();
        if (draggableItem.dragIndex == dropIndex)
        {
            draggableItem.gameObject.SetActive(false);
            this.image.gameObject.SetActive(true);
            draggableItem.ResetPos();
            if (OnDropComplete != null)
            {
                OnDropComplete();
            }

            SoundManager.Instance.PlaySound("SXSounds", new string[] { "se_right" }, SoundType.Operate, false, null);
        }
        else
        {
            SoundManager.Instance.PlaySound("SXSounds", new string[] { "se_wrong" }, SoundType.Operate, false, null);
            SoundManager.Instance.PlaySound("SXSounds", new string[] { "no" }, SoundType.Scene, false, null);
        }
    }
}
