/*
 * Runs a three-cut slicing step. A knife object follows the pointer, and each release that finds
 * cutFlag set replaces one food piece with two pieces loaded in the background and placed from
 * vecList. Update then slides those two pieces apart until a position limit is reached. The static
 * cutCount chooses which pieces are swapped and animated, and collFlag is set back to true when a
 * slide ends. After the third counted cut the knife is disabled, a pan slides in after a tip clip,
 * and circle is shown; BtnClick then leaves the scene. Every sprite and prefab load finishes in a
 * callback, so new pieces stay null for a few frames.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using UnityEngine.EventSystems;
using System;

public class KnifeRayController : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
    /// <summary>
    /// Template cloned at the pointer on each press; the clone is kept in prefabGO and destroyed on
    /// release.
    /// </summary>
    public GameObject knifeGO;
	private GameObject prefabGO;
    public GameObject panGO;
    public GameObject enableTouch;
    public GameObject finger;
    public GameObject circle;

    /// <summary>
    /// knifeFlag gates all three pointer handlers and is cleared after the third counted cut;
    /// panFlag drives the pan sequence in Update.
    /// </summary>
    private bool knifeFlag, panFlag;
    /// <summary>
    /// Starts at exactly 2 and works as a sentinel: the tip clip is started only while it still
    /// equals 2, after which it counts down to the pan slide.
    /// </summary>
    private float timer;
    /// <summary>
    /// cutCount chooses which pair of pieces OnPointerUp swaps in and Update animates, and cutFlag
    /// marks a cut waiting for the next release. This class only resets them in Start and clears
    /// cutFlag when it consumes it.
    /// </summary>
    public static int cutCount;
    public static bool cutFlag;
    /// <summary>
    /// Set back to true each time a slide in Update finishes.
    /// </summary>
    public static bool collFlag;

    public GameObject cai1;
    /// <summary>
    /// Assigned only from load callbacks, so each one stays null until its prefab has loaded.
    /// </summary>
    private GameObject cai2, cai3, cai4, cai5, cai6, cai7;
    private Transform caiParent;

    /// <summary>
    /// Six local positions per dish: entries 0 and 1 place the pieces of the first cut, 2 and 3 the
    /// second, and 4 and 5 the third.
    /// </summary>
    private List<Vector3> vecList;
    private bool moveFlag;
    /// <summary>
    /// Counts releases that consumed cutFlag, separately from cutCount; reaching 3 ends cutting.
    /// </summary>
    private int caiCutCount;
    /// <summary>
    /// True until the first frame the AudioSource is silent; the finger hint is then shown once.
    /// </summary>
    private bool showFinger;

    private AudioSource audio;

    void Start()
    {
        // Logs a statistics event for this step, with the section and item ids sent as strings.
        var jd = new JsonData();
        jd["sec_id"] = AppConst.sec_id.ToString();
        jd["item_id"] = AppConst.item_id.ToString();
        jd["trial"] = AppConst.trial;
        NativeManager.TAStatisticFunc("bplay_item_s3", jd);

        knifeFlag = true;
        cutCount = 0;
        cutFlag = false;
        collFlag = true;
        moveFlag = false;
        panFlag = false;
        timer = 2f;

        caiCutCount = 0;
        showFinger = true;

        // New pieces are parented beside cai1, so they share the local space that vecList and the
        // Update limits use.
        caiParent = cai1.transform.parent;
        audio = GetComponent<AudioSource>();

        // Sprite names join the dish index and a piece number. For example, cookIndex 3 gives
        // cai3_0001 here and cai3_0002 to cai3_0007 for the later pieces.
        InitSprite(TownSceneNameManager.GetBundleName(), "cai" + ShowDialog.cookIndex + "_0001", cai1);

        vecList = new List<Vector3>();
           // cookIndex must be 1 to 6 here: any other value leaves the list empty, and the
           // indexing in OnPointerUp then throws.
           if (ShowDialog.cookIndex == 1) {
            vecList.Add(new Vector3(350,20,0));
            vecList.Add(new Vector3(16,0,0));
            vecList.Add(new Vector3(452,-73,0));
            vecList.Add(new Vector3(425,115,0));
            vecList.Add(new Vector3(-69,-78,0));
            vecList.Add(new Vector3(-91,95,0));
        } else if (ShowDialog.cookIndex == 2) {
            vecList.Add(new Vector3(350,20,0));
            vecList.Add(new Vector3(16,0,0));
            vecList.Add(new Vector3(476,-73,0));
            vecList.Add(new Vector3(408,109,0));
            vecList.Add(new Vector3(-104,-135,0));
            vecList.Add(new Vector3(0,100,0));
        } else if (ShowDialog.cookIndex == 3) {
            vecList.Add(new Vector3(322,0,0));
            vecList.Add(new Vector3(-60,95,0));
            vecList.Add(new Vector3(451,0,0));
            vecList.Add(new Vector3(234,61,0));
            vecList.Add(new Vector3(-70,95,0));
            vecList.Add(new Vector3(-278,113,0));
        } else if (ShowDialog.cookIndex == 4) {
            vecList.Add(new Vector3(322,0,0));
            vecList.Add(new Vector3(0,20,0));
            vecList.Add(new Vector3(486,6,0));
            vecList.Add(new Vector3(360,20,0));
            vecList.Add(new Vector3(-175,17,0));
            vecList.Add(new Vector3(-87,17,0));
        } else if (ShowDialog.cookIndex == 5) {
            vecList.Add(new Vector3(374,37,0));
            vecList.Add(new Vector3(-100,20,0));
            vecList.Add(new Vector3(460,37,0));
            vecList.Add(new Vector3(330,37,0));
            vecList.Add(new Vector3(-230,37,0));
            vecList.Add(new Vector3(-70,59,0));
        } else if (ShowDialog.cookIndex == 6) {
            vecList.Add(new Vector3(355,20,0));
            vecList.Add(new Vector3(0,37,0));
            vecList.Add(new Vector3(521,0,0));
            vecList.Add(new Vector3(361,1.5f,0));
            vecList.Add(new Vector3(-147,17,0));
            vecList.Add(new Vector3(0,40,0));
        }
    }

	void Update () 
	{
        // Slides the newest pair apart until the tested piece passes a limit for the current dish.
        // Each step is a fixed 0.05 units per frame and is not scaled by deltaTime, so how long
        // the slide lasts depends on the frame rate.
        if (moveFlag)
        {
            Debug.Log(cutCount);
            // The null checks wait for both load callbacks; until they arrive, moveFlag stays true
            // and nothing moves.
            if (cutCount == 1 && cai2 != null && cai3 != null)
            {
                // Only cai2's x is tested; cai3 moves by the same amount in the opposite
                // direction.
                if (cai2.transform.localPosition.x < 430f)
                {
                    cai2.transform.Translate(0.05f, 0, 0);
                    cai3.transform.Translate(-0.05f, 0, 0);
                }
                else
                {
                    collFlag = true;
                    moveFlag = false;
                }
            }
            else if (cutCount == 2 && cai4 != null && cai5 != null)
            {
                // Dishes 1 and 2 drop one piece, move the other, and ease each toward a tilt.
                // Slerp with deltaTime*3 closes a fraction of the remaining angle every frame, so
                // the tilt may not reach its target before the y limit stops the motion.
                if (ShowDialog.cookIndex == 1)
                {
                    if (cai4.transform.localPosition.y > -150f)
                    {
                        cai4.transform.Translate(0, -0.05f, 0);
                        cai5.transform.Translate(0.08f, 0.08f, 0);
                        cai4.transform.rotation = Quaternion.Slerp(cai4.transform.rotation, Quaternion.Euler(0, 0, -30), Time.deltaTime * 3);
                        cai5.transform.rotation = Quaternion.Slerp(cai5.transform.rotation, Quaternion.Euler(0, 0, -45), Time.deltaTime * 3);
                    }
                    else
                    {
                        collFlag = true;
                        moveFlag = false;
                    }
                }
                else if (ShowDialog.cookIndex == 2)
                {
                    if (cai4.transform.localPosition.y > -130)
                    {
                        cai4.transform.Translate(0, -0.05f, 0);
                        cai5.transform.Translate(0, 0.05f, 0);
                        cai4.transform.rotation = Quaternion.Slerp(cai4.transform.rotation, Quaternion.Euler(0, 0, -30), Time.deltaTime * 3);
                        cai5.transform.rotation = Quaternion.Slerp(cai5.transform.rotation, Quaternion.Euler(0, 0, 45), Time.deltaTime * 3);
                    }
                    else
                    {
                        collFlag = true;
                        moveFlag = false;
                    }
                }
                else if (ShowDialog.cookIndex == 3)
                {
                    // Dishes 3 to 6 only pull the pair apart along x; only the limit differs
                    // between them.
                    if (cai4.transform.localPosition.x < 480)
                    {
                        cai4.transform.Translate(0.05f, 0, 0);
                        cai5.transform.Translate(-0.05f, 0, 0);
                    }
                    else
                    {
                        collFlag = true;
                        moveFlag = false;
                    }
                }
                else if (ShowDialog.cookIndex == 4)
                {
                    if (cai4.transform.localPosition.x < 520)
                    {
                        cai4.transform.Translate(0.05f, 0, 0);
                        cai5.transform.Translate(-0.05f, 0, 0);
                    }
                    else
                    {
                        collFlag = true;
                        moveFlag = false;
                    }
                }
                else if (ShowDialog.cookIndex == 5)
                {
                    if (cai4.transform.localPosition.x < 500)
                    {
                        cai4.transform.Translate(0.05f, 0, 0);
                        cai5.transform.Translate(-0.05f, 0, 0);
                    }
                    else
                    {
                        collFlag = true;
                        moveFlag = false;
                    }
                }
                else if (ShowDialog.cookIndex == 6)
                {
                    if (cai4.transform.localPosition.x < 550)
                    {
                        cai4.transform.Translate(0.05f, 0, 0);
                        cai5.transform.Translate(-0.05f, 0, 0);
                    }
                    else
                    {
                        collFlag = true;
                        moveFlag = false;
                    }
                }
            }
            else if (cutCount == 3 && cai6 != null && cai7 != null)
            {
                if (ShowDialog.cookIndex == 1)
                {
                    if (cai6.transform.localPosition.y > -150f)
                    {
                        cai6.transform.Translate(0, -0.05f, 0);
                        cai7.transform.Translate(0.08f, 0.05f, 0);
                        cai6.transform.rotation = Quaternion.Slerp(cai6.transform.rotation, Quaternion.Euler(0, 0, -30), Time.deltaTime * 3);
                        cai7.transform.rotation = Quaternion.Slerp(cai7.transform.rotation, Quaternion.Euler(0, 0, 35), Time.deltaTime * 3);
                    }
                    else
                    {
                        collFlag = true;
                        moveFlag = false;
                    }
                }
                else if (ShowDialog.cookIndex == 2)
                {
                    if (cai6.transform.localPosition.y > -180)
                    {
                        cai6.transform.Translate(0, -0.05f, 0);
                        cai7.transform.Translate(0, 0.05f, 0);
                        cai6.transform.rotation = Quaternion.Slerp(cai6.transform.rotation, Quaternion.Euler(0, 0, -30), Time.deltaTime * 3);
                        cai7.transform.rotation = Quaternion.Slerp(cai7.transform.rotation, Quaternion.Euler(0, 0, 25), Time.deltaTime * 3);
                    }
                    else
                    {
                        collFlag = true;
                        moveFlag = false;
                    }
                }
                else if (ShowDialog.cookIndex == 3)
                {
                    // For dish 3 the limit is tested on cai7, which moves left until its x passes
                    // -320.
                    if (cai7.transform.localPosition.x > -320f)
                    {
                        cai6.transform.Translate(0.05f, 0, 0);
                        cai7.transform.Translate(-0.05f, 0, 0);
                    }
                    else
                    {
                        collFlag = true;
                        moveFlag = false;
                    }
                }
                else if (ShowDialog.cookIndex == 4)
                {
                    // Here cai6 moves left and cai7 moves right, the reverse of the second cut,
                    // and the slide stops when cai6 passes the negative x limit.
                    if (cai6.transform.localPosition.x > -220f)
                    {
                        cai6.transform.Translate(-0.05f, 0, 0);
                        cai7.transform.Translate(0.05f, 0, 0);
                    }
                    else
                    {
                        collFlag = true;
                        moveFlag = false;
                    }
                }
                else if (ShowDialog.cookIndex == 5)
                {
                    if (cai6.transform.localPosition.x > -280f)
                    {
                        cai6.transform.Translate(-0.05f, 0, 0);
                        cai7.transform.Translate(0.05f, 0, 0);
                    }
                    else
                    {
                        collFlag = true;
                        moveFlag = false;
                    }
                }
                else if (ShowDialog.cookIndex == 6)
                {
                    if (cai6.transform.localPosition.x > -200f)
                    {
                        cai6.transform.Translate(-0.05f, 0, 0);
                        cai7.transform.Translate(0.05f, 0, 0);
                    }
                    else
                    {
                        collFlag = true;
                        moveFlag = false;
                    }
                }
            }
        }

        // Shows the finger hint once, on the first frame this AudioSource is not playing, and
        // removes the touch blocker.
        if (showFinger && !audio.isPlaying)
        {
            showFinger = false;
            enableTouch.SetActive(false);
            finger.SetActive(true);
            finger.GetComponent<FingerMoveController>()._moveFlag = true;
        }

        if (panFlag)
        {
            // Runs only on the frame the tip clip starts, because the decrement moves timer off
            // exactly 2. From then on the check below lowers it every frame, so the pan waits
            // about two seconds after the clip starts.
            if (!audio.isPlaying && timer == 2f)
            {
                timer -= Time.deltaTime;
                string clip = "Audio/canting_cut_tip";
                audioPlay(clip);
            }
            if (timer < 2f)
                timer -= Time.deltaTime;
            // Moves the pan left at 7 units per second until its local x is 1000 or less, then
            // ends the sequence and shows circle.
            if(timer < 0f)
            {
                if (panGO.transform.localPosition.x > 1000f)
                {
                    Debug.Log(panGO.transform.position.x);
                    panGO.transform.Translate(Vector3.left * Time.deltaTime * 7f);
                }
                else
                {
                    panFlag = false;
                    circle.SetActive(true);
                }
            }
        }
	}

    public void OnPointerUp(PointerEventData data)
    {
		// Every release destroys the knife clone, but only a release with cutFlag set moves the
		// cutting forward.
		if (knifeFlag)
        {
            if (cutFlag == true)
            {
                cutFlag = false;
                caiCutCount++;
                // The third counted cut disables the knife and starts the pan sequence; the piece
                // swap below still runs for this same release.
                if (caiCutCount == 3)
                {
                    panFlag = true;
                    knifeFlag = false;
                }
                if (cutCount == 1)
                {
                    // First cut: the whole item is replaced by two pieces at vecList[0] and
                    // vecList[1], using sprites 0002 and 0003.
                    Destroy(cai1);

                    // The field passed as go is only a reference passed by value, so cai2 is set
                    // inside the callback once loading finishes.
                    InitPrefab(TownSceneNameManager.GetBundleName(), "Cai2_1", caiParent, vecList[0], Vector3.one, cai2, "Cai2_1", go =>
                    {
                        cai2 = go;
                        InitSprite(TownSceneNameManager.GetBundleName(), "cai" + ShowDialog.cookIndex + "_0002", go);
                    });
                    InitPrefab(TownSceneNameManager.GetBundleName(), "Cai2_1", caiParent, vecList[1], Vector3.one, cai3, "Cai2_2", go =>
                    {
                        cai3 = go;
                        InitSprite(TownSceneNameManager.GetBundleName(), "cai" + ShowDialog.cookIndex + "_0003", go);
                    });
                }
                else if (cutCount == 2)
                {
                    // Second cut: cai2, the piece placed at vecList[0], is replaced by cai4 and
                    // cai5 at vecList[2] and vecList[3].
                    Destroy(cai2);

                    InitPrefab(TownSceneNameManager.GetBundleName(), "Cai2_2", caiParent, vecList[2], Vector3.one, cai4, "Cai3_1", go =>
                    {
                        cai4 = go;
                        InitSprite(TownSceneNameManager.GetBundleName(), "cai" + ShowDialog.cookIndex + "_0004", go);
                    });
                    InitPrefab(TownSceneNameManager.GetBundleName(), "Cai2_2", caiParent, vecList[3], Vector3.one, cai5, "Cai3_2", go =>
                    {
                        cai5 = go;
                        InitSprite(TownSceneNameManager.GetBundleName(), "cai" + ShowDialog.cookIndex + "_0005", go);
                    });
                }
                else if (cutCount == 3)
                {
                    // Third cut: cai3 is replaced by pieces at vecList[4] and vecList[5]. cai4 and
                    // cai5 are passed as go, but the callbacks store the new objects in cai6 and
                    // cai7.
                    Destroy(cai3);

                    InitPrefab(TownSceneNameManager.GetBundleName(), "Cai2_2", caiParent, vecList[4], Vector3.one, cai4, "Cai3_3", go =>
                    {
                        cai6 = go;
                        InitSprite(TownSceneNameManager.GetBundleName(), "cai" + ShowDialog.cookIndex + "_0006", go);
                    });
                    InitPrefab(TownSceneNameManager.GetBundleName(), "Cai2_2", caiParent, vecList[5], Vector3.one, cai5, "Cai3_4", go =>
                    {
                        cai7 = go;
                        InitSprite(TownSceneNameManager.GetBundleName(), "cai" + ShowDialog.cookIndex + "_0007", go);
                    });
                }
                // Starts the slide in Update, which waits until the new pieces exist.
                moveFlag = true;
            }
            // Removes the knife clone created by OnPointerDown.
            Destroy(prefabGO);       
        }
    }

	public void OnPointerDown(PointerEventData data)
    {
        if (knifeFlag)
        {
            finger.SetActive(false);

            // A z of 10 is the distance in front of the camera at which ScreenToWorldPoint places
            // the knife.
            Vector3 pos = new Vector3(data.position.x, data.position.y, 10);
            Vector3 vector = Camera.main.ScreenToWorldPoint(pos);
            prefabGO = Instantiate(knifeGO, vector, Quaternion.identity) as GameObject;

            string clip = "Audio/i_canting_cut";
            audioPlay(clip);
        }
	}

    public void OnDrag(PointerEventData data)
    {
        if (knifeFlag)
        {
            Vector3 pos = new Vector3(data.position.x, data.position.y, 10);

            Vector3 vector = Camera.main.ScreenToWorldPoint(pos);
            // Moves the clone created in OnPointerDown, keeping the same camera distance of 10.
            prefabGO.transform.position = vector;
        }
	}

    public void BtnClick(int idx)
    {
        // 1 returns to the menu; any other value hides circle, blocks touch and opens the next
        // cooking scene.
        if(idx == 1)
        {
            NativeManager.StatisticFunc("BackClick", "progress2");
            UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownMenu", () =>
            {
                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
            });
        }
        else
        {
            circle.SetActive(false);
            enableTouch.SetActive(true);
            UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownCook3", () =>
            {
                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
            });
        }
    }

	public void audioPlay(string clipname){
        // Keeps only the text after the last slash, so "Audio/i_canting_cut" becomes
        // "i_canting_cut". With no slash, LastIndexOf gives -1 and the whole name is used.
        string str = clipname.Substring(clipname.LastIndexOf("/") + 1);
        // Plays on this object's AudioSource, so the audio.isPlaying checks in Update see these
        // clips.
        UnitySingleton<SoundManager>.Instance.PlaySound(TownSceneNameManager.GetBundleName(), str, audio, null);
	}

    private void InitSprite(string abName, string assetName, GameObject go)
    {
        // The callback can run after this component is destroyed. In that case this == null is
        // true through Unity's overloaded equality, so no UI is touched.
        UnitySingleton<ResourceManager>.Instance.LoadSprite(abName, new string[] { assetName }, objs =>
        {
            if (objs.Length == 0)
                return;
            Sprite tempSp = objs[0] as Sprite;
            if (tempSp == null)
                return;

            if (this == null)
                return;

            // Setting scale to one reveals pieces that InitPrefab created at zero scale.
            go.GetComponent<Image>().sprite = tempSp;
            go.GetComponent<Image>().SetNativeSize();
            go.transform.localScale = Vector3.one;
        });
    }

    private void InitPrefab(string abName, string assetName, Transform parentTran, Vector3 goLocalPos, Vector3 goLocalScale
                                , GameObject go = null, string goName = null, Action<GameObject> callback = null)
    {
        // Each instance starts at zero scale whatever goLocalScale is, so it stays invisible until
        // InitSprite sets its scale to one.
        UnitySingleton<ResourceManager>.Instance.LoadPrefab(abName, assetName, objs =>
        {
            if (objs.Length == 0)
                return;
            GameObject tempGO = objs[0] as GameObject;
            if (tempGO == null)
                return;

            if (this == null)
                return;

            // Assigning go changes only this parameter, so callers get the instance through
            // callback.
            go = Instantiate(tempGO) as GameObject;
            // SetParent keeps the world position, so localPosition is set afterwards to place the
            // piece in its parent's space.
            go.transform.SetParent(parentTran);
            go.transform.localPosition = goLocalPos;
            go.transform.localScale = Vector3.zero;
            if (goName != null)
                go.name = goName;

            if (callback != null)
                callback(go);
        });
    }
}
