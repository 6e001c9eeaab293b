/*
 * Makes the object pulse from Start onward. Each frame it shrinks x and y by a fixed step until x
 * is at most 0.9, then grows them until x reaches 1, and repeats while scaleEnabled stays true.
 */
using System.Collections;
using UnityEngine;

public class GOScaleManager : MonoBehaviour {

    public bool scaleEnabled;

    public float scaleSpeed;

	// Use this for initialization
	void Start () {

        startAnimation();
    }

	public void startAnimation()
    {
        scaleEnabled = true;
        StartCoroutine(ScaleAnimation());
    }

    IEnumerator ScaleAnimation()
    {
        int scaleStep = 1;
        float theScale = 0.002f;
        // A scaleSpeed of zero or less keeps the 0.002 step, which takes about 50 frames to go
        // from scale 1 down to 0.9.
        if (scaleSpeed > 0)
        {
            theScale = scaleSpeed;
        }

        while (scaleEnabled)
        {
            if (scaleStep == 1)
            {
                if (transform.localScale.x > 0.9f)
                {
                    transform.localScale -= new Vector3(theScale, theScale, 0);
                }
                else
                {
                    scaleStep++;
                }
            }
            else if (scaleStep == 2)
            {
                if (transform.localScale.x < 1)
                {
                    transform.localScale += new Vector3(theScale, theScale, 0);
                }
                else
                {
                    scaleStep = 1;
                }
            }
            
            yield return null;
        }


        yield return null;
    }
}
