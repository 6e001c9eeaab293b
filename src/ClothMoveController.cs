/*
 * Lets the player drag a clothing or cap item and dresses the character in it if it is released
 * during a 2D collision. OnPointerDown claims the shared OneTouchController.isTouch lock, lifts
 * the item out of its list parent and shows its 'cloth' child. OnDrag moves the item by the
 * pointer's world-space delta. OnPointerUp returns the item to its saved parent and position and
 * frees the lock. If trueFlag is set, the item's own name selects a Spine skeleton asset and a
 * type, clothes (1) or cap (2), which pass through InitSpine to SkinManager and
 * VelvaviaController.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class ClothMoveController : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{

    /// <summary>
    /// Overwritten from VelvaviaController in Start, so a value set in the inspector does not
    /// survive; it is stopped and hidden when a drag begins.
    /// </summary>
    public GameObject finger;

    public int order=1;

    public bool isUI=true;

    /// <summary>
    /// World-space pointer position from the previous pointer event; OnDrag measures each step from
    /// it.
    /// </summary>
    private Vector3 vec3;

    /// <summary>
    /// Running world position of the dragged item, starting from the RectTransform position at
    /// pointer down.
    /// </summary>
    private Vector3 pos;

    /// <summary>
    /// Local position and parent are saved at pointer down and restored at pointer up or by
    /// removeBoxCollider2D.
    /// </summary>
    private Vector3 _position;

    private Transform _parent;

    /// <summary>
    /// True between OnCollisionEnter2D and OnCollisionExit2D; it decides whether a release dresses
    /// the character.
    /// </summary>
    private bool trueFlag=false;

    private GameObject _velvaviaGO;

    private GameObject _cloth;

    /// <summary>
    /// Set only on the item that won the shared lock, so OnDrag and OnPointerUp ignore pointers
    /// that began while another item was held.
    /// </summary>
    private bool _isTouch=false;

    private string _transformName;

    void Start()
    {
        // Start finds "VelvaviaGO" by name and needs a child named "cloth" on this item; if either
        // is missing, Start throws.
        _velvaviaGO = GameObject.Find("VelvaviaGO");
        _cloth = transform.Find("cloth").gameObject;

        finger =  _velvaviaGO.GetComponent<VelvaviaController>().finger;

        // The collider is added at runtime as a fixed 261 by 270 box centred on the item;
        // collisions with it drive trueFlag.
        gameObject.AddComponent<BoxCollider2D>();
        GetComponent<BoxCollider2D>().offset = new Vector2(0, 0);
        GetComponent<BoxCollider2D>().size = new Vector2(261, 270);
    }

    public void OnDrag(PointerEventData data)
    {
        // Every pointer event on this item resets the shared waitTimer to 0.
        FittingBtnManager.waitTimer = 0;
        if (_isTouch)
        {
            Vector3 currentPos = Camera.main.ScreenToWorldPoint(data.position);
            // Moving by the pointer delta instead of jumping to the pointer keeps the grab offset:
            // a pointer going from (1, 2) to (1.5, 2) shifts pos by (0.5, 0).
            Vector3 distance = currentPos - vec3;
            vec3 = Camera.main.ScreenToWorldPoint(data.position);
            pos = pos + distance;
            GetComponent<RectTransform>().position = pos;
            
        }
    }

    public void OnPointerUp(PointerEventData data)
    {
        FittingBtnManager.waitTimer = 0;
        if (_isTouch)
        {
            // The item goes back to its list slot on every release it handles, dropped on the
            // character or not; only the skin change depends on trueFlag.
            _cloth.SetActive(false);

            transform.SetParent(_parent);
            transform.localPosition = _position;
            // Frees the lock so any item can be picked up again.
            OneTouchController.isTouch = true;
            _isTouch = false;

            GameObject.Find("ReleaseGO").GetComponent<AudioSource>().Play();

            if (trueFlag == true)
            {

                // The names tested have the form InitCloth in FittingBtnManager assigns: ClothGO1
                // to ClothGO7 pass resType 1, CapGO1 to CapGO7 pass resType 2, and any other name
                // does nothing.
                if (this.transform.name == "ClothGO2")
                {
                    // The skeleton asset is loaded first and the skin applied only in the
                    // callback, because LoadRes needs SkinManager.skeletonDataSource already
                    // replaced; the lambda's first parameter shadows the field and receives the go
                    // given to InitSpine.
                    InitSpine("restownfitting", "cook_SkeletonData", _velvaviaGO, 1, "cook", this.transform.name, (_velvaviaGO, resType, path, resName) => {
                        LoadRes(_velvaviaGO, 1, "cook", this.transform.name);
                    });
                }
                else if (this.transform.name == "ClothGO6")
                {
                    InitSpine("restownfitting", "doctor_SkeletonData", _velvaviaGO, 1, "doctor", this.transform.name, (_velvaviaGO, resType, path, resName) => {
                        LoadRes(_velvaviaGO, 1, "doctor", this.transform.name);
                    });
                }
                else if (this.transform.name == "ClothGO4")
                {
                    InitSpine("restownfitting", "Fireman_SkeletonData", _velvaviaGO, 1, "Fireman", this.transform.name, (_velvaviaGO, resType, path, resName) => {
                        LoadRes(_velvaviaGO, 1, "Fireman", this.transform.name);
                    });
                }
                else if (this.transform.name == "ClothGO3")
                {
                    InitSpine("restownfitting", "Pastry chef_SkeletonData", _velvaviaGO, 1, "Pastry", this.transform.name, (_velvaviaGO, resType, path, resName) => {
                        LoadRes(_velvaviaGO, 1, "Pastry", this.transform.name);
                    });
                }
                else if (this.transform.name == "ClothGO5")
                {
                    InitSpine("restownfitting", "Police_SkeletonData", _velvaviaGO, 1, "police", this.transform.name, (_velvaviaGO, resType, path, resName) => {
                        LoadRes(_velvaviaGO, 1, "police", this.transform.name);
                    });
                }
                else if (this.transform.name == "ClothGO1")
                {
                    InitSpine("restownfitting", "Clerk_SkeletonData", _velvaviaGO, 1, "Clerk", this.transform.name, (_velvaviaGO, resType, path, resName) => {
                        LoadRes(_velvaviaGO, 1, "Clerk", this.transform.name);
                    });
                }
                else if (this.transform.name == "ClothGO7") {
                    InitSpine("restownfitting", "kaogu_SkeletonData", _velvaviaGO, 1, "kaogu", this.transform.name, (_velvaviaGO, resType, path, resName) => {
                        LoadRes(_velvaviaGO, 1, "kaogu", this.transform.name);
                    });
                }
                
                
                
                else if(this.transform.name == "CapGO2")
                {
                    InitSpine("restownfitting", "cook_SkeletonData", _velvaviaGO, 2, "cook", this.transform.name, (_velvaviaGO, resType, path, resName) => {
                        LoadRes(_velvaviaGO, 2, "cook", this.transform.name);
                    });
                }
                else if (this.transform.name == "CapGO6")
                {
                    InitSpine("restownfitting", "doctor_SkeletonData", _velvaviaGO, 2, "doctor", this.transform.name, (_velvaviaGO, resType, path, resName) => {
                        LoadRes(_velvaviaGO, 2, "doctor", this.transform.name);
                    });
                }
                else if (this.transform.name == "CapGO4")
                {
                    InitSpine("restownfitting", "Fireman_SkeletonData", _velvaviaGO, 2, "Fireman", this.transform.name, (_velvaviaGO, resType, path, resName) => {
                        LoadRes(_velvaviaGO, 2, "Fireman", this.transform.name);
                    });
                }
                else if (this.transform.name == "CapGO3")
                {
                    InitSpine("restownfitting", "Pastry chef_SkeletonData", _velvaviaGO, 2, "Pastry", this.transform.name, (_velvaviaGO, resType, path, resName) => {
                        LoadRes(_velvaviaGO, 2, "Pastry", this.transform.name);
                    });
                }
                else if (this.transform.name == "CapGO5")
                {
                    InitSpine("restownfitting", "Police_SkeletonData", _velvaviaGO, 2, "police", this.transform.name, (_velvaviaGO, resType, path, resName) => {
                        LoadRes(_velvaviaGO, 2, "police", this.transform.name);
                    });
                }
                else if (this.transform.name == "CapGO1")
                {
                    InitSpine("restownfitting", "Clerk_SkeletonData", _velvaviaGO, 2, "Clerk", this.transform.name, (_velvaviaGO, resType, path, resName) => {
                        LoadRes(_velvaviaGO, 2, "Clerk", this.transform.name);
                    });
                }
                else if (this.transform.name == "CapGO7")
                {
                    InitSpine("restownfitting", "kaogu_SkeletonData", _velvaviaGO, 2, "kaogu", this.transform.name, (_velvaviaGO, resType, path, resName) => {
                        LoadRes(_velvaviaGO, 2, "kaogu", this.transform.name);
                    });
                }

            }
        }
    }

    public void OnPointerDown(PointerEventData data)
    {
        FittingBtnManager.waitTimer = 0;
        // Only one item can be held at a time: the press is ignored unless the shared lock is
        // free.
        if (OneTouchController.isTouch)
        {
            OneTouchController.isTouch = false;
            _isTouch = true;

            GameObject.Find("PickGO").GetComponent<AudioSource>().Play();

            finger.GetComponent<FingerMoveController>()._moveFlag = false;
            finger.SetActive(false);

            vec3 = Camera.main.ScreenToWorldPoint(data.position);
            pos = GetComponent<RectTransform>().position;

            // Saved so OnPointerUp can put the item back exactly where it was in its list.
            _position = transform.localPosition;
            _parent = transform.parent;

            // Reparenting under the character's parent takes the item out of the scrolling list so
            // it can move over the character.
            transform.SetParent(GameObject.Find("VelvaviaGO").transform.parent);

            _cloth.SetActive(true);
        }
    }

    /// <summary>
    /// Puts the item back into its saved parent and local position without touching the lock or the
    /// 'cloth' child; before any pointer down _parent is null, so the item becomes a root object.
    /// </summary>
    public void removeBoxCollider2D()
    {
        transform.SetParent(_parent);
        transform.localPosition = _position;
    }

    public void OnCollisionEnter2D(Collision2D coll)
    {
        trueFlag = true;
    }

    void OnCollisionExit2D(Collision2D coll)
    {
        trueFlag = false;
    }

    /// <summary>
    /// Asynchronously loads one SkeletonDataAsset named assetName from bundle abName, assigns it to
    /// go's SkinManager and then calls callback with go and the other arguments unchanged. An empty
    /// result, a wrong asset type or a component destroyed meanwhile (Unity's == null) ends the
    /// load silently without calling back.
    /// </summary>
    private void InitSpine(string abName, string assetName, GameObject go, int resType, string path, string resName, Action<GameObject, int, string, string> callback)
    {

        UnitySingleton<ResourceManager>.Instance.LoadSpine(abName, new string[] { assetName }, (UnityEngine.Object[] objs) =>
        {
            if (objs.Length == 0)
            {
                return;

            }
            Spine.Unity.SkeletonDataAsset skeletonDataAsset = objs[0] as Spine.Unity.SkeletonDataAsset;

            if (skeletonDataAsset == null)
            {
                return;

            }
            if (this==null)
            {
                return;

            }
            go.GetComponent<SkinManager>().skeletonDataSource = skeletonDataAsset;
            if (callback != null)
            {
                callback(go, resType, path, resName);
            }
        });

    }

    /// <summary>
    /// The skin is changed first, then VelvaviaController is told which item was dropped.
    /// </summary>
    private void LoadRes(GameObject go, int resType, string path, string resName)
    {
        go.GetComponent<SkinManager>().loadRes(resType, path);
        // resName is the dragged item's own name, for example "CapGO3".
        go.GetComponent<VelvaviaController>().isTrue(resName);
    }
}
