/*
 * Lets the player drag the hose by moving this object's parent. Pointer down hides the finger
 * hint, records the pointer and parent world positions and shows the head and plug. Dragging moves
 * the parent by the pointer's movement, and releasing puts it back under its first parent at its
 * first local position and hides both objects.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FirePlugController : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
    /// <summary>
    /// Pointer world position at the last event, used to measure how far the pointer moved.
    /// </summary>
    private Vector3 fireplugVec3;
    /// <summary>
    /// Running world position given to the parent while dragging.
    /// </summary>
    private Vector3 fireplugPos;

    Transform _parent;
    Vector3 _Tposition;
    Transform _Tparent;
    public GameObject headGO;
    public GameObject PlugGO;


    // Use this for initialization
    void Start()
    {
        // The parent's starting parent and local position are saved for restoring on release.
        _parent = transform.parent;
        _Tposition = _parent.localPosition;
        _Tparent = _parent.parent;
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void OnPointerUp(PointerEventData data)
    {
        // Reparenting comes first because localPosition is relative to the current parent.
        _parent.SetParent(_Tparent);
        _parent.localPosition = _Tposition;
        headGO.SetActive(false);
        PlugGO.SetActive(false);
    }

    public void OnPointerDown(PointerEventData data)
    {
        GameObject.Find("BGGO").GetComponent<FireController>().finger.SetActive(false);
        fireplugVec3 = Camera.main.ScreenToWorldPoint(data.position);
        fireplugPos = _parent.position;
        headGO.SetActive(true);
        PlugGO.SetActive(true);
    }

    public void OnDrag(PointerEventData data)
    {
        // Example: the pointer moves from (1,0) to (1.5,0), so the parent moves 0.5 right and
        // keeps its offset from the pointer instead of snapping to it.
        Vector3 tempVec3 = Camera.main.ScreenToWorldPoint(data.position) - fireplugVec3;
        fireplugVec3 = Camera.main.ScreenToWorldPoint(data.position);
        fireplugPos = fireplugPos + tempVec3;
        _parent.position = fireplugPos;
    }
}
