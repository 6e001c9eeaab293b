/*
 * Slides the town background once when the town is entered. After a 0.2 s wait, it moves the
 * object 6.58 world units right at 8 units per second while touchImg blocks input. It then hides
 * the blocker and increments TownSceneManager.enterFlag. The static flag outlives scene loads, so
 * later loads skip the slide.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TownBGMoveController : MonoBehaviour
{
    public Vector3 targetPos1;
    public Vector3 targetPos2;
    public GameObject touchImg;
    private int moveStep = 1;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(animationFunc());
    }

    private IEnumerator animationFunc()
    {
        // The wait lets the layout settle before the current position is read.
        yield return new WaitForSeconds(0.2f);
        Debug.Log(GetComponent<RectTransform>().rect.width);
        Debug.Log(Screen.width);
        Debug.Log(transform.position);
        // The target is computed from the runtime position, replacing any value set in the
        // Inspector.
        targetPos1 = new Vector3(transform.position.x + 6.58f, transform.position.y, transform.position.z);
        Debug.Log(targetPos1);
        while (true)
        {
            if (TownSceneManager.enterFlag == 1)
            {
                if (moveStep == 1)
                {//进入
                    touchImg.SetActive(true);
                    Debug.Log(Mathf.Abs(transform.position.x - targetPos1.x));
                    // The 0.1 tolerance ends the move. 6.58 units at 8 units per second takes
                    // about 0.82 s.
                    if (Mathf.Abs(transform.position.x - targetPos1.x) > 0.1f)
                    {
                        transform.position = Vector3.MoveTowards(transform.position, targetPos1, Time.deltaTime * 8);
                    }
                    else
                    {
                        moveStep = 3;
                    }
                }
                else if (moveStep == 2)
                {
                    if (Mathf.Abs(transform.position.x - targetPos2.x) > 0.1f)
                    {
                        transform.position = Vector3.MoveTowards(transform.position, targetPos2, Time.deltaTime * 8);
                    }
                    else
                    {
                        moveStep = moveStep + 1;
                    }
                }
                else if (moveStep == 3)
                {
                    Debug.Log(transform.position);
                    touchImg.SetActive(false);
                    // Moving enterFlag past 1 stops every later pass of this loop from moving the
                    // background.
                    TownSceneManager.enterFlag = TownSceneManager.enterFlag + 1;
                    moveStep = moveStep + 1;
                }
            }
            yield return null;
        }
    }
}
