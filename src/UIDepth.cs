/*
 * Sets this object's draw order once, in Start. In UI mode it ensures a Canvas with
 * overrideSorting and the given sortingOrder. Otherwise it writes the order to every Renderer on
 * this object and its children.
 */
using UnityEngine;

public class UIDepth : MonoBehaviour
{

    public int order;
    public bool isUI = true;
    void Start()
    {

        if (isUI)
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null)
            {
                canvas = gameObject.AddComponent<Canvas>();
            }

            // Without overrideSorting, a nested canvas follows its parent's order and sortingOrder
            // has no effect.
            canvas.overrideSorting = true;
            canvas.sortingOrder = order;
        }
        else
        {

            Renderer[] renderers = GetComponentsInChildren<Renderer>();
            foreach (var item in renderers)
            {
                item.sortingOrder = order;
            }
        }
    }
}
