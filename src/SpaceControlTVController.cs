/*
 * Plays a TV panel's intro when startani is called, according to tvType. Type 1 swaps each of
 * three PlantGO children for its SpineGO counterpart. Type 3 only activates the three SpineGO
 * children. Type 2 runs an endless coroutine that slides three SpineGO objects in and out one
 * after another. Any other tvType, or isStarting false, does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class SpaceControlTVController : MonoBehaviour {
    #region Variable

    /// <summary>
    /// Selects the intro: 1, 2 and 3 are handled, and other values do nothing.
    /// </summary>
    public int tvType = 0;
    public bool isStarting = true;

    #endregion

    #region Unity Function

    void Start() {
        
    }

    public void startani() {
        StartCoroutine(startAnimation());
    }

    IEnumerator startAnimation() {
        if (isStarting) {
            if (tvType == 1) {
                // Covers children numbered 1 to 3; each named child must exist or Find returns
                // null and the access throws.
                for (int i = 1; i < 4; i++) {
                    Destroy(transform.Find("PlantGO" + i).gameObject);
                    transform.Find("SpineGO" + i).gameObject.SetActive(true);
                }
            }
            else if (tvType == 2) {
                GameObject Train1GO = transform.Find("SpineGO1").gameObject;
                GameObject Train2GO = transform.Find("SpineGO2").gameObject;
                GameObject Train3GO = transform.Find("SpineGO3").gameObject;
                // Phases: 1 to 3 move SpineGO1 in, wait and move it out; 4 to 6 do the same for
                // SpineGO3 from the other side; 7 to 9 do the same for SpineGO2; then the cycle
                // restarts at 1.
                int moveFlag = 1;
                float waitTime = 0;
                // Never exits, so the coroutine runs until the object is disabled or destroyed.
                // Every branch yields, so one phase step happens per frame, and each phase change
                // costs one frame.
                while (true) {
                    if (moveFlag == 1) {
                        if (Train1GO.transform.position.x < -2f) {
                            // Translate uses local axes by default while the bounds read world x.
                            // At 15 units per second and 60 fps each step is about 0.25, so the
                            // object can pass a bound by up to one step.
                            Train1GO.transform.Translate(Vector3.right * Time.deltaTime * 15f);
                            yield return null;
                        }
                        else {
                            moveFlag++;
                            yield return null;
                        }
                    }
                    else if (moveFlag == 2) {
                        // Accumulates frame time until one second has passed, then resets waitTime
                        // for the next wait phase.
                        if (waitTime < 1) {
                            waitTime += Time.deltaTime;
                            yield return null;
                        }
                        else {
                            moveFlag++;
                            waitTime = 0;
                            yield return null;
                        }
                    }
                    else if (moveFlag == 3) {
                        if (Train1GO.transform.position.x > -7f) {
                            Train1GO.transform.Translate(Vector3.left * Time.deltaTime * 15f);
                            yield return null;
                        }
                        else {
                            moveFlag++;
                            yield return null;
                        }
                    }
                    else if (moveFlag == 4) {
                        // SpineGO3 comes in from the right until its x reaches 3.5.
                        if (Train3GO.transform.position.x > 3.5f) {
                            Train3GO.transform.Translate(Vector3.left * Time.deltaTime * 15f);
                            yield return null;
                        }
                        else {
                            moveFlag++;
                            yield return null;
                        }
                    }
                    else if (moveFlag == 5) {
                        if (waitTime < 1) {
                            waitTime += Time.deltaTime;
                            yield return null;
                        }
                        else {
                            moveFlag++;
                            waitTime = 0;
                            yield return null;
                        }
                    }
                    else if (moveFlag == 6) {
                        if (Train3GO.transform.position.x < 7f) {
                            Train3GO.transform.Translate(Vector3.right * Time.deltaTime * 15f);
                            yield return null;
                        }
                        else {
                            moveFlag++;
                            yield return null;
                        }
                    }
                    else if (moveFlag == 7) {
                        // SpineGO2 comes in from the left until its x reaches -4.5.
                        if (Train2GO.transform.position.x < -4.5f) {
                            Train2GO.transform.Translate(Vector3.right * Time.deltaTime * 15f);
                            yield return null;
                        }
                        else {
                            moveFlag++;
                            yield return null;
                        }
                    }
                    else if (moveFlag == 8) {
                        if (waitTime < 1) {
                            waitTime += Time.deltaTime;
                            yield return null;
                        }
                        else {
                            moveFlag++;
                            waitTime = 0;
                            yield return null;
                        }
                    }
                    else if (moveFlag == 9) {
                        if (Train2GO.transform.position.x > -7f) {
                            Train2GO.transform.Translate(Vector3.left * Time.deltaTime * 15f);
                            yield return null;
                        }
                        else {
                            // Back to phase 1, looping the sequence.
                            moveFlag = 1;
                            yield return null;
                        }
                    }
                }
            }
            else if (tvType == 3) {
                // Type 3 only shows the animated children and leaves any PlantGO children in
                // place.
                for (int i = 1; i < 4; i++) {
                    transform.Find("SpineGO" + i).gameObject.SetActive(true);
                }
            }
            yield return null;
        }
    }

    #endregion
}
