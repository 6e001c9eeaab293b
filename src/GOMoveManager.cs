/*
 * Sends a UI object drifting toward a random point on one edge of a 2208 by 1656 area centred on
 * the origin, and reports when the object has left that area. startAnimation records the callback,
 * picks the target with randomDirection and starts MoveAnimation. MoveAnimation moves the object
 * 30 units per second each frame until its local position leaves the area widened by the object's
 * own rect size. It then clears moveEnabled and invokes the callback with true.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GOMoveManager : MonoBehaviour
{

    private System.Action<bool> callBackFunc;

    public bool moveEnabled;

    private Vector3 endPos;
    RectTransform rectTransform;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    void Start()
    {

    }

    public void startAnimation(System.Action<bool> _callBackFunc)
    {

        // A null argument leaves any earlier callback in place.
        if (_callBackFunc != null)
        {
            callBackFunc = _callBackFunc;
        }

        moveEnabled = true;

        randomDirection();
        StartCoroutine(MoveAnimation());
    }

    IEnumerator MoveAnimation()
    {
        while (moveEnabled)
        {

            if (transform.localPosition.x >= -1104-rectTransform.rect.width&&transform.localPosition.x <= 1104+rectTransform.rect.width&&transform.localPosition.y >= -828-rectTransform.rect.height && transform.localPosition.y <= 828+rectTransform.rect.height)
            {
                // 移动
                transform.position = Vector3.MoveTowards(transform.position, endPos, Time.deltaTime * 30f);
            }
            else
            {
                moveEnabled = false;

                if (callBackFunc != null)
                {
                    callBackFunc(true);
                }
            }

            yield return null;
        }


        yield return null;
    }

    void randomDirection()
    {
        // The upper bound is exclusive, so the value is 1 to 4, selecting the top, bottom, left or
        // right edge.
        int random = Random.Range(1, 5);//取值为范围中的取值
        if (random == 1)
        {
            endPos = new Vector3((int)Random.Range(-1104f, 1104f), 828, 0);
        }
        else if (random == 2)
        {
            endPos = new Vector3((int)Random.Range(-1104f, 1104f), -828, 0);
        }
        else if (random == 3)
        {
            endPos = new Vector3(-1104, (int)Random.Range(-828f, 828f), 0);
        }
        else
        {
            endPos = new Vector3(1104, (int)Random.Range(-828f, 828f), 0);
        }
    }
}
