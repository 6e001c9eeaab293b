/*
 * Runs an idle-watch coroutine. With loop true, it counts whole seconds with no mouse button held;
 * after 14 such seconds it calls the callback and starts counting again. A held button at a check
 * resets the count, and so does Reset. With loop false it only waits for presses and never calls
 * the callback. Each Init call starts another coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Pinyin_GuideManager : MonoBehaviour
{

    bool loop;
    bool isLoop = true;
    System.Action callBack;
    /// <summary>
    /// Seconds since the last detected press; shared with Reset.
    /// </summary>
    int checkTime;

    public void Init(bool loop = false,System.Action callBack = null)
    {
        this.loop = loop;
        // A null argument keeps any callback set by an earlier Init.
        if (callBack != null) this.callBack = callBack;
        StartCoroutine(CheckClick());
    }

    public void Reset()
    {
        checkTime = 0;
    }

    IEnumerator CheckClick()
    {
        while (isLoop)
        {
            if (!loop)
            {
                bool checkClickEnabled = true;
                while (checkClickEnabled)
                {
                    yield return null;
                    // GetMouseButton reports whether the button is held at this frame.
                    if (Input.GetMouseButton(0))
                    {
                        checkClickEnabled = false;
                    }
                }
                continue;
            }
            while (checkTime < 14)
            {
                yield return new WaitForSeconds(1);
                checkTime++;
                Debug.Log("checktime:" + checkTime);
                // Checked only once a second, so a quick tap between checks is missed.
                if (Input.GetMouseButton(0))
                {
                    checkTime = 0;
                }
            }
            checkTime = 0;
            if (callBack != null) callBack();
        }
    }
}
