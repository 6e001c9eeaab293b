/*
 * Lets a wearable item be dragged in the UI and dropped onto a colliding object to dress the
 * character found as VelvaviaGO. A press takes the shared OneTouchController.isTouch lock, records
 * the item's home once and lifts it under UICanvas. Each drag then shifts the item by the
 * pointer's world-space movement. On release, the item either glides home or, if a 2D collision is
 * in progress, is hidden and a Spine skeleton asset is loaded, chosen by the last character of its
 * name. Once that asset loads, ChangeSkin updates SpaceClothManager's lists and starts its
 * ChangeCloths coroutines for the body slots of the item's kind.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Spine.Unity;

public class SpaceClothMoveController : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler {
    #region Variable

    private Vector3 vec3;//鼠标按下时的位置
    /// <summary>
    /// World position of the item, accumulated across drag events and reseeded from the
    /// RectTransform on each accepted press.
    /// </summary>
    private Vector3 pos;
    private Transform _Tparent;
    private Vector3 _Tposition;
    /// <summary>
    /// True while a 2D collision with any collider is in progress; cleared on collision exit and on
    /// every press.
    /// </summary>
    private bool putFlag = false;
    /// <summary>
    /// Keeps moveBackFunc running; a new accepted press clears it so a return already in progress
    /// stops where it is.
    /// </summary>
    private bool moveBackFlag = false;

    private Vector3 startPos;
    private Transform startParent;
    private Vector3 startLocalPos;
    /// <summary>
    /// Stays true until the first accepted press, so the home values are captured once and every
    /// later failed drop returns to the original slot, not to the last drop position.
    /// </summary>
    private bool startPosFlag = true;

    /// <summary>
    /// True only on the item that won the shared lock at press time; drag and release events are
    /// ignored on any other item.
    /// </summary>
    private bool _isTouch = false;

    private GameObject velvaviaGO;

    private string sourcePath = "outerspacescene/outerspacesource";

    #endregion

    #region Unity Function

    void Start() {
        velvaviaGO = GameObject.Find("VelvaviaGO");
    }

    public void OnDrag(PointerEventData data) {
        if (_isTouch) {
            // Example: pointer at world x 2.0 on the previous event and 2.5 now gives vec.x 0.5,
            // and pos moves by the same 0.5, so the item keeps its offset from the finger.
            Vector3 vec = Camera.main.ScreenToWorldPoint(data.position) - vec3;//计算鼠标按下和移动的距离
            vec3 = Camera.main.ScreenToWorldPoint(data.position);//记录当前物体的位置

            pos = pos + vec;//计算当前物体的位置，通过向量偏移实现物体的移动

            GetComponent<RectTransform>().position = pos;//赋值，将当前物体移动到实现拖动的位置
        }
    }

    public void OnPointerUp(PointerEventData data) {
        if (_isTouch) {
            // Hands the shared lock back so the next press on any draggable item is accepted.
            OneTouchController.isTouch = true;
            _isTouch = false;
            if (putFlag) {
                if (GameObject.Find("Finger") != null) {
                    Destroy(GameObject.Find("Finger"));
                }
                // Scale zero hides the item while it stays active, back under its home parent at
                // its home spot; ChangeSkin later brings it back by resetting the scale to one
                // when another item of the same kind is worn.
                this.transform.localScale = Vector3.zero;
                this.transform.SetParent(startParent);
                this.transform.localPosition = startLocalPos;
                // The last character of the name picks the skeleton: "1" to "3" map to the
                // matching asset, and any other character, e.g. "9", falls to the fourth.
                string aniFlag = this.name.Substring(this.name.Length - 1, 1);
                string aniName = "";
                if (aniFlag.Equals("1")) {
                    aniName = "blh_01";
                }
                else if (aniFlag.Equals("2")) {
                    aniName = "blh_02";
                }
                else if (aniFlag.Equals("3")) {
                    aniName = "blh_03";
                }
                else {
                    aniName = "blh_04";
                }
                // ChangeSkin runs only if the load returns a SkeletonDataAsset and this component
                // still exists.
                InitSpine(TownSceneNameManager.GetBundleName(), aniName+"_SkeletonData", velvaviaGO, ChangeSkin);
            }
            else {
                // Failed drop: play the release sound, then glide home.
                GameObject.Find("ReleaseGO").GetComponent<AudioSource>().Play();
                moveBackFlag = true;
                StartCoroutine(moveBackFunc());
            }
        }
    }

    public void OnPointerDown(PointerEventData data) {
        // Reset on every press, even one the lock refuses; only a collision that begins after this
        // sets it again.
        putFlag = false;
        if (OneTouchController.isTouch) {
            OneTouchController.isTouch = false;
            _isTouch = true;
            moveBackFlag = false;
            GameObject.Find("PickGO").GetComponent<AudioSource>().Play();

            if (startPosFlag) {
                startPosFlag = false;
                startPos = this.transform.position;
                startLocalPos = this.transform.localPosition;
                startParent = this.transform.parent;
            }

            vec3 = Camera.main.ScreenToWorldPoint(data.position);//把相机坐标转化到世界坐标点

            pos = GetComponent<RectTransform>().position;

            // SetParent keeps world position by default, so the item does not jump when it leaves
            // its slot.
            this.transform.SetParent(GameObject.Find("UICanvas").transform);

            // For names starting with "Cloth", YijiaGO1 under the item is hidden and YijiaGO2
            // under the home parent is shown; moveBackFunc and ChangeSkin swap them back. Names
            // need at least five characters or Substring throws.
            if (this.name.Substring(0, 5).Equals("Cloth")) {
                this.transform.Find("YijiaGO1").gameObject.SetActive(false);
                startParent.Find("YijiaGO2").gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Any colliding object counts as a drop target; its parent and local position are stored here.
    /// </summary>
    public void OnCollisionEnter2D(Collision2D coll) {
        putFlag = true;
        _Tposition = coll.gameObject.transform.localPosition;
        _Tparent = coll.gameObject.transform.parent;
    }

    public void OnCollisionExit2D(Collision2D coll) {
        putFlag = false;
    }

    IEnumerator moveBackFunc() {
        // Moves toward home at 15 world units per second (about 0.25 per frame at 60 fps) until x
        // is within 0.1 of home or a new press clears moveBackFlag; only x is compared.
        while (Mathf.Abs(transform.position.x - startPos.x) > 0.1f && moveBackFlag) {
            transform.position = Vector3.MoveTowards(transform.position, startPos, Time.deltaTime * 15f);
            yield return null;
        }
        // If the return was interrupted, the item is still away from home, so it stays under
        // UICanvas and the next release handles it.
        if (Mathf.Abs(transform.position.x - startPos.x) < 0.1f) {
            transform.SetParent(startParent);
            transform.localPosition = startLocalPos;
            if (this.name.Substring(0, 5).Equals("Cloth")) {
                transform.Find("YijiaGO1").gameObject.SetActive(true);
                startParent.Find("YijiaGO2").gameObject.SetActive(false);
            }
        }
        yield return null;
    }

    void ChangeSkin() {
        // The first five characters choose the category: "Cloth", "HatGO", "Glove", and any other
        // prefix is treated as shoes.
        string kind = this.name.Substring(0,5);
        if (kind.Equals("Cloth")) {
            // Adds this item to the category list once, then restores every other listed item
            // (active, scale one) so only the newly dropped one stays hidden; e.g. wearing Cloth1
            // then dropping Cloth2 puts Cloth1 back in its slot.
            if (!velvaviaGO.GetComponent<SpaceClothManager>().clothList.Contains(this.gameObject)) {
                velvaviaGO.GetComponent<SpaceClothManager>().clothList.Add(this.gameObject);
            }
            for (int i = 0; i < velvaviaGO.GetComponent<SpaceClothManager>().clothList.Count; i++) {
                if (!velvaviaGO.GetComponent<SpaceClothManager>().clothList[i].name.Equals(this.name)) {
                    velvaviaGO.GetComponent<SpaceClothManager>().clothList[i].SetActive(true);
                    velvaviaGO.GetComponent<SpaceClothManager>().clothList[i].transform.localScale = Vector3.one;
                    // Clothes also get their YijiaGO1/YijiaGO2 pair swapped back, undoing what the
                    // press did.
                    velvaviaGO.GetComponent<SpaceClothManager>().clothList[i].transform.Find("YijiaGO1").gameObject.SetActive(true);
                    velvaviaGO.GetComponent<SpaceClothManager>().clothList[i].transform.parent.Find("YijiaGO2").gameObject.SetActive(false);
                }
            }
            // Marks the category as worn, then starts one ChangeCloths coroutine per affected body
            // slot on this component.
            velvaviaGO.GetComponent<SpaceClothManager>().hasCloth = true;
            StartCoroutine(velvaviaGO.GetComponent<SpaceClothManager>().ChangeCloths("body"));
            StartCoroutine(velvaviaGO.GetComponent<SpaceClothManager>().ChangeCloths("arm_R_U"));
            StartCoroutine(velvaviaGO.GetComponent<SpaceClothManager>().ChangeCloths("arm_L_U"));
            StartCoroutine(velvaviaGO.GetComponent<SpaceClothManager>().ChangeCloths("arm_R_D"));
            StartCoroutine(velvaviaGO.GetComponent<SpaceClothManager>().ChangeCloths("arm_L_D"));
            StartCoroutine(velvaviaGO.GetComponent<SpaceClothManager>().ChangeCloths("leg_R"));
            StartCoroutine(velvaviaGO.GetComponent<SpaceClothManager>().ChangeCloths("leg_L"));
        }
        else if (kind.Equals("HatGO")) {
            // Same pattern for hats, with a single slot.
            if (!velvaviaGO.GetComponent<SpaceClothManager>().hadList.Contains(this.gameObject)) {
                velvaviaGO.GetComponent<SpaceClothManager>().hadList.Add(this.gameObject);
            }
            for (int i = 0; i < velvaviaGO.GetComponent<SpaceClothManager>().hadList.Count; i++) {
                if (!velvaviaGO.GetComponent<SpaceClothManager>().hadList[i].name.Equals(this.name)) {
                    velvaviaGO.GetComponent<SpaceClothManager>().hadList[i].SetActive(true);
                    velvaviaGO.GetComponent<SpaceClothManager>().hadList[i].transform.localScale = Vector3.one;
                }
            }
            velvaviaGO.GetComponent<SpaceClothManager>().hasHat = true;
            StartCoroutine(velvaviaGO.GetComponent<SpaceClothManager>().ChangeCloths("cap01"));
        }
        else if (kind.Equals("Glove")) {
            // Same pattern for gloves, with both hand slots.
            if (!velvaviaGO.GetComponent<SpaceClothManager>().gloveList.Contains(this.gameObject)) {
                velvaviaGO.GetComponent<SpaceClothManager>().gloveList.Add(this.gameObject);
            }
            for (int i = 0; i < velvaviaGO.GetComponent<SpaceClothManager>().gloveList.Count; i++) {
                if (!velvaviaGO.GetComponent<SpaceClothManager>().gloveList[i].name.Equals(this.name)) {
                    velvaviaGO.GetComponent<SpaceClothManager>().gloveList[i].SetActive(true);
                    velvaviaGO.GetComponent<SpaceClothManager>().gloveList[i].transform.localScale = Vector3.one;
                }
            }
            velvaviaGO.GetComponent<SpaceClothManager>().hasGlove = true;
            StartCoroutine(velvaviaGO.GetComponent<SpaceClothManager>().ChangeCloths("hand_L"));
            StartCoroutine(velvaviaGO.GetComponent<SpaceClothManager>().ChangeCloths("hand_R"));
        }
        else {
            // Same pattern for shoes, with both foot slots.
            if (!velvaviaGO.GetComponent<SpaceClothManager>().shoesList.Contains(this.gameObject)) {
                velvaviaGO.GetComponent<SpaceClothManager>().shoesList.Add(this.gameObject);
            }
            for (int i = 0; i < velvaviaGO.GetComponent<SpaceClothManager>().shoesList.Count; i++) {
                if (!velvaviaGO.GetComponent<SpaceClothManager>().shoesList[i].name.Equals(this.name)) {
                    velvaviaGO.GetComponent<SpaceClothManager>().shoesList[i].SetActive(true);
                    velvaviaGO.GetComponent<SpaceClothManager>().shoesList[i].transform.localScale = Vector3.one;
                }
            }
            velvaviaGO.GetComponent<SpaceClothManager>().hasShoes = true;
            StartCoroutine(velvaviaGO.GetComponent<SpaceClothManager>().ChangeCloths("foot_L"));
            StartCoroutine(velvaviaGO.GetComponent<SpaceClothManager>().ChangeCloths("foot_R"));
        }
    }

    /// <summary>
    /// Requests one named asset from bundle abName. The result is dropped if it is empty, is not a
    /// SkeletonDataAsset, or this component was destroyed meanwhile (Unity's == null is true after
    /// Destroy). Otherwise the asset is stored on go's SpaceClothManager before callback runs.
    /// </summary>
    void InitSpine(string abName, string assetName, GameObject go, Action callback) {
        UnitySingleton<ResourceManager>.Instance.LoadSpine(abName, new string[] { assetName }, (objs) => {
            if (objs.Length == 0) {
                return;
            }
            SkeletonDataAsset skeletonDataAsset = objs[0] as SkeletonDataAsset;
            if (skeletonDataAsset == null) { return; }
            if (this == null) { return; }

            go.GetComponent<SpaceClothManager>().skeletonDataSource = skeletonDataAsset;

            if (callback != null) callback();
        });
    }

    #endregion
}
