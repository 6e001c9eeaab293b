/*
 * Animates a found mineral once its digger sets step to 1. The coroutine runs a step machine:
 * steps 1–4 rock it forward and back twice. In step 5 a true find (ksType 1) flies into the BagGO
 * object, opening it, and adds to SpaceMineralManager.ksCount. Any other type just hides.
 */
using System.Collections;
using UnityEngine;

public class SpaceMineralFoundAction : MonoBehaviour
{

    public int ksType;
    /// <summary>
    /// 0 means idle, 1–5 are animation phases, and 6 or higher is ignored by the loop.
    /// </summary>
    public int step;
    float rotateTime;
    Transform beforeParent;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(animationFunc());
    }

    IEnumerator animationFunc()
    {

        while (true)
        {

            if (step == 1)
            {
                beforeParent = transform.parent;
                // 40 degrees per second for 0.3 s gives roughly 12 degrees of tilt per phase.
                if (rotateTime < 0.3f)
                {
                    rotateTime += Time.deltaTime;
                    transform.localRotation *= Quaternion.Euler(0, 0, (40) * Time.deltaTime);
                }
                else
                {
                    step = 2;
                    // Clamping to exactly 0.3 makes the return phase run as long as the tilt, so
                    // the piece ends near its start angle.
                    rotateTime = 0.3f;
                }
            }
            else if (step == 2)
            {
                if (rotateTime > 0)
                {
                    rotateTime -= Time.deltaTime;
                    transform.localRotation *= Quaternion.Euler(0, 0, (-40) * Time.deltaTime);
                }
                else
                {
                    step = 3;
                    rotateTime = 0f;
                }
            }
            else if (step == 3)
            {
                if (rotateTime < 0.3f)
                {
                    rotateTime += Time.deltaTime;
                    transform.localRotation *= Quaternion.Euler(0, 0, (40) * Time.deltaTime);
                }
                else
                {
                    step = 4;
                    rotateTime = 0.3f;
                }
            }
            else if (step == 4)
            {
                if (rotateTime > 0)
                {
                    rotateTime -= Time.deltaTime;
                    transform.localRotation *= Quaternion.Euler(0, 0, (-40) * Time.deltaTime);
                }
                else
                {
                    step = 5;
                    rotateTime = 0f;
                }
            }
            else if (step == 5)
            {

                if (ksType == 1)
                {

                    Vector3 tempVec = GameObject.Find("BagGO").transform.position;

                    // Reparenting beside the bag keeps its world position while it flies.
                    transform.SetParent(GameObject.Find("BagGO").transform.parent);

                    GameObject.Find("BagGO").transform.Find("BagCloseGO").gameObject.SetActive(false);
                    GameObject.Find("BagGO").transform.Find("BagOpenGO").gameObject.SetActive(true);
                    // Arrival is judged on x alone, within 0.1 of the bag.
                    if (Mathf.Abs(transform.position.x - tempVec.x) > 0.1f)
                    {
                        // Moves at most 15 units per second.
                        transform.position = Vector3.MoveTowards(transform.position, tempVec, Time.deltaTime * 15);
                        if (transform.localScale.x > 0.1f)
                        {
                            // Shrinks 0.04 per frame, not per second, and only while scale.x is
                            // above 0.1.
                            transform.localScale -= new Vector3(0.04f, 0.04f, 0.04f);
                        }
                    }
                    else
                    {
                        step = 6;
                        // Step 6 is set first so the count is added once, even before the object
                        // is deactivated.
                        GameObject.Find("BGGO").GetComponent<SpaceMineralManager>().ksCount++;


                        Invoke("closeBagFunc", 0.3f);
                        // Deactivating the object also stops this coroutine.
                        gameObject.SetActive(false);
                    }
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }


            yield return null;
        }
    }

    /// <summary>
    /// Puts the bag back in its closed state after the brief open display.
    /// </summary>
    public void closeBagFunc()
    {
        GameObject.Find("BagGO").transform.Find("BagCloseGO").gameObject.SetActive(true);
        GameObject.Find("BagGO").transform.Find("BagOpenGO").gameObject.SetActive(false);
    }
}
