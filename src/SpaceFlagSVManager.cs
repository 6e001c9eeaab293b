/*
 * Runs one scene of the space sequence: Start logs a statistics event chosen by
 * SpaceControlManager.taskCount, starts looping background music, places the shared rocket and
 * character, plays the opening clip and starts one endless coroutine. Each clip's completion
 * callback advances audioStep to swap hints and trigger character actions. nextSceneFunc plays the
 * closing clip and sets isLeave 2.5 s later, which the coroutine watches. It then pulls the
 * character into the rocket, flies the rocket up, destroys both and increments taskCount. A first
 * completion reopens TownSpaceControl; later ones show the honor view. BtnClick handles leaving
 * and two-page scrolling of contentGO.
 */
using DG.Tweening;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SpaceFlagSVManager : MonoBehaviour {
    string sourcePath = "outerspacescene/outerspacesource";
    int page;
    int pageCount;
    public GameObject contentGO;
    public GameObject rocketGO;
    public GameObject touchImg;
    public GameObject flagShadow;
    public GameObject finger;
    public GameObject velvaviaPos;
    public GameObject rocketPos;
    public GameObject honorGO;
    public GameObject caidaiGO;//彩带
    /// <summary>
    /// Vertical distance between page positions; page p rests at contentBenginY + (p - 1) * 731.
    /// </summary>
    float contentOffsetY = 731;
    float contentBenginY;
    /// <summary>
    /// Only the flag for the most recent scroll direction is true, so a newer opposite press ends
    /// the older scroll loop.
    /// </summary>
    private bool upFlag = false;
    private bool downFlag = false;

    private AudioSource _audio;
    /// <summary>
    /// Set by loadNextLevel; while true, animationFunc plays the departure each frame.
    /// </summary>
    bool isLeave;
    GameObject VelvaviaGO;
    GameObject rocketAllGO, rocketFireGO, rocketAll;
    /// <summary>
    /// Counts clip-completion callbacks; HandleAudioCallBack bumps it so the opening and closing
    /// clips land on different branches.
    /// </summary>
    int audioStep;

    void Start() {

        // taskCount 0 means this scene has not been completed before in this session, which picks
        // the s2 event name over s4.
        if (SpaceControlManager.taskCount == 0) {
            JsonData jsonData = new JsonData();
            jsonData["sec_id"] = AppConst.sec_id.ToString();
            jsonData["item_id"] = AppConst.item_id.ToString();
            jsonData["trial"] = AppConst.trial;
            NativeManager.TAStatisticFunc("bplay_item_s2", jsonData);
        }
        else {
            JsonData jsonData = new JsonData();
            jsonData["sec_id"] = AppConst.sec_id.ToString();
            jsonData["item_id"] = AppConst.item_id.ToString();
            jsonData["trial"] = AppConst.trial;
            NativeManager.TAStatisticFunc("bplay_item_s4", jsonData);
        }

        _audio = GameObject.Find("BGGO").GetComponent<AudioSource>();
        UnitySingleton<SoundManager>.Instance.PlaySceneSound("restownaudio", "i_cake_bkg", 1f, true);
        page = 1;
        // Ceil of the constant 2 gives 2, so paging is limited to pages 1 and 2.
        pageCount = (int)Mathf.Ceil(2);

        rocketAllGO = GameObject.Find("RocketCanvas");
        // The rocket canvas is found by name, so it must already exist when this scene starts; its
        // flame child stays hidden until take-off.
        rocketAllGO.GetComponent<SpaceRocketManager>().resetPostion(new Vector3(745, 0, 90), rocketGO.transform.localScale);
        rocketAll = rocketAllGO.transform.Find("RocketAllGO").gameObject;
        rocketFireGO = rocketAllGO.transform.Find("RocketAllGO").Find("RocketFireGO").gameObject;
        rocketFireGO.SetActive(false);

        VelvaviaGO = GameObject.Find("VelvaviaGO");
        // The character keeps its z and starts at scale 100, which the departure shrinks in steps
        // of 10.
        VelvaviaGO.GetComponent<SpaceVelvaviaManager>().resetPostion(new Vector3(-331, -402, VelvaviaGO.transform.localPosition.z), new Vector3(100, 100, 100));

        PlayAudio("space_flag_begin");
        StartCoroutine(animationFunc());

    }

    /// <summary>
    /// Polls isLeave every frame for the whole lifetime of the component and does nothing until it
    /// is set.
    /// </summary>
    IEnumerator animationFunc() {

        while (true) {

            if (isLeave) {

                // Phase one: the character is still more than 0.5 left of the rocket, so it eases
                // toward it and shrinks.
                if (VelvaviaGO.transform.position.x < rocketGO.transform.position.x - 0.5f) {
                    Debug.Log($"贝乐虎动1------------{VelvaviaGO.transform.position.x}");
                    Debug.Log($"贝乐虎动2------------{rocketGO.transform.position.x}");
                    // Each axis moves 7 * deltaTime of the remaining gap per frame, about 0.117 of
                    // it at 60 fps, so the approach slows as it closes.
                    VelvaviaGO.transform.position = new Vector3(Mathf.Lerp(VelvaviaGO.transform.position.x, rocketGO.transform.position.x, Time.deltaTime * 7), Mathf.Lerp(VelvaviaGO.transform.position.y, rocketGO.transform.position.y, Time.deltaTime * 7), Mathf.Lerp(VelvaviaGO.transform.position.z, rocketGO.transform.position.z, Time.deltaTime * 7));
                    // From scale 100 this takes nine frames to reach 10 (100, 90, ..., 10); at 10
                    // the else branch zeroes it.
                    if (VelvaviaGO.transform.localScale.x > 10) {
                        VelvaviaGO.transform.localScale -= new Vector3(10, 10, 10);
                    }
                    else {
                        VelvaviaGO.transform.localScale = Vector3.zero;
                    }
                }
                else {

                    Debug.Log($"飞船飞走1------------{rocketAll.transform.position.y}");

                    rocketFireGO.SetActive(true);
                    //rocket:火箭
                    if (rocketAll.transform.position.y < 14) {
                        Debug.Log($"飞船飞走2------------{rocketAll.transform.position.y}");
                        rocketAll.transform.Translate(Vector3.up * Time.deltaTime * 15);
                    }
                    else {

                        // Cleared first so the next frames skip the departure once the objects
                        // below are destroyed.
                        isLeave = false;

                        VelvaviaGO.GetComponent<SpaceVelvaviaManager>().DestroySelf();
                        Destroy(rocketAllGO);
                        SpaceControlManager.taskCount++;

                        // After the increment, 1 means the first pass, which goes on to the
                        // control scene; any later pass ends here with the honor view.
                        if (SpaceControlManager.taskCount == 1) {
                            UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownSpaceControl", () => UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true));
                        }
                        else {
                            honorGO.SetActive(true);
                            caidaiGO.SetActive(true);
                            PlayAudio("space_alldone");

                            NativeManager.StatisticFunc("SceneEnd", "OuterSpaceScene");

                            // The 2 s delay leaves the honor view untouchable until honorClick
                            // enables its touch flag.
                            Invoke("honorClick", 2);
                        }

                    }
                }

            }

            yield return null;
        }
    }

    /// <summary>
    /// Accepts "home", "up" or "down"; any other string is ignored.
    /// </summary>
    public void BtnClick(string idx) {

        if (idx == "home") {
            Debug.Log("回到主界面");

            if (SpaceControlManager.taskCount == 0) {
                NativeManager.StatisticFunc("BackClick", "progress2");
            }
            else {
                NativeManager.StatisticFunc("BackClick", "progress3");
            }

            UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownMenu", () => UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false));

        }
        else if (idx == "up") {

            // Page stays within 1..pageCount; a press at either end does nothing.
            if (page > 1) {
                page--;
                upFlag = true;
                downFlag = false;
                StartCoroutine(moveToUpFunc());
            }

        }
        else if (idx == "down") {

            if (page < pageCount) {
                page++;
                upFlag = false;
                downFlag = true;
                StartCoroutine(moveToDownFunc());
            }

        }
    }

    IEnumerator moveToUpFunc() {

        // Moves the content down 20 units per second along its local axis until it is within 0.5
        // of the page's rest y, or until a "down" press clears upFlag.
        while ((contentGO.transform.localPosition.y > (contentBenginY + ((page - 1) * contentOffsetY) + 0.5f)) && upFlag) {
            contentGO.transform.Translate(Vector3.down * Time.deltaTime * 20);
            yield return null;
        }
        // The snap runs only if the loop ended by arriving, so an interrupted scroll leaves the
        // content where the newer coroutine takes over.
        if (contentGO.transform.localPosition.y <= (contentBenginY + ((page - 1) * contentOffsetY) + 0.5f)) {
            contentGO.transform.localPosition = new Vector3(contentGO.transform.localPosition.x, contentBenginY + ((page - 1) * contentOffsetY), contentGO.transform.localPosition.z);
        }
        yield return null;
    }

    IEnumerator moveToDownFunc() {

        // Mirror of moveToUpFunc: moves up until within 0.5 below the rest y or until upFlag
        // replaces downFlag.
        while ((contentGO.transform.localPosition.y < (contentBenginY + ((page - 1) * contentOffsetY) - 0.5f)) && downFlag) {
            contentGO.transform.Translate(Vector3.up * Time.deltaTime * 20);
            yield return null;
        }
        if (contentGO.transform.localPosition.y >= (contentBenginY + ((page - 1) * contentOffsetY) - 0.5f)) {
            contentGO.transform.localPosition = new Vector3(contentGO.transform.localPosition.x, contentBenginY + ((page - 1) * contentOffsetY), contentGO.transform.localPosition.z);
        }
        yield return null;
    }
    /// <summary>
    /// The callback fires on the component that plays the clip through the BGGO audio source.
    /// </summary>
    private void PlayAudio(string audioName) {
        UnitySingleton<SoundManager>.Instance.PlaySound(TownSceneNameManager.GetBundleName(), audioName, _audio, HandleAudioCallBack);
    }

    private void HandleAudioCallBack() {

        // The callback can arrive after the component or the character has been destroyed, so both
        // are checked before use.
        if (this == null) {
            return;
        }

        if (this.VelvaviaGO == null) {
            return;
        }

        // The first callback moves 0 to 1, then 2 on its branch: the hint image gives way to the
        // finger. The next callback moves 2 to 3, then 4. Later callbacks only run actFunc(1).
        audioStep++;
        VelvaviaGO.GetComponent<SpaceClothManager>().actFunc(1);

        if (audioStep == 1) {
            audioStep++;
            touchImg.SetActive(false);
            finger.SetActive(true);
            VelvaviaGO.GetComponent<SpaceClothManager>().actFunc(2);
        }
        else if (audioStep == 3) {
            audioStep++;
            VelvaviaGO.GetComponent<SpaceClothManager>().actFunc(2);
        }

    }

    /// <summary>
    /// The shadow is destroyed first, and isLeave is set 2.5 s later so the closing clip has begun
    /// before departure.
    /// </summary>
    public void nextSceneFunc() {
        Destroy(flagShadow);
        PlayAudio("space_flag_end");
        Invoke("loadNextLevel", 2.5f);

    }

    public void loadNextLevel() {
        isLeave = true;
    }

    public void honorClick() {
        honorGO.GetComponent<HonorManager>()._touchFlag = true;
    }

    /// <summary>
    /// Unlike the "home" button path, this destroys the character and rocket before loading the
    /// menu.
    /// </summary>
    public void homeFunc() {
        VelvaviaGO.GetComponent<SpaceVelvaviaManager>().DestroySelf();
        Destroy(rocketAllGO);
        UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownMenu", () => UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false));
    }
}
