/*
 * Handles a press on one hole of the whack game. It plays a click sound and moves the "ChuiziGO"
 * hammer to the press point, offset by +1 in x and −1 in y, then starts its animation. After 0.1 s
 * it checks the pirate in the hole at clickIdx. A pirate counts as hit only when it is not in the
 * Start or Hit state and its local y is above 120. Hitting a "MouseGO" plays the success sound and
 * raises the manager's mouseCount. Hitting a "PeopleGO" plays the failure sound and does not
 * score.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
/// <summary>
/// 拍打
/// </summary>
public class SpacePirateCatchController : MonoBehaviour, IPointerDownHandler {
    GameObject chuiziGO;
    public int clickIdx;

    void Start() {

    }
    public void OnPointerDown(PointerEventData data) {
        chuiziGO = GameObject.Find("ChuiziGO");
        GameObject.Find("ClickGO").GetComponent<AudioSource>().Play();
        Vector3 pos = Camera.main.ScreenToWorldPoint(data.position);
        chuiziGO.transform.position = new Vector3(pos.x+1.0f, pos.y-1.0f, 0);
        chuiziGO.GetComponent<SpaceToolController>().actFunc(2);
        // Invoke runs checkMouse by name 0.1 s later, so the hit test uses the pirate's position
        // at that moment, not at the press.
        Invoke("checkMouse", 0.1f);
    }

    private void checkMouse()
    {
        if(GameObject.Find("Circle") != null)
        {
            Destroy(GameObject.Find("Circle"));
        }
        // clickIdx is 1-based: 0 checks nothing, and clickIdx 3 reads mouseList[2].
        if (clickIdx > 0)
        {
            GameObject hitMouse = GameObject.Find("BGGO3").GetComponent<SpacePirateManager>().mouseList[clickIdx - 1];
            if (hitMouse.transform.Find("MouseGO") != null)
            {
                Transform mouseTran = hitMouse.transform.Find("MouseGO");
                // Excluding Start, which is the sinking/despawn state, and Hit prevents scoring
                // the same pirate twice. The y > 120 test requires it to have risen far enough out
                // of the hole.
                if (mouseTran.GetComponent<SpacePirateController>().mstate != MouseStates.Start && mouseTran.GetComponent<SpacePirateController>().mstate != MouseStates.Hit && mouseTran.transform.localPosition.y > 120f)
                {
                    // Setting Hit before calling actFunc routes it to hitFunc.
                    mouseTran.GetComponent<SpacePirateController>().mstate = MouseStates.Hit;
                    mouseTran.GetComponent<SpacePirateController>().actFunc();
                    GameObject.Find("TrueGO").GetComponent<AudioSource>().Play();
                    GameObject.Find("BGGO3").GetComponent<SpacePirateManager>().mouseCount++;
                }
                
            }
            else if(hitMouse.transform.Find("PeopleGO") != null)
            {
                Transform mouseTran = hitMouse.transform.Find("PeopleGO");
                if (mouseTran.GetComponent<SpacePirateController>().mstate != MouseStates.Start && mouseTran.GetComponent<SpacePirateController>().mstate != MouseStates.Hit && mouseTran.transform.localPosition.y > 120f)
                {
                    // The person gets the same hit animation, but mouseCount is not raised.
                    mouseTran.GetComponent<SpacePirateController>().mstate = MouseStates.Hit;
                    mouseTran.GetComponent<SpacePirateController>().actFunc();
                    GameObject.Find("FalseGO").GetComponent<AudioSource>().Play();
                }
            }
        }
    }
}
