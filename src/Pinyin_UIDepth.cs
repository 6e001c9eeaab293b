/*
 * Sets draw order once, in Start. As UI, it makes sure a Canvas exists, turns on overrideSorting
 * and sets sortingOrder to order. Otherwise it sets sortingOrder on every Renderer on this object
 * and its children. Changing order later has no effect.
 */
using UnityEngine;

public class Pinyin_UIDepth : MonoBehaviour {

    public bool isUI = true; //true表示UI，false表示3D物体
    public int order;

    // Use this for initialization
    void Start () {

        if (isUI == true) //如果为UI，添加Canvas组件设置depth
        {
            Canvas canvas = this.GetComponent<Canvas>();
            if (canvas == null)
                canvas = gameObject.AddComponent<Canvas>();
            // Without overrideSorting a nested Canvas follows its parent's order and ignores its
            // own sortingOrder.
            canvas.overrideSorting = true;
            canvas.sortingOrder = order;
        }
        else    //如果为3D物体，设置renderer.sortingOrder
        {
            Renderer[] renderers = this.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < renderers.Length; i++)
            {
                Renderer r = renderers[i];
                r.sortingOrder = order; ;
            }
        }
    }
}
