using UnityEngine;

/// <summary>
/// Slides a shelf panel (clothes, caps, cakes, seasonings, rocket pieces) in from the side of the
/// screen and back: leftOrright true moves it to showPos, false back to where it started. isStop
/// stays set until the caller has shown the panel's first hint.
/// </summary>
public class SVMoveController : MonoBehaviour
{
    public bool leftOrright;
    public bool isStop = true;
    public Vector3 showPos;
    private Vector3 hidePos;
    private float mSpeed = 1500f;

    void Start()
    {
        hidePos = transform.localPosition;
    }

    void Update()
    {
        Vector3 target = leftOrright ? showPos : hidePos;
        if (transform.localPosition != target)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, target, Time.deltaTime * mSpeed);
        }
    }
}
