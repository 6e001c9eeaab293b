/*
 * Runs one visit to a control-room scene. Start picks task 1 to 3, differing from the previous
 * visit's, shows that task's panel and plays the welcome audio. A chain of audio-completion
 * callbacks, keyed on audioStep, then lights the TV, enables the open button, plays the briefing,
 * confirmation and closing lines, and finally loads TownSpaceCloth. The static taskID and
 * taskCount keep their values across scene loads; taskCount selects which analytics step is
 * reported and how homeFunc labels a back click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using LitJson;

public class SpaceControlManager : MonoBehaviour {
    #region Variable

    public static int taskID = 0;
    public static int taskCount = 0;

    /// <summary>
    /// Audio sequence position: 1 welcome, 2 click tip, 3 waiting for the button, 4 briefing, 5
    /// confirmation, 6 closing line.
    /// </summary>
    private int audioStep = 1;
    private bool audioFlag = true;
    /// <summary>
    /// Set once the click tip finishes and cleared on the first press, so openTaskBtn acts only
    /// once.
    /// </summary>
    private bool btnFLag = false;
    private bool sceneStepFlag;

    public GameObject peopleBG;
    public GameObject tvBG;
    public GameObject tvPeople;
    public GameObject circleGO;
    public GameObject velvaviaGO;
    public GameObject lightAnimation;
    public GameObject openTVAnimate;

    private AudioSource _audio;

    private string sourcePath = "outerspacescene/outerspacesource";

    public List<GameObject> taskList = new List<GameObject>();

    #endregion

    #region Unity Function

    void Start() {
        // When taskCount is 0, SceneStep2 is reported after 3 seconds; otherwise SceneStep3 is
        // reported at once.
        if (taskCount == 0) {
            StartCoroutine(waitForCallUM());
        }
        else {
            NativeManager.StatisticFunc("SceneStep3", "OuterSpaceScene");
            JsonData data = new JsonData();
            data["sec_id"] = AppConst.sec_id.ToString();
            data["item_id"] = AppConst.item_id.ToString();
            data["trial"] = AppConst.trial;
            NativeManager.TAStatisticFunc("bplay_item_s3", data);
        }

        UnitySingleton<SoundManager>.Instance.PlaySceneSound("restownaudio", "i_cake_bkg", 1.0f, true);

        _audio = GetComponent<AudioSource>();

        // Integer Range excludes the maximum, giving 1, 2 or 3; the draw is repeated until it
        // differs from the last task. On the first visit taskID is 0, so any value is accepted.
        // Example: previous 2, draws 2 then 3, result 3.
        int tmp = UnityEngine.Random.Range(1, 4);
        while (taskID == tmp) {
            tmp = UnityEngine.Random.Range(1, 4);
        }
        taskID = tmp;

        addTask();
        
        Invoke("taskBegin", 0.3f);

        PlayAudio("space_center_welcome");
        StartCoroutine(velvaviaAnimation("02"));
    }

    void addTask() {
        // taskList needs at least three entries, indexed by taskID - 1.
        GameObject taskGO = taskList[taskID - 1];
        taskGO.SetActive(true);
        tvBG = taskGO.transform.Find("TVBG").gameObject;
        peopleBG = taskGO.transform.Find("PeopleBG").gameObject;
        taskGO = null;
    }

    public void openTaskBtn() {
        if (btnFLag) {
            btnFLag = false;
            Destroy(circleGO);
            lightAnimation.SetActive(false);
            openTVAnimate.SetActive(true);
            // The 0.3 s delay gives openTVAnimate time to play before showTask destroys it.
            Invoke("showTask", 0.3f);
        }
    }

    public void showTask() {
        Destroy(tvBG);
        Destroy(openTVAnimate);
        peopleBG.SetActive(true);
        tvPeople = peopleBG.transform.Find("PeopleGO").gameObject;
        PlayAudio("space_center_task" + taskID);
        // Moves from 3 to 4 so the briefing's completion callback reaches the step-4 branch.
        audioStep++;
    }

    public void taskBegin() {
        openTVAnimate.SetActive(false);
    }

    private void PlayAudio(string audioName) {
        UnitySingleton<SoundManager>.Instance.PlaySound(TownSceneNameManager.GetBundleName(), audioName, _audio, HandleAudioCallBack);
    }

    private void HandleAudioCallBack() {
        // The sound callback can arrive after this object is destroyed by a scene change.
        if (this == null) { return; }

        // Trace: welcome ends at 1 → 2, click tip ends at 2 → 3, the button calls showTask (3 →
        // 4), briefing ends at 4 → 5, confirmation ends at 5 → 6, and the closing line ends at 6,
        // which loads the next scene. Step 3 has no branch.
        if (audioStep == 1) {
            audioStep++;
            lightAnimation.SetActive(true);
            tvBG.GetComponent<SpaceControlTVController>().startani();
            PlayAudio("space_center_clicktip"+taskID);
        }
        else if (audioStep == 2) {
            audioStep++;
            btnFLag = true;
            circleGO.SetActive(true);
            StartCoroutine(velvaviaAnimation("01"));
        }
        else if (audioStep == 4) {
            audioStep++;
            PlayAudio("space_center_confirm");
            StartCoroutine(peopleAnimation("01"));
            StartCoroutine(velvaviaAnimation("02"));
        }
        else if (audioStep == 5) {
            audioStep++;
            PlayAudio("space_center_end");
        }
        else if (audioStep == 6) {
            audioFlag = false;
            UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownSpaceCloth", delegate {
                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
            });
        }
    }

    IEnumerator velvaviaAnimation(string aniName) {
        // Clears all tracks and loops the named animation on track 0; the work happens on the
        // coroutine's first step.
        var trackEntry = velvaviaGO.GetComponent<SkeletonGraphic>().AnimationState;
        trackEntry.ClearTracks();
        trackEntry.SetAnimation(0, aniName, true);
        yield return null;
    }

    IEnumerator peopleAnimation(string aniName) {
        var trackEntry = tvPeople.GetComponent<SkeletonGraphic>().AnimationState;
        trackEntry.ClearTracks();
        trackEntry.SetAnimation(0, aniName, true);
        yield return null;
    }

    public void homeFunc() {
        // progress1 is the first round before the 3-second report, progress2 is the first round
        // after it, and progress3 is any later round.
        if (taskCount == 0 && !sceneStepFlag) {
            NativeManager.StatisticFunc("BackClick", "progress1");
        }
        else if (taskCount == 0 && sceneStepFlag) {
            NativeManager.StatisticFunc("BackClick", "progress2");
        }
        else {
            NativeManager.StatisticFunc("BackClick", "progress3");
        }
        UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownMenu", delegate {
            UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
        });
    }

    IEnumerator waitForCallUM() {
        yield return new WaitForSeconds(3);
        sceneStepFlag = true;
        NativeManager.StatisticFunc("SceneStep2", "OuterSpaceScene");
        JsonData data = new JsonData();
        data["sec_id"] = AppConst.sec_id.ToString();
        data["item_id"] = AppConst.item_id.ToString();
        data["trial"] = AppConst.trial;
        NativeManager.TAStatisticFunc("bplay_item_s1", data);
    }

    #endregion
}
