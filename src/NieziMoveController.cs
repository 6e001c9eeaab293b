/*
 * Lets the player drag this tool with a pointer, grab an object named StoneGO by touching it, and
 * then either drop it into BarrelGO or put it back. Pointer down starts the drag and sets isTouch.
 * While the press lasts, collisions grab the stone under StonePosGO and swap the open and closed
 * sprites, and touching BarrelGO while holding the stone sets putFlag. On pointer up the stone
 * either goes to StoneActionController to fly into the barrel, or returns to CleanTableGO at the
 * spot it was taken from. The four flags are shared across these callbacks.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NieziMoveController : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
    private Vector3 toolVec3;
    private Vector3 toolPos;
    /// <summary>
    /// True while a stone is held. It lets barrel contact count as a drop target and stops a second
    /// stone from being grabbed.
    /// </summary>
    private bool isCatch;
    private bool putFlag;
    private bool isTouch;
    /// <summary>
    /// Set on pointer down and cleared at the first grab, so the catch sound plays at most once per
    /// press even though OnCollisionStay2D keeps firing.
    /// </summary>
    private bool isPick;
    private GameObject catchStoneGO;
    private Transform catchStoneParent;
    /// <summary>
    /// World position of the stone when it was grabbed; the stone is put back here if it is
    /// released away from the barrel.
    /// </summary>
    private Vector3 catchStonePos;

    public void OnPointerUp(PointerEventData data)
    {
        isTouch = false;
        isPick = false;
        transform.Find("NieziOpenGO").gameObject.SetActive(true);
        transform.Find("NieziCloseGO").gameObject.SetActive(false);
        // Released over the barrel (putFlag set), the stone is thrown away. Released elsewhere, it
        // returns to CleanTableGO at catchStonePos and the barrel sprite is closed again.
        if (isCatch)
        {
            if (putFlag)
            {
                Debug.Log("--------------丢垃圾");
                putFlag = false;
                isCatch = false;
                GameObject.Find("StoneCleanGO").GetComponent<AudioSource>().Play();
                // Removing the stone's collider stops it from being grabbed again while it flies.
                // moveToBarrelFlag hands the animation to StoneActionController.
                Destroy(catchStoneGO.GetComponent<BoxCollider2D>());
                transform.Find("StonePosGO").Find("StoneGO").GetComponent<StoneActionController>().moveToBarrelFlag = true;
            }
            else
            {
                isCatch = false;
                GameObject.Find("BarrelGO").transform.Find("BarrelCloseGO").gameObject.SetActive(true);
                GameObject.Find("BarrelGO").transform.Find("BarrelOpenGO").gameObject.SetActive(false);
                catchStoneGO.transform.parent = GameObject.Find("CleanTableGO").transform;
                catchStoneGO.transform.position = catchStonePos;
            }
        }
    }

    public void OnPointerDown(PointerEventData data)
    {
        GameObject.Find("BGGO").GetComponent<CleanBoneManager>().handMoveFlag = false;
        isTouch = true;
        isPick = true;
        // toolVec3 stores the last pointer position in world space. OnDrag moves the tool by the
        // change since the last event rather than snapping it to the pointer, so the offset
        // between pointer and tool is kept.
        toolVec3 = Camera.main.ScreenToWorldPoint(data.position);
        toolPos = transform.position;
        // CleanBoneManager.handMoveFlag is cleared first. The tool is then moved under BGGO's
        // parent so it can travel freely in the scene.
        transform.SetParent(GameObject.Find("BGGO").transform.parent);
    }

    public void OnDrag(PointerEventData data)
    {
        // Example: the pointer's world position goes from (1, 2) to (1.5, 2.2), so changeVec3 is
        // (0.5, 0.2) and toolPos shifts by that much.
        Vector3 changeVec3 = Camera.main.ScreenToWorldPoint(data.position) - toolVec3;
        toolVec3 = Camera.main.ScreenToWorldPoint(data.position);
        toolPos = toolPos + changeVec3;
        transform.position = toolPos;
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (isTouch)
        {
            if (coll.gameObject.name == "StoneGO")
            {
                if (!isCatch)
                {
                    isCatch = true;
                    isPick = false;
                    GameObject.Find("StoneCatchGO").GetComponent<AudioSource>().Play();
                    catchStoneGO = coll.gameObject;
                    catchStonePos = catchStoneGO.transform.position;
                    coll.transform.parent = transform.Find("StonePosGO");
                    coll.transform.localPosition = Vector3.zero;
                    transform.Find("NieziOpenGO").gameObject.SetActive(false);
                    transform.Find("NieziCloseGO").gameObject.SetActive(true);
                }
            }
            else if (coll.gameObject.name == "BarrelGO")
            {
                if (isCatch)
                {
                    putFlag = true;
                    coll.transform.Find("BarrelCloseGO").gameObject.SetActive(false);
                    coll.transform.Find("BarrelOpenGO").gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Repeats the grab logic of OnCollisionEnter2D so a stone already touching when the press
    /// starts is still grabbed. The sound plays here only if isPick is still set.
    /// </summary>
    public void OnCollisionStay2D(Collision2D coll)
    {
        if (isTouch)
        {
            if (coll.gameObject.name == "StoneGO")
            {
                if (!isCatch)
                {
                    isCatch = true;
                    if (isPick)
                    {
                        isPick = false;
                        GameObject.Find("StoneCatchGO").GetComponent<AudioSource>().Play();
                    }
                    catchStoneGO = coll.gameObject;
                    catchStonePos = catchStoneGO.transform.position;
                    coll.transform.parent = transform.Find("StonePosGO");
                    coll.transform.localPosition = Vector3.zero;
                    transform.Find("NieziOpenGO").gameObject.SetActive(false);
                    transform.Find("NieziCloseGO").gameObject.SetActive(true);
                }
            }
            else if (coll.gameObject.name == "BarrelGO")
            {
                if (isCatch)
                {
                    putFlag = true;
                    coll.transform.Find("BarrelCloseGO").gameObject.SetActive(false);
                    coll.transform.Find("BarrelOpenGO").gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Leaving the barrel before release cancels the drop. The open barrel sprite is reset by the
    /// release branch that returns the stone.
    /// </summary>
    public void OnCollisionExit2D(Collision2D coll)
    {
        if (coll.gameObject.name == "BarrelGO")
        {
            putFlag = false;
        }
    }
}
