/*
 * Runs the whack game. A per-frame coroutine schedules a spawn 1 or 2 seconds ahead whenever fewer
 * than two figures are counted. It opens the next scene 2 s after mouseCount reaches 6.
 * RandomMouse picks an empty hole among the six in mouseList and instantiates either a person or a
 * pirate, starting it in the Up state. A person has a 1-in-3 chance and can appear only when none
 * is present. SpacePirateController lowers showMouseCount and clears peopleIsExist when a figure
 * despawns. SpacePirateCatchController raises mouseCount on a pirate hit.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using DG.Tweening;
using Spine.Unity;
using System.Collections.Generic;

public class SpacePirateManager : MonoBehaviour {
    public List<GameObject> mouseList = new List<GameObject>();
    bool hasMouse;
    public GameObject mouseGO;
    public GameObject peopleGO;
    string sourcePath = "outerspacescene/outerspacesource";
    public int mouseCount;//打了6个才结束
    /// <summary>
    /// Counts figures shown or scheduled. It rises when a spawn is scheduled, not when it appears,
    /// so pending spawns count toward the limit of two.
    /// </summary>
    public int showMouseCount;

    public GameObject touchImg;
    public GameObject circleGO;
    //===========
    public bool peopleIsExist;
    /// AudioSource
    private AudioSource _audio;

    GameObject VelvaviaGO;
    GameObject rocketAllGO;
    // Use this for initialization
    void Start() {
        _audio = GetComponent<AudioSource>();
        PlayAudio("space_pirate_begin");
        StartCoroutine(animationFunc());
        rocketAllGO = GameObject.Find("RocketCanvas");
        VelvaviaGO = GameObject.Find("VelvaviaGO");
    }
    /// <summary>
    /// Starts at 1 so the end of the first clip takes the branch in HandleAudioCallback.
    /// </summary>
    int audioStep = 1;
    /// <summary>
    /// 随机生成地鼠动画协程
    /// </summary>
    IEnumerator animationFunc() {
        while (true)
        {
            if (mouseCount == 6)
            {
                // Moving past 6 makes this check fire once.
                mouseCount++;
                Invoke("nextScene", 2f);
            }
            if (showMouseCount < 2)
            {
                showMouseCount++;
                // Random.Range(1, 3) gives 1 or 2, used as the delay in seconds.
                int randomWait = Random.Range(1, 3);
                Invoke("RandomMouse", randomWait);
            }


            yield return null;
        }

    }

    public void RandomMouse() {
        // A spawn that fires after the sixth hit creates nothing.
        if(mouseCount < 6)
        {
            int idx = Random.Range(0, 6);
            // Retries random holes until it finds one with neither figure as a child. This relies
            // on at least one of the six holes being empty.
            while (mouseList[idx].transform.Find("MouseGO") != null || mouseList[idx].transform.Find("PeopleGO") != null)
            {
                idx = Random.Range(0, 6);
            }


            // Random.Range(1, 4) gives 1 to 3, so a person appears with a 1-in-3 chance when none
            // is present.
            if (Random.Range(1, 4) == 1 && peopleIsExist == false)
            {
                peopleIsExist = true;
                Vector3 pos = mouseList[idx].transform.TransformPoint(Vector3.zero);
                GameObject localMouse = Instantiate(peopleGO, pos, peopleGO.transform.rotation, mouseList[idx].transform);
                // The exact names matter: the hole checks above, the hit checks and the person
                // test in SpacePirateController all look figures up by these names.
                localMouse.name = "PeopleGO";
                localMouse.SetActive(true);
                localMouse.GetComponent<SpacePirateController>().mstate = MouseStates.Up;
                localMouse.GetComponent<SpacePirateController>().actFunc();
            }
            else
            {
                Vector3 pos = mouseList[idx].transform.TransformPoint(Vector3.zero);
                GameObject localMouse = Instantiate(mouseGO, pos, mouseGO.transform.rotation, mouseList[idx].transform);
                localMouse.name = "MouseGO";
                localMouse.SetActive(true);
                localMouse.GetComponent<SpacePirateController>().mstate = MouseStates.Up;
                localMouse.GetComponent<SpacePirateController>().actFunc();
            }

            
        }
        
    }
    #region 音频处理
    void PlayAudio(string audioName) {
        UnitySingleton<SoundManager>.Instance.PlaySound(TownSceneNameManager.GetBundleName(), audioName, _audio, new SoundManager.AudioCallBack(HandleAudioCallBack));
    }
    void HandleAudioCallBack() {
        if (this == null)
            return;
        // Raising the step makes the hint swap run only once.
        if (audioStep == 1) {
            audioStep++;
            touchImg.SetActive(false);
            circleGO.SetActive(true);
        }
    }

    #endregion
    /// <summary>
    /// Called by name through Invoke once six pirates are hit.
    /// </summary>
    void nextScene() {
        UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownSpaceFlag", () => {
            UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
        });
    }
    #region 主界面
    public void homeFunc() {

        VelvaviaGO.GetComponent<SpaceVelvaviaManager>().DestroySelf();
        Destroy(rocketAllGO);
        // The statistic label depends on whether SpaceControlManager.taskCount is still 0.
        if (SpaceControlManager.taskCount == 0) {
            NativeManager.StatisticFunc("BackClick", "progress2");
        } else {
            NativeManager.StatisticFunc("BackClick", "progress3");
        }
        UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownMenu", () => {
            UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
        });
    }
    #endregion
}
