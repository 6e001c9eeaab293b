/*
 * Sets up a mineral-digging scene. Start plays the background and intro audio, places the
 * character, and fills a list of eight spot ids. It then randomly marks five of the spots named
 * "KSGO1" to "KSGO8" as minerals and the other three as garbage, loading a sprite onto each one. A
 * coroutine polls the public ksCount every frame and opens the next scene once it reaches 5;
 * ksCount is never raised in this class. homeFunc removes the carried-over character and rocket
 * canvas, logs a statistic and returns to the menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class SpaceMineralManager : MonoBehaviour {
    /// <summary>
    /// Spot ids not yet assigned. addMineral takes five and addGarbage the remaining three, so
    /// after Start the list is empty and neither method can run again without refilling it.
    /// </summary>
    private List<int> mineralList = new List<int>();
    public int ksCount;
    string sourcePath = "outerspacescene/outerspacesource";
    public GameObject touchImg;
    public GameObject circleGO;
    /// AudioSource
    private AudioSource _audio;
    GameObject VelvaviaGO;
    GameObject rocketAllGO;
    // Use this for initialization
    void Start() {
        _audio = GetComponent<AudioSource>();
        UnitySingleton<SoundManager>.Instance.PlaySceneSound("restownaudio", "i_cake_bkg", 1.0f, true);
        rocketAllGO = GameObject.Find("RocketCanvas");
        VelvaviaGO = GameObject.Find("VelvaviaGO");
        VelvaviaGO.GetComponent<SpaceVelvaviaManager>().resetPostion(new Vector3(-820f, -550f, 0), new Vector3(100f, 100f, 100f));
        PlayAudio("space_mineral_begin");
        for (int i = 0; i < 8; i++) {
            mineralList.Add(i + 1);
        }
        addMineral();
        addGarbage();
        StartCoroutine(animationFunc());
    }
    IEnumerator animationFunc() {
        while (true) {
            // Resetting to 0 before opening the scene makes this branch fire once rather than on
            // every later frame.
            if (ksCount == 5) {
                ksCount = 0;
                UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownSpaceFlag", () => {
                    UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
                });
            }
            yield return null;
        }
    }
    public void addMineral() {
        for (int i = 0; i < 5; i++) {
            // The int Random.Range excludes its upper bound, so idx is always a valid index.
            // Removing by value works because each id is in the list only once.
            int idx = Random.Range(0, mineralList.Count);
            int idxID = mineralList[idx];
            mineralList.Remove(idxID);
            GameObject targetGO = GameObject.Find("KSGO" + idxID);
            // isKS is set to 1 here and to 2 in addGarbage, which tells the dig controller which
            // kind of spot it holds.
            targetGO.GetComponent<SpaceMineralDigController>().isKS = 1;
            GameObject childGO = targetGO.transform.Find("KSGO").gameObject;

            // The sprite suffix comes from the loop index, not the spot id. Each of
            // "spacemineral_01" to "spacemineral_05" is used exactly once, each on a random spot.
            InitSprite(TownSceneNameManager.GetBundleName(), "spacemineral_0" + (i + 1), childGO);
        }
    }
    public void addGarbage() {
        for (int i = 0; i < 3; i++) {
            int idx = Random.Range(0, mineralList.Count);
            int idxID = mineralList[idx];
            mineralList.Remove(idxID);
            GameObject targetGO = GameObject.Find("KSGO" + idxID);
            targetGO.GetComponent<SpaceMineralDigController>().isKS = 2;
            GameObject childGO = targetGO.transform.Find("KSGO").gameObject;
            // Random.Range(1, 5) gives 1 to 4, so garbage sprites are "laji_1" to "laji_4", and
            // repeats are possible.
            int picId = Random.Range(1, 5);
            InitSprite(TownSceneNameManager.GetBundleName(), "laji_" + picId, childGO);
        }
    }

    void PlayAudio(string audioName) {
        UnitySingleton<SoundManager>.Instance.PlaySound(TownSceneNameManager.GetBundleName(), audioName, _audio, new SoundManager.AudioCallBack(HandleAudioCallBack));
        // audioStep rises after each clip starts. The intro call from Start leaves it at 1, so
        // that clip's end callback takes the branch below.
        audioStep++;
        VelvaviaGO.GetComponent<SpaceClothManager>().actFunc(1);
    }
    int audioStep = 0;
    void HandleAudioCallBack() {
        // Unity's overloaded null check catches a callback that arrives after this component has
        // been destroyed.
        if (this == null)
            return;
        if (audioStep == 1) {
            // Raising the step to 2 makes the hint swap happen only once.
            audioStep++;
            touchImg.SetActive(false);
            circleGO.SetActive(true);
            VelvaviaGO.GetComponent<SpaceClothManager>().actFunc(2);
        }
    }
    private void InitSprite(string abName, string assetName, GameObject go) {
        /// Load Sprite
        UnitySingleton<ResourceManager>.Instance.LoadSprite(abName, new string[] { assetName }, (objs) => {
            /// 如果资源数量为 0 或 null ，则跳过
            if (objs.Length == 0) { return; }
            Sprite sprite = objs[0] as Sprite;
            /// 如果缓存下来的 icon 资源为 null ，则跳过，防止内存崩溃
            if (sprite == null) { return; }
            /// 当前脚本是否被销毁
            if (this == null) { return; }
            go.GetComponent<UnityEngine.UI.Image>().sprite = sprite;
            go.GetComponent<UnityEngine.UI.Image>().SetNativeSize();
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
