/*
 * Creates, finds, hides and shows UI panels under one Canvas, which Parent finds once and caches.
 * OpenPanel loads a prefab through ResourceManager and instantiates it under the Canvas. It names
 * the instance so that later calls can find it with Parent.Find and reuse it instead of loading it
 * again. HidePanel keeps deactivated panels in cacheDic by name so that ShowPanel can turn them
 * back on. EnterPanel instead loads prefabs from Resources and keeps those prefabs in panelDic.
 * IsFullScreen decides both the Canvas scaling and how panels are sized.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using System;
using DG.Tweening;

/// <summary>
/// 加载面板的控制器
/// </summary>
public class PanelManager : UnitySingleton<PanelManager>
{
    
    /// <summary>
    /// Maps panel name to a hidden panel instance. An entry exists only between HidePanel and
    /// ShowPanel.
    /// </summary>
    public Dictionary<string, GameObject> cacheDic = new Dictionary<string, GameObject>();
    /// <summary>
    /// Caches prefabs loaded from Resources by name, so each one is loaded once.
    /// </summary>
    public Dictionary<string, Object> panelDic = new Dictionary<string, Object>();

    public override void Awake()
    {
        base.Awake();

        DontDestroyOnLoad(gameObject);
    }
    private UnityEngine.Transform parent;

    /// <summary>
    /// True while the first OpenPanel overload has a load in flight.
    /// </summary>
    private bool isLoad;
    /// <summary>
    /// Looks up the Canvas on first use, by tag first and then by name, so a Canvas object must
    /// exist. On wide screens the CanvasScaler matches height (1), otherwise width (0). The cached
    /// transform compares equal to null once destroyed, for example after a scene change, and that
    /// triggers a new lookup.
    /// </summary>
    private Transform Parent
    {
        get
        {
            if (parent == null)
            {
                GameObject can = GameObject.FindWithTag("Canvas");
                if(can != null)
                {
                    parent = can.transform;
                }
                else
                {
                    can = GameObject.Find("Canvas");
                    parent = can.transform;
                }

                if (IsFullScreen())
                {
                    can.GetComponent<CanvasScaler>().matchWidthOrHeight = 1f;
                }
                else
                {
                    can.GetComponent<CanvasScaler>().matchWidthOrHeight = 0f;
                }
            }
            return parent;
        }
    }

    /// <summary>
    /// 添加面板
    /// </summary>
    /// <param name="name"></param>
    /// <param name="action"></param>
    /// <param name="layer"></param>
    public void OpenPanel(string name, Action<GameObject> action, int layer = 0, bool isMask = true)
    {
        string assetName = name + "Panel";
        string abName = name.ToLower() + ".unity3d";
        GameObject go = null;
        // A panel already under the Canvas is passed to action as it is, with no new load.
        if(Parent.Find(assetName) != null)
        {
            go = Parent.Find(assetName).gameObject;
            if (action != null)
            {
                action(go);
            }
            return;
        }

        // While one load is pending, other calls for panels that are not yet open return without
        // calling action. They are dropped, not queued.
        if (isLoad) return;

        isLoad = true;
        UnitySingleton<ResourceManager>.Instance.LoadPrefab(assetName, assetName, delegate(Object[] objs) {
            // The flag is cleared before the result is checked, so an empty or failed load does
            // not block later calls.
            isLoad = false;
            if (objs.Length == 0) return;
            GameObject obj = objs[0] as GameObject;
            if (obj == null) return;
            go = Instantiate(obj);
            // Renaming removes Unity's "(Clone)" suffix, so Parent.Find(assetName) finds this
            // instance next time.
            go.name = assetName;
            go.layer = LayerMask.NameToLayer("Default");
            go.transform.SetParent(Parent);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            RectTransform rt = go.GetComponent<RectTransform>();
            rt.anchorMin = new Vector2(0.5f, 0.5f);
            rt.anchorMax = new Vector2(0.5f, 0.5f);

            // Starts from a 2208x1242 size and adjusts it below, using rect, which reflects this
            // size at the centre anchors.
            rt.sizeDelta = new Vector2(2208, 1242);

            if (IsFullScreen())
            {
                if(isMask == false)
                {
                    // Without a mask the width becomes twice the height, which gives 2484x1242.
                    rt.sizeDelta = new Vector2(rt.rect.height * 2, rt.rect.height);
                }
                else
                {
                    rt.sizeDelta = new Vector2(rt.rect.width, rt.rect.height);  //接近全面屏
                }
            }
            else
            {
                // The height follows the screen's aspect. A 1920x1080 screen gives 2208*1080/1920
                // = 1242, and a 1024x768 screen gives 1656.
                rt.sizeDelta = new Vector2(rt.rect.width, rt.rect.width * Screen.height / Screen.width);
            }
            if (layer != 0)
            {
                // Moves the panel to the end of the Canvas children, so it draws above its
                // siblings.
                go.transform.SetAsLastSibling();
            }
            if (action != null)
            {
                action(go);
            }
        });

    }

    /// <summary>
    /// Takes the bundle and asset names directly and finds the panel by the exact name. It has no
    /// isLoad guard and no resizing, so the panel keeps the prefab's size.
    /// </summary>
    public void OpenPanel(string abName, string name, Action<GameObject> action = null, int layer = 0)
    {
        Debug.Log(abName);
        Debug.Log(name);
        GameObject go = null;
        if (Parent.Find(name) != null)
        {
            go = Parent.Find(name).gameObject;
            if (action != null)
            {
                action(go);
            }
            return;
        }
        UnitySingleton<ResourceManager>.Instance.LoadPrefab(abName, name, delegate (Object[] objs) {
            if (objs.Length == 0) return;
            GameObject obj = objs[0] as GameObject;
            if (obj == null) return;
            go = Instantiate(obj);
            go.name = name;
            go.transform.SetParent(Parent);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            if (action != null)
            {
                action(go);
            }
        });
    }

    /// <summary>
    /// 关闭面板
    /// </summary>
    /// <param name="panelName"></param>
    public void ClosePanel(string panelName)
    {
        // Destroys the panel but leaves any cacheDic entry for it in place.
        Transform go = Parent.Find(panelName);
        if (go == null) return;
        Destroy(go.gameObject);
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    /// <param name="go"></param>
    public void HidePanel(GameObject go) {
        // A second hide under the same name replaces the stored reference.
        if (!cacheDic.ContainsKey(go.name))
        {
            cacheDic.Add(go.name, go);
        }
        else
        {
            cacheDic[go.name] = go;
        }

        go.SetActive(false);
    }

    public void HidePanel(string name)
    {
        // Requires a child with this name under the Canvas. Find returns null otherwise, and
        // reading gameObject from it fails.
        GameObject go = Parent.Find(name).gameObject;

        if (!cacheDic.ContainsKey(go.name))
        {
            cacheDic.Add(go.name, go);
        }
        else
        {
            cacheDic[go.name] = go;
        }
        go.SetActive(false);
    }

    /// <summary>
    /// 重新显示面板
    /// </summary>
    public void ShowPanel(string name)
    {
        // Only panels hidden through HidePanel are shown, and the entry is removed so the
        // dictionary holds only hidden panels.
        if (cacheDic.ContainsKey(name))
        {
            cacheDic[name].SetActive(true);
            cacheDic.Remove(name);
        }   
    }

    public GameObject EnterPanel(string panelName)
    {
        if (Parent != null)
        {
            Object obj = null;
            if (!panelDic.ContainsKey(panelName))
            {
                obj = Resources.Load(panelName);
                panelDic.Add(panelName, obj);
            }
            else
            {
                obj = panelDic[panelName];
            }
            
            GameObject go = Instantiate(obj) as GameObject;
            go.name = panelName;
            go.transform.SetParent(Parent);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            RectTransform rt = go.GetComponent<RectTransform>();
            if (IsFullScreen())
            {
                // Full-screen panels get a fixed 2484x1242 size, which is twice the height in
                // width.
                rt.sizeDelta = new Vector2(2484, 1242);
            }
            else
            {
                rt.sizeDelta = new Vector2(rt.rect.width, rt.rect.width * Screen.height / Screen.width);
            }

            return go;
        }

        return null;
    }


    //判断是否全面屏
    public bool IsFullScreen()
    {
        int width = Screen.width;
        int height = Screen.height;

        // Swapping the sides makes the test independent of orientation.
        if (width < height)
        {
            width = Screen.height;
            height = Screen.width;
        }

        // Integer division: 2436x1125 gives 2 (true), 2160x1080 gives 2 (true), 1920x1080 gives 1
        // (false).
        if((width / height) >= 2)
        {
            return true;
        }
        return false;
    }
}
