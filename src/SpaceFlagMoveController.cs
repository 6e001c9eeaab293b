/*
 * Lets a flag be dragged in the UI and dropped on an object named FlagGO. A press takes the shared
 * OneTouchController.isTouch lock, records the flag's home once and lifts it under BGGO's parent,
 * and each drag shifts it by the pointer's world-space movement. A release over FlagGO snaps the
 * flag into that target's slot, tells SpaceFlagSVManager to continue and removes this component.
 * Any other release glides the flag home.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class SpaceFlagMoveController : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler {
    #region Variable

    private Vector3 vec3;//鼠标按下时的位置
    private Vector3 pos;
    private Transform _Tparent;
    private Vector3 _Tposition;
    /// <summary>
    /// Set only while a collision with an object named FlagGO is in progress.
    /// </summary>
    private bool putFlag = false;
    private bool moveBackFlag = false;

    private Vector3 startPos;
    private Transform startParent;
    private Vector3 startLocalPos;
    /// <summary>
    /// Home is recorded on the first accepted press only, so failed drops always return to the
    /// original slot.
    /// </summary>
    private bool startPosFlag = true;

    private bool _isTouch = false;

    #endregion

    #region Unity Function

    void Start() {
        
    }

    public void OnDrag(PointerEventData data) {
        if (_isTouch) {
            Vector3 vec = Camera.main.ScreenToWorldPoint(data.position) - vec3;//计算鼠标按下和移动的距离
            vec3 = Camera.main.ScreenToWorldPoint(data.position);//记录当前物体的位置

            pos = pos + vec;//计算当前物体的位置，通过向量偏移实现物体的移动

            GetComponent<RectTransform>().position = pos;//赋值，将当前物体移动到实现拖动的位置
        }
    }

    public void OnPointerUp(PointerEventData data) {
        if (_isTouch) {
            OneTouchController.isTouch = true;
            _isTouch = false;
            // The release sound plays whether or not the drop succeeds.
            GameObject.Find("ReleaseGO").GetComponent<AudioSource>().Play();
            if (putFlag) {
                // Snaps the flag into the target's slot: same parent, same local position as
                // FlagGO.
                transform.SetParent(_Tparent);
                transform.localPosition = _Tposition;
                GameObject.Find("FlagSV").GetComponent<SpaceFlagSVManager>().touchImg.SetActive(true);

                GameObject.Find("FlagSV").GetComponent<SpaceFlagSVManager>().nextSceneFunc();

                // Removing this component stops any further dragging; the lock was already handed
                // back above.
                Destroy(GetComponent<SpaceFlagMoveController>());
            }
            else {
                moveBackFlag = true;
                StartCoroutine(moveBackFunc());
            }
        }
    }

    public void OnPointerDown(PointerEventData data) {
        // The Finger object is removed on any press, even one the lock refuses.
        if (GameObject.Find("Finger") != null) {
            Destroy(GameObject.Find("Finger"));
        }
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

            transform.SetParent(GameObject.Find("BGGO").transform.parent);
        }
    }

    public void OnCollisionEnter2D(Collision2D coll) {
        if (coll.gameObject.name == "FlagGO") {
            putFlag = true;
            _Tposition = coll.gameObject.transform.localPosition;
            _Tparent = coll.gameObject.transform.parent;
        }
    }

    public void OnCollisionExit2D(Collision2D coll) {
        if (coll.gameObject.name == "FlagGO") {
            putFlag = false;
        }
    }

    IEnumerator moveBackFunc() {
        // Returns at 15 world units per second until x is within 0.1 of home or a new press clears
        // moveBackFlag; the home parent is restored only if x actually arrived.
        while (Mathf.Abs(transform.position.x - startPos.x) > 0.1f && moveBackFlag) {
            transform.position = Vector3.MoveTowards(transform.position, startPos, Time.deltaTime * 15f);
            yield return null;
        }
        if (Mathf.Abs(transform.position.x - startPos.x) < 0.1f) {
            transform.SetParent(startParent);
            transform.localPosition = startLocalPos;
        }
        yield return null;
    }

    #endregion
}
