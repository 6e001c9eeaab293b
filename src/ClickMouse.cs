/*
 * On a pointer press, if WhacAMoleManager accepts clicks, locks further clicks and passes the
 * press's world position (with z set to 0) and this object's clickIdx to SetHammerPosition.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class ClickMouse : MonoBehaviour, IPointerDownHandler
{
    GameObject chuiziGO;
    public int clickIdx;
    // Start is called before the first frame update
    void Start()
    {

    }
    public void OnPointerDown(PointerEventData data)
    {
        if (GameObject.Find("WhacAMoleManager").GetComponent<WhacAMoleManager>().clickEnabled)
        {
            GameObject.Find("WhacAMoleManager").GetComponent<WhacAMoleManager>().clickEnabled = false;
            Vector3 pos = Camera.main.ScreenToWorldPoint(data.position);
            Vector3 newPos = new Vector3(pos.x, pos.y, 0f);
            GameObject.Find("WhacAMoleManager").GetComponent<WhacAMoleManager>().SetHammerPosition(newPos, clickIdx);
        }
    }
}
