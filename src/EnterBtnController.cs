/*
 * Runs a shrink-and-spin animation once another script sets enterFlag while continueFlag stays
 * true. Each frame the scale drops by 0.05 on every axis and the Z angle grows by 10 degrees,
 * until scale.x is no longer positive.
 */
using System.Collections;
using System.Collections.Generic;
using Garrovan;
using UnityEngine;

public class EnterBtnController : MonoBehaviour
{
    public bool enterFlag;
    public bool continueFlag = true;
    private float rotateZ;
    // Start is called before the first frame update
    void Start()
    {
        enterFlag = false;
        rotateZ = 0;
        StartCoroutine(animationFunc());
    }

    IEnumerator animationFunc()
    {
        while (true)
        {
            if (enterFlag && continueFlag)
            {
                if (transform.localScale.x > 0)
                {
                    transform.localScale -= new Vector3(0.05f,0.05f,0.05f);
                    rotateZ += 10;
                    // Slerp clamps t to 1, so at usual frame rates (deltaTime × 600 is well above
                    // 1) the rotation jumps straight to the new angle.
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, rotateZ), Time.deltaTime * 600);
                }
            }

            yield return null;
        }
    }
}
