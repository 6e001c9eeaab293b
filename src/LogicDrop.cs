/*
 * Judges LogicDrag items dropped on it. An item is accepted when its dragIndex equals dropIndex
 * or, failing that, when its sprite name equals dragName. On acceptance the item is sent home and
 * hidden, its sprite is copied into this slot's image, OnDropComplete receives the stored vector
 * and a right sound plays. Otherwise only a wrong sound plays. SetInfo prepares the slot and keeps
 * its image hidden until a match.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
public class LogicDrop : MonoBehaviour, IDropHandler
{

    public delegate void DropComplete(Vector2 vector2);
    public DropComplete OnDropComplete;

    public int dropIndex;

    public Image image;

    Vector2 vector2 = Vector2.zero;

    public string dragName = string.Empty;
    // Use this for initialization
    void Start()
    {

    }
    void Update()
    {

    }
    /// <summary>
    /// Stores the index, vector and expected sprite name used by OnDrop, and hides the slot image.
    /// </summary>
    public void SetInfo(int index, Vector2 v, string name)
    {
        dropIndex = index;
        vector2 = v;
        this.dragName = name;
        image.gameObject.SetActive(false);
    }

    public void OnDrop(PointerEventData eventData)
    {
        // Expects the dragged object to carry a LogicDrag component.
        LogicDrag logicDrag = eventData.pointerDrag.GetComponent<LogicDrag>();
        if (logicDrag.dragIndex == dropIndex)
        {
            // ResetPos runs before the item is deactivated, so it is back at its home position
            // whenever it is shown again.
            logicDrag.ResetPos();
            image.gameObject.SetActive(true);
            image.sprite = logicDrag.image.sprite;
            image.SetNativeSize();
            logicDrag.gameObject.SetActive(false);
            if (OnDropComplete != null)
            {
                OnDropComplete(vector2);
            }
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "se_right" }, SoundType.Scene);
        }
        else if (logicDrag.image.sprite.name == dragName)
        {
            // This is the second acceptance rule. It repeats the steps above for an item whose
            // sprite name matches dragName even though the indices differ.
            logicDrag.ResetPos();
            image.gameObject.SetActive(true);
            image.sprite = logicDrag.image.sprite;
            image.SetNativeSize();
            logicDrag.gameObject.SetActive(false);
            if (OnDropComplete != null)
            {
                OnDropComplete(vector2);
            }
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "se_right" }, SoundType.Scene);
        }
        else
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "se_wrong" }, SoundType.Scene);
        }

    }
}
