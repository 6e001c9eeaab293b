/*
 * Runs the fire-fighting scene. On start it reports statistics, resets the shared counters and
 * loads a person and a fire prefab into three of five randomly chosen slots. Update waits for the
 * guide clip, then for the water clip (audioFlag 2, set by FireManController), and shows a hint
 * after each. OutFireController raises the static outFireCount and addFlag when a fire is put out:
 * the first time, a smaller fire is loaded at that slot, and the second time a Fire2 prefab is
 * loaded, whose callback counts the slot and makes its person happy. After three slots, endFlag
 * chains the closing clips through HandleAudioCallBack.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;
using LitJson;

public class FireController : MonoBehaviour
{
    /// <summary>
    /// Holds the slot numbers not yet used. InitFire fills it with 1 to 5, and addFire removes each
    /// pick so no slot is chosen twice.
    /// </summary>
    public List<int> randomIndex = new List<int>();//灭火场景
    /// <summary>
    /// Filled by prefab-load callbacks in load-completion order, not slot order. Update reads
    /// indices 0 to 2, so all three loads must have finished before the water clip ends or
    /// fireCount reaches 3.
    /// </summary>
    public List<GameObject> peopleList = new List<GameObject>();
    public GameObject water;
    public GameObject honorGO;
    public GameObject caidaiGO;
    public GameObject enableTouch;
    public GameObject circle;
    public GameObject finger;
    public GameObject firelightGO1;
    public GameObject firelightGO2;
    /// <summary>
    /// Counts slots whose Fire2 prefab has loaded; reaching 3 starts the end sequence.
    /// </summary>
    int fireCount = 0;
    /// <summary>
    /// Static so OutFireController can raise it; it counts put-outs at the current slot and is
    /// reset in Start and in addFire3's load callback.
    /// </summary>
    public static int outFireCount;
    /// <summary>
    /// Gate that lets each outFireCount value trigger one spawn; Update clears it and
    /// OutFireController sets it again on the next put-out.
    /// </summary>
    public static bool addFlag;

    private AudioSource audio;
    public int audioFlag = 1;//1.指引语音 2.灭火语音

    void Start()
    {
        NativeManager.StatisticFunc("SceneStep3", "FireScene");
        JsonData tas = new JsonData();
        tas["sec_id"] = AppConst.sec_id.ToString();
        tas["item_id"] = AppConst.item_id.ToString();
        tas["trial"] = AppConst.trial;
        NativeManager.TAStatisticFunc("bplay_item_s3", tas);
        // Static fields keep their values across scene loads, so they are reset here for a fresh
        // run.
        outFireCount = 0;
        addFlag = true;
        endFlag = 0;
        audioFlag = 1;
        _velvaviaGO = GameObject.Find("FireMan").gameObject;
        audio = GetComponent<AudioSource>();
        InitFire();
    }
    private GameObject _velvaviaGO;
    private void InitFire()
    {
        for (int i = 1; i < 6; i++)//场的个数
        {
            randomIndex.Add(i);
        }
        addFire();
    }
    void Update()
    {
        //1.指引语音
        if (audioFlag == 1)
        {
            // Waits for the AudioSource to stop; setting audioFlag to 0 makes this branch run only
            // once.
            if (!audio.isPlaying)
            {
                audioFlag = 0;
                enableTouch.SetActive(false);
                circle.SetActive(true);
            }
        }
        //2.灭火语音
        else if (audioFlag == 2)
        {
            if (!audio.isPlaying)
            {
                audioFlag = 0;
                enableTouch.SetActive(false);
                finger.SetActive(true);
                finger.GetComponent<FingerMoveController>().moveReset();
                finger.GetComponent<FingerMoveController>()._moveFlag = true;
                // Three people were spawned by addFire, so indices 0 to 2 cover each of them.
                for (int i = 0; i < 3; i++)
                {
                    peopleList[i].GetComponent<FirePeopleController>().waitToplay(0);
                }
            }
        }

        // Example: the first put-out sets outFireCount 1 and addFlag true, so a smaller Fire is
        // loaded 40 units lower under the same slot; clearing addFlag stops a repeat on later
        // frames.
        if (outFireCount == 1 && addFlag)
        {
            addFlag = false;
            addFire2(water.GetComponent<OutFireController>().fireGO);
        }
        // Second put-out: addFlag stays false here until the Fire2 load callback resets both
        // statics.
        if (outFireCount == 2 && addFlag)
        {
            addFire3(water.GetComponent<OutFireController>().fireGO);
            addFlag = false;
        }

        // fireCount is zeroed right away so this end block runs once.
        if (fireCount == 3)
        {
            Debug.Log("灭火完毕");
            fireCount = 0;
            // endFlag 1 makes HandleAudioCallBack start the finale when fire_house_done finishes.
            endFlag = 1;//playerEnd
            setWaterActive(false);
            audioPlay("Audio/fire_house_done");
            for (int i = 0; i < 3; i++)
            {
                peopleList[i].GetComponent<FirePeopleController>().act2Func();
            }
            _velvaviaGO.GetComponent<FireManController>().endFunc();
            GameObject.Find("SafeGO").GetComponent<AudioSource>().Play();
        }

    }
    /// <summary>
    /// Example: with randomIndex [1,2,3,4,5] and r = 2, index is 3 and the list becomes [1,2,4,5];
    /// PeopleGO1 and a Fire load under FirePeopleGO3. The person is renamed "people" because
    /// addFire3 finds it by that name.
    /// </summary>
    public void addFire()
    {
        for (int i = 0; i < 3; i++)//行的个数
        {
            int r = Random.Range(0, randomIndex.Count);
            int index = randomIndex[r];
            randomIndex.Remove(index);
            InitPrefab(TownSceneNameManager.GetBundleName(), "PeopleGO"+(i+1), transform.Find("FirePeopleGO" + index), new Vector3(0, -193, 0), new Vector3(0.5f, 0.5f, 0.5f), "people", (go) =>
            {
                peopleList.Add(go);
            });
            InitPrefab(TownSceneNameManager.GetBundleName(), "Fire", transform.Find("FirePeopleGO" + index), new Vector3(0, 0, -1), new Vector3(50f, 50f, 50f));
        }
    }
    public void addFire2(Transform go)
    {
        InitPrefab(TownSceneNameManager.GetBundleName(), "Fire", go, new Vector3(0, -40, -1), new Vector3(35f, 35f, 35f));
    }
    public void addFire3(Transform go)
    {
        InitPrefab(TownSceneNameManager.GetBundleName(), "Fire2", go, new Vector3(0, -80, -1), new Vector3(35f, 35f, 35f), null,
        (obj) =>
        {
            // Runs only after Fire2 has been instantiated, so slot completion is counted at load
            // time; resetting outFireCount and addFlag readies the counter for the next slot.
            fireCount += 1;
            outFireCount = 0;
            addFlag = true;
            Debug.Log(go.name);
            Debug.Log(fireCount);
            // go is the slot the extinguished fire was parented to; only the five slot names reach
            // act3Func.
            if (go.name == "FirePeopleGO1")
            {
                go.Find("people").GetComponent<FirePeopleController>().act3Func();
            }
            else if (go.name == "FirePeopleGO2")
            {
                go.Find("people").GetComponent<FirePeopleController>().act3Func();
            }
            else if (go.name == "FirePeopleGO3")
            {
                go.Find("people").GetComponent<FirePeopleController>().act3Func();
            }
            else if (go.name == "FirePeopleGO4")
            {
                go.Find("people").GetComponent<FirePeopleController>().act3Func();
            }
            else if (go.name == "FirePeopleGO5")
            {
                go.Find("people").GetComponent<FirePeopleController>().act3Func();
            }
        });
    }
    public void setWaterActive(bool tof)
    {
        water.SetActive(tof);
    }
    /// <summary>
    /// Reports the back click, then opens TownMenu and hides the loading image once it opens.
    /// </summary>
    public void homeBtn()
    {
        NativeManager.StatisticFunc("BackClick", "progress3");
        UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownMenu", delegate ()
        {
            UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false);
        });
    }
    public void audioPlay(string clipname)
    {
        // Keeps only the clip name: "Audio/fire_house_done" becomes "fire_house_done"; with no
        // slash LastIndexOf gives -1 and the whole string is kept.
        string tempclipname = clipname.Substring(clipname.LastIndexOf("/") + 1);
        UnitySingleton<SoundManager>.Instance.PlaySound(TownSceneNameManager.GetBundleName(), tempclipname, audio, HandleAudioCallBack);
    }

    /// <summary>
    /// 0 before the end, 1 after the last slot, 2 while fire_all_done plays, 3 once the honor
    /// object accepts touches.
    /// </summary>
    int endFlag = 0;
    private void HandleAudioCallBack()
    {
        // Unity's overloaded equality makes a destroyed component compare equal to null, so a
        // callback arriving after the scene unloads does nothing.
        if (this == null)
        {
            return;
        }

        // Stage 1 shows the honor and ribbon objects and plays fire_all_done, whose end re-enters
        // here at stage 2 to enable the honor touch.
        if (endFlag == 1)
        {
            firelightGO1.SetActive(false);
            firelightGO2.SetActive(false);
            honorGO.SetActive(true);
            caidaiGO.SetActive(true);
            NativeManager.StatisticFunc("SceneEnd", "FireScene");
            endFlag = 2;
            
            string str = "Audio/fire_all_done";
            audioPlay(str);
        }
        else if (endFlag == 2)
        {
            endFlag = 3;
            honorGO.GetComponent<HonorManager>()._touchFlag = true;
        }

    }

    /// <summary>
    /// Loads asynchronously and returns without instantiating if the result is empty, its first
    /// asset is not a GameObject, or this controller was destroyed. The callback gets the object
    /// only after parent, position, scale and name are set.
    /// </summary>
    private void InitPrefab(string abName, string assetName, Transform parentTran, Vector3 goLocalPos, Vector3 goLocalScale, string goName = null, System.Action<GameObject> callback = null)
    {
        UnitySingleton<ResourceManager>.Instance.LoadPrefab(abName, assetName, (objs) =>
        {
            if (objs.Length == 0)
            {
                return;
            }
            //** Prefab 必须
            GameObject preObj = objs[0] as GameObject;
            if (preObj == null)
            {
                return;
            }
            if (this == null)
            {
                return;
            }

            GameObject go = GameObject.Instantiate<GameObject>(preObj);
            go.transform.SetParent(parentTran);
            go.transform.localPosition = goLocalPos;
            go.transform.localScale = goLocalScale;
            if (goName != null)
            {
                go.name = goName;
            }

            //填写完后，回调go
            if (callback != null)
            {
                callback(go);
            }
        });
    }


}
