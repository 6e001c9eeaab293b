/*
 * Runs a two-stage word review game: nine rats carrying words move along three rows, and the
 * player fires the cannon by clicking the rat whose word matches the word on the cannon. After
 * nine shots a boss rat appears and the player picks its word from a sliding frame of buttons,
 * three times. Start builds the rats and boss buttons, then waits for the intro animation before
 * Init loads the words and starts the rows. Each click sets the shared isClick lock, which is
 * released only when the follow-up Spine animation ends. completeNum, hSelectList, rateDic and the
 * boss counters carry progress until ShowEnd passes rateDic to the end panel, whose button closes
 * this panel or resets the state and replays.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SZ_Review1Panel : MonoBehaviour {

    public Button returnBtn;

    /// <summary>
    /// Intro animation; the completion of its "stand" clip triggers Init, both at start and on
    /// replay.
    /// </summary>
    public Spine.Unity.SkeletonGraphic startSG;

    public Spine.Unity.SkeletonGraphic tigerSG;

    /// <summary>
    /// The cannon's first child holds the Text showing the current target word, and the end of its
    /// "stand" clip is where each shot is judged.
    /// </summary>
    public Spine.Unity.SkeletonGraphic cannonSG;

    /// <summary>
    /// Template that is cloned nine times; the clones reuse its parent and x position, and the
    /// template itself is not added to ratList.
    /// </summary>
    public GameObject ratObj;

    public GameObject bossRatObj;

    /// <summary>
    /// The first child holds the boss word buttons and slides between x 1900, 0 and -1900.
    /// </summary>
    public GameObject frameObj;

    public Text score;

    /// <summary>
    /// Holds one sprite per row, indexed by i / 3, so it needs at least three entries.
    /// </summary>
    public List<Sprite> fruitsList;

    /// <summary>
    /// Entries 0 to 8 go to the rats in order and entry 9 is the boss word, so the list needs at
    /// least ten ids.
    /// </summary>
    private List<int> learnList = new List<int>();

    /// <summary>
    /// 老鼠预设集合
    /// </summary>
    private List<RatInfo> ratList = new List<RatInfo>();
    /// <summary>
    /// 三只老鼠坐标
    /// </summary>
    private float[] posArray = new float[] { 355, 0, -355 };

    /// <summary>
    /// 高亮池
    /// </summary>
    private List<int> hSelectList = new List<int>();
    /// <summary>
    /// 保存高亮index
    /// </summary>
    private int selectIndex;
    /// <summary>
    /// 完成数量
    /// </summary>
    private int completeNum = 0;

    /// <summary>
    /// boss 词汇列表
    /// </summary>
    private List<GameObject> bossWordsList = new List<GameObject>();
    /// <summary>
    /// boss高亮初始值
    /// </summary>
    private int bossSelectIndex;
    /// <summary>
    /// boss 完成数量
    /// </summary>
    private int bossCompleteNum;
    /// <summary>
    /// boss 成功数量
    /// </summary>
    private int rightNum;
    /// <summary>
    /// 所有词汇是否已答对一次
    /// </summary>
    private Dictionary<string, bool> rateDic = new Dictionary<string, bool>();

    /// <summary>
    /// 保存boss词汇
    /// </summary>
    private string bossTxt;

    /// <summary>
    /// Input lock shared by rat and boss clicks, cleared only inside the final animation callbacks.
    /// </summary>
    private bool isClick = false;

    // Use this for initialization
    void Start() {
        score.text = completeNum + "/10";
        UnitySingleton<SoundManager>.Instance.PlayBackSound("SZSounds", "bgm_review01");

        returnBtn.onClick.AddListener(OnClickReturn);

        // Builds nine rats, three per row, in order: indices 0-2 on the top row, 3-5 in the middle
        // and 6-8 on the bottom.
        for (int i = 0; i < 9; i++) {
            GameObject go = Instantiate(ratObj);
            go.transform.SetParent(ratObj.transform.parent);
            // i / 3 is integer division, so CeilToInt leaves it unchanged; for example, i = 4
            // gives row 1, so y = 0.
            go.transform.localPosition = new Vector3(ratObj.transform.localPosition.x, posArray[Mathf.CeilToInt(i / 3)], 0);
            go.transform.localScale = new Vector3(1, 1, 1);
            RatInfo info = go.GetComponent<RatInfo>();
            info.OnClickWords = OnClickWords;
            ratList.Add(info);
        }

        Transform obj = frameObj.transform.GetChild(0);
        for (int i = 0; i < obj.childCount; i++) {
            // Copies the loop variable so each lambda reports its own button slot instead of the
            // value left after the loop.
            int index = i;
            obj.GetChild(i).GetComponent<Button>().onClick.AddListener(() => {
                OnClickBossWords(index);
            });
            bossWordsList.Add(obj.GetChild(i).gameObject);
        }
        UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "review01_gamestart" });

        // Init runs only once the intro clip completes, so the words and movement start after the
        // intro.
        startSG.AnimationState.SetAnimation(1, "stand", false).Complete += trackEntry => {
            Init();
        };
    }

    // Update is called once per frame
    void Update() {
    }

    /// <summary>
    /// Restores the main background music, calls ShowLRImage, and destroys the panel, which also
    /// triggers OnDestroy.
    /// </summary>
    private void OnClickReturn() {
        UnitySingleton<SoundManager>.Instance.PlayBackSound("SZSounds", "bgm_main");

        UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
        Destroy(gameObject);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    void Init() {
        // Reloaded on every Init, so a replay can deal a new set of words.
        learnList = SZ_Util.GetSZReviewList();

        for (int i = 0; i < ratList.Count; i++) {

            // Uses the same row mapping as Start, so all three rats in a row share one fruit
            // sprite.
            Sprite spr = fruitsList[Mathf.CeilToInt(i / 3)];
            string txt = UnitySingleton<CSVManager>.Instance.GetWordsInfo(learnList[i]);
            // Passes the rat's index i, which OnClickWords compares with selectIndex.
            ratList[i].SetInfo(spr, txt, i);
        }

        UpdateWords();

        StartCoroutine(Wait());
    }

    /// <summary>
    /// 更新cannon词汇
    /// </summary>
    private void UpdateWords() {
        // The first target is the first rat of some row (0, 3 or 6), because those are the rats
        // RatMove makes visible first.
        if (completeNum == 0) {
            List<int> ints = new List<int>() { 0, 3, 6 };
            selectIndex = ints[Random.Range(0, 3)];
        } else
            selectIndex = Util.Random(0, 9, hSelectList);

        hSelectList.Add(selectIndex);

        string txt = UnitySingleton<CSVManager>.Instance.GetWordsInfo(learnList[selectIndex]);
        cannonSG.gameObject.transform.GetChild(0).GetComponent<Text>().text = txt;

        // Each target word is keyed by its text and stays false until it is hit.
        rateDic.Add(txt, false);
    }

    /// <summary>
    /// 老鼠开始移动
    /// </summary>
    /// <returns></returns>
    IEnumerator Wait() {
        // Starts the three rows half a second apart: rows 0, 3 and 6 at 0, 0.5 and 1 second.
        StartCoroutine(RatMove(0));
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(RatMove(3));
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(RatMove(6));
    }

    /// <summary>
    /// Shows and moves the three rats of one row six seconds apart; for example, RatMove(3) starts
    /// rats 3, 4 and 5 at 0, 6 and 12 seconds.
    /// </summary>
    IEnumerator RatMove(int index) {
        for (int i = 0; i < 3; i++) {
            ratList[index + i].gameObject.SetActive(true);
            ratList[index + i].Move();
            yield return new WaitForSeconds(6);
        }
    }


    private void OnClickWords(RatInfo info, int index) {
        // Ignores clicks while a shot or its result animation is still playing.
        if (isClick) return;

        isClick = true;
        UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "review01_fire" });
        // Counts every shot, hit or miss, so the score advances by one per click.
        completeNum++;
        score.text = completeNum + "/10";

        // Sends a statistic every second shot: completeNum 2, 4, 6 and 8 give tags s1 to s4. The
        // boss stage begins at 9, so s5 comes from ShowEnd.
        if (completeNum % 2 == 0) {
            string tagid = "bplay_item_s" + completeNum / 2;
            Dictionary<string, string> data = new Dictionary<string, string>
            {
                { "cate_id", "3" },
                { "sec_id", SZ_Util.SceneId.ToString() },
                { "item_id", "1" }
            };

            NativeManager.NativeStatisticFunc(tagid, data);
        }

        tigerSG.Initialize(true);
        tigerSG.AnimationState.SetAnimation(1, "drive", false).Complete += trackEntry => {
            tigerSG.AnimationState.SetAnimation(1, "stand", true);
        };

        cannonSG.Initialize(true);
        // The hit or miss is decided only after the cannon clip ends, so the result plays after
        // the firing animation.
        cannonSG.AnimationState.SetAnimation(1, "stand", false).Complete += trackEntry => {
            if (selectIndex == index) {
                //rate+
                if (rateDic.ContainsKey(info.wordsTxt.text))
                    rateDic[info.wordsTxt.text] = true;

                UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "review01_hit" }, SoundType.Operate);
                UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "right" + UnityEngine.Random.Range(1, 5) }, SoundType.Scene);
                // Shrinks the word and fruit over one second; their scale is reset before the rat
                // is hidden, so the rat looks normal when it is reused on replay.
                info.gameObject.transform.Find("Text").DOScale(new Vector3(0, 0, 0), 1);
                info.gameObject.transform.Find("Fruits_Image").DOScale(new Vector3(0, 0, 0), 1);
                Spine.Unity.SkeletonGraphic sg = info.gameObject.transform.Find("Skeleton_Rat").GetComponent<Spine.Unity.SkeletonGraphic>();
                sg.AnimationState.SetAnimation(1, "stand2", false).Complete += entry => {
                    info.gameObject.transform.Find("Text").localScale = new Vector3(1, 1, 1);
                    info.gameObject.transform.Find("Fruits_Image").localScale = new Vector3(1, 1, 1);
                    info.gameObject.SetActive(false);
                    sg.AnimationState.SetAnimation(1, "stand1", true);

                    // After the ninth shot, the game switches to the boss instead of picking a new
                    // target.
                    if (completeNum == 9) {
                        ShowBoss();
                    } else {
                        UpdateWords();
                    }
                    isClick = false;
                };
            } else {
                UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "review01_missed" }, SoundType.Operate);
                UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "wrong" }, SoundType.Scene);
                // On a miss, the target keeps false in rateDic, but the game still moves on to the
                // next word or the boss.
                Spine.Unity.SkeletonGraphic sg = info.transform.Find("Skeleton_Protect").GetComponent<Spine.Unity.SkeletonGraphic>();
                sg.gameObject.SetActive(true);
                sg.AnimationState.SetAnimation(1, "stand", false).Complete += entry => {

                    if (completeNum == 9) {
                        ShowBoss();
                    } else {
                        UpdateWords();
                    }
                    isClick = false;
                };
            }
        };
    }

    #region boss

    private void ShowBoss() {
        UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "review01_warn" });
        // Shows the boss word, learnList[9], on the cannon.
        cannonSG.gameObject.transform.GetChild(0).GetComponent<Text>().text = UnitySingleton<CSVManager>.Instance.GetWordsInfo(learnList[9]);

        for (int i = 0; i < ratList.Count; i++) {
            // Freezes all rats, including those not yet shown, while the boss round runs.
            ratList[i].StopMove();
        }

        frameObj.gameObject.SetActive(true);
        bossRatObj.gameObject.SetActive(true);
        Spine.Unity.SkeletonGraphic ratSG = bossRatObj.transform.Find("Rat").GetComponent<Spine.Unity.SkeletonGraphic>();
        ratSG.Initialize(true);
        ratSG.AnimationState.SetAnimation(1, "stand1", true);
        // The boss walks to x 1300 over 18 seconds; if fewer than three boss answers have been
        // given when it arrives, the game ends early.
        bossRatObj.transform.DOLocalMoveX(1300, 18).OnComplete(() => {
            if (bossCompleteNum < 3) ShowEnd();
        }).SetEase(Ease.Linear);

        InitBossWords();
    }

    /// <summary>
    /// 初始化boss词汇
    /// </summary>
    void InitBossWords() {

        List<int> bossInts = new List<int>();
        // Random.Range with ints excludes the upper bound, so the slot is 0 to 3, which assumes at
        // least four boss buttons.
        bossSelectIndex = Random.Range(0, 4);

        for (int i = 0; i < bossWordsList.Count; i++) {
            if (i == bossSelectIndex) {
                bossTxt = UnitySingleton<CSVManager>.Instance.GetWordsInfo(learnList[9]);
                bossWordsList[i].transform.Find("Text").GetComponent<Text>().text = bossTxt;

                // Guarded because InitBossWords runs up to three times with the same boss word.
                if (!rateDic.ContainsKey(bossTxt)) rateDic.Add(bossTxt, false);
            } else {
                // Fills the other slots with rat words from 0 to 8, passing the indices already
                // used in this set to Util.Random.
                int index = Util.Random(0, 9, bossInts);
                bossInts.Add(index);
                bossWordsList[i].transform.Find("Text").GetComponent<Text>().text = UnitySingleton<CSVManager>.Instance.GetWordsInfo(learnList[index]);
            }
        }

        // Slides the button frame in to the centre; OnClickBossWords later moves it back to x
        // 1900.
        frameObj.transform.GetChild(0).DOLocalMoveX(0, 1);
    }

    /// <summary>
    /// 点击boss词汇
    /// </summary>
    /// <param name="index"></param>
    private void OnClickBossWords(int index) {
        if (isClick) return;
        isClick = true;
        // Counts boss attempts, hit or miss; the third attempt ends the game.
        bossCompleteNum++;

        // Slides the buttons out to the left, then jumps them to x 1900, so the next InitBossWords
        // slides them in from the right.
        frameObj.transform.GetChild(0).DOLocalMoveX(-1900, 1).OnComplete(() => {
            frameObj.transform.GetChild(0).transform.localPosition = new Vector3(1900, 0, 0);
        });

        UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "review01_fire" });
        tigerSG.Initialize(true);
        tigerSG.AnimationState.SetAnimation(1, "drive", false).Complete += trackEntry => {
            tigerSG.AnimationState.SetAnimation(1, "stand", true);
        };

        cannonSG.Initialize(true);
        cannonSG.AnimationState.SetAnimation(1, "stand", false).Complete += trackEntry => {
            if (bossSelectIndex == index) {
                UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "review01_hit" }, SoundType.Operate);
                UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "right" + UnityEngine.Random.Range(1, 5) }, SoundType.Scene);
                rightNum++;
                Spine.Unity.SkeletonGraphic sg = bossRatObj.transform.Find("Rat").GetComponent<Spine.Unity.SkeletonGraphic>();
                sg.Initialize(true);
                // Plays "bom" plus the hit count; for example, a miss followed by a hit plays
                // bom1.
                sg.AnimationState.SetAnimation(1, "bom" + rightNum, false).Complete += entry => {
                    if (bossCompleteNum == 3) {
                        //rate+
                        if (rightNum == 3) if (rateDic.ContainsKey(bossTxt)) rateDic[bossTxt] = true;

                        ShowEnd();
                    } else {
                        // Sets the idle clip to match the hits so far, so "stand2" follows the
                        // first hit.
                        sg.AnimationState.SetAnimation(1, "stand" + (rightNum + 1), true);
                        InitBossWords();
                    }
                    isClick = false;
                };
            } else {
                UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "review01_missed" }, SoundType.Operate);
                UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "wrong" }, SoundType.Scene);
                Spine.Unity.SkeletonGraphic sg = bossRatObj.transform.Find("Protect").GetComponent<Spine.Unity.SkeletonGraphic>();
                sg.gameObject.SetActive(true);
                sg.Initialize(true);
                sg.AnimationState.SetAnimation(1, "stand", false).Complete += entry => {
                    if (bossCompleteNum == 3) {
                        ShowEnd();
                    } else {
                        InitBossWords();
                    }
                    isClick = false;
                };
            }
        };
    }

    private void ShowEnd() {
        // Shows a full 10/10, whatever the number of hits.
        score.text = "10" + "/10";
        string tagid = "bplay_item_s5";
        Dictionary<string, string> data = new Dictionary<string, string>
            {
                { "cate_id", "3" },
                { "sec_id", SZ_Util.SceneId.ToString() },
                { "item_id", "1" }
            };

        NativeManager.NativeStatisticFunc(tagid, data);

        // Gives the end panel the per-word results and lets its button call back into EndBtn.
        UnitySingleton<PanelManager>.Instance.OpenPanel("SZ_ReviewEnd", (GameObject go) => {
            SZ_ReviewEndPanel panel = go.GetComponent<SZ_ReviewEndPanel>();
            panel.SetWordsInfo(rateDic);
            panel.OnClickBtn = EndBtn;
        });
    }

    /// <summary>
    /// Type 0 closes the panel; any other value resets the state and replays from the intro clip.
    /// </summary>
    private void EndBtn(int type) {
        rightNum = 0;
        completeNum = 0;
        rateDic.Clear();
        hSelectList.Clear();

        if (type == 0) {
            Destroy(gameObject);
        } else {
            score.text = completeNum + "/10";
            // Killing the boss tween stops its pending OnComplete from calling ShowEnd during the
            // next round; -280 is the boss's starting x.
            bossRatObj.transform.DOKill();
            bossRatObj.transform.localPosition = new Vector3(-280, 0, 0);
            frameObj.gameObject.SetActive(false);
            cannonSG.gameObject.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
            bossRatObj.gameObject.SetActive(false);
            bossCompleteNum = 0;

            UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "review01_gamestart" });

            startSG.AnimationState.SetAnimation(1, "stand", false).Complete += trackEntry => {
                Init();
            };
        }
    }
    #endregion

    /// <summary>
    /// Unloads the asset bundle named after this GameObject and clears memory whenever the panel is
    /// destroyed, whether through return or the end panel.
    /// </summary>
    private void OnDestroy() {
        UnitySingleton<ResourceManager>.Instance.UnloadAssetBundle(gameObject.name);
        Util.ClearMemory();
    }
}
