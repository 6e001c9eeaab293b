/*
 * Rocks the object side to side: each cycle tilts it around a left pivot and back, then around a
 * right pivot and back, and a callback runs after the requested number of cycles. initRotate must
 * be called first, because it captures the start position, the pivots and the callback that
 * RotateAnimation reads every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class LetterRotateByPointManager : MonoBehaviour
{
    private Action<int> callBackFunc;

    [HideInInspector]public int rotateCount;
    private int rotateStep = 1;
    private Vector3 leftPoint;
    private Vector3 rightPoint;
    private Vector3 startPos;

    void Start()
    {
                
    }

    public void initRotate(int _rotateCount, Action<int> _callBackFunc)
    {
        rotateCount = _rotateCount;
        startPos = transform.position;
        if (_callBackFunc != null)
        {
            callBackFunc = _callBackFunc;
        }
        // Pivots are read once, in world space, so they stay where they were if the object later
        // moves.
        leftPoint = transform.Find("LeftPoint").transform.position;
        rightPoint = transform.Find("RightPoint").transform.position;
        StartCoroutine(RotateAnimation());
    }

    IEnumerator RotateAnimation()
    {
        while(rotateCount > 0)
        {
            if (rotateStep == 1)
            {
                // Tests the quaternion z component, not an angle: for a pure z turn, 0.1 is
                // sin(θ/2), about 11.5 degrees.
                if (gameObject.transform.localRotation.z < 0.1)
                {
                    Debug.Log(gameObject.transform.localRotation.z);
                    gameObject.transform.RotateAround(leftPoint, Vector3.forward, 200 * Time.deltaTime);
                    yield return null;
                }
                else
                {
                    rotateStep++;
                }
            }
            else if (rotateStep == 2)
            {
                if (gameObject.transform.localRotation.z > 0)
                {
                    gameObject.transform.RotateAround(leftPoint, Vector3.forward, -200 * Time.deltaTime);
                    yield return null;
                }
                else
                {
                    // Snapping to zero rotation and the saved position removes the overshoot left
                    // by frame-sized steps.
                    gameObject.transform.eulerAngles = new Vector3(0, 0, 0);
                    gameObject.transform.position = startPos;
                    rotateStep++;
                }
            }
            // Plain if rather than else if, so a pass that has just ended phase 2 starts phase 3
            // at once.
            if (rotateStep == 3)
            {
                if (gameObject.transform.localRotation.z > -0.1)
                {
                    gameObject.transform.RotateAround(rightPoint, Vector3.forward, -200 * Time.deltaTime);
                    yield return null;
                }
                else
                {
                    rotateStep++;
                }
            }
            else if (rotateStep == 4)
            {
                if (gameObject.transform.localRotation.z < 0)
                {
                    gameObject.transform.RotateAround(rightPoint, Vector3.forward, 200 * Time.deltaTime);
                    yield return null;
                }
                else
                {
                    rotateStep = 1;
                    rotateCount -= 1;
                    gameObject.transform.eulerAngles = new Vector3(0, 0, 0);
                    gameObject.transform.position = startPos;
                }
            }
            // Moving frames also yield inside the branch, so each rotation step spans two frames.
            yield return null;
        }

        // A count of zero or less skips straight here, and the callback always receives 1.
        yield return new WaitForSeconds(0.5f);
        if (callBackFunc != null)
        {
            callBackFunc(1);
        }
    }
}
