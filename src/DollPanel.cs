/*
 * Runs a claw-machine round game. Each round picks a target word with a variant digit, puts its
 * doll in a random slot, fills the other slots with dolls of distinct other words, and plays the
 * target audio. After the guide's stand animation, the rocker sets moveType, which Update turns
 * into horizontal claw movement. ConfirmCatch lowers the claw, takes the doll under catchPosGO and
 * raises it. On the right doll it carries it off and starts the next round, ending after five
 * correct catches; a wrong doll is dropped and movement resumes. moveEnabled gates both movement
 * and catching.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Spine.Unity;
using LitJson;
public class DollPanel : MonoBehaviour
{

    public GameObject Grip;
    public GameObject Grip2;
    public GameObject Grip3;
    public GameObject catchPosGO;
    public GameObject guideBtn;
    public GameObject rocker;
    public GameObject dollLight;
    public Button confirmBtn;
    public GameObject[] selectDoll;
    /// <summary>
    /// Word indices already used by wrong dolls in the current round.
    /// </summary>
    List<int> selectList = new List<int>();
    PYMoveType moveType;
    bool moveEnabled = true;
    List<string> wordList = new List<string>();
    /// <summary>
    /// Every target word-plus-digit chosen so far. At a successful catch, its count equals the
    /// number of correct catches, including that one.
    /// </summary>
    List<string> trueWordList = new List<string>();
    string levelName = "d";
    int targetIndex;
    /// <summary>
    /// At 0, PlayAudio plays the intro and then the word; at 1, it plays only the word.
    /// </summary>
    int audioStep = 0;
    string targetAudioName;
    string resPath = "Sprites/Level2/Doll/";
    Transform startParent;
    /// <summary>
    /// Each doll's starting local position, used to put dolls back at the start of every round.
    /// </summary>
    List<Vector3> resetPosList = new List<Vector3>();
    void Start()
    {
        UnitySingleton<ResLoadingManager>.Instance.HideLoadingImg();
        UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
        NativeManager.StatisticFunc("DollEnter", AppConst.sec_id.ToString());
        ShuShuFunc("bplay_item_s1");
        resPath = "Sprites/Doll/";
        wordList = WordListInfo.GetWordList(AppConst.sec_id);
        confirmBtn.onClick.AddListener(ConfirmCatch);
        dollLight.GetComponent<Button>().onClick.AddListener(() => { RePlay(); });

        for (int i = 0; i < selectDoll.Length; i++)
        {
            resetPosList.Add(selectDoll[i].transform.localPosition);
        }
        startParent = selectDoll[0].transform.parent;

        InitTarget();
        InitSelectPanel();
        gameObject.AddComponent<Pinyin_GuideManager>();
        gameObject.GetComponent<Pinyin_GuideManager>().Init(true, RePlay);

        // Loop is false, so Complete fires once when the stand animation ends. Only then does the
        // rocker appear and start driving moveType; the cast converts by underlying enum value.
        guideBtn.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "stand", false).Complete += (Spine.TrackEntry trackEntry) =>
        {
            guideBtn.SetActive(false);
            rocker.SetActive(true);
            rocker.GetComponent<Rocker>().OnMove = (MoveType type) => OnRockerMove((PYMoveType)type);
        };

    }
    void ShuShuFunc(string stepName)
    {
        JsonData jd = new JsonData();
        jd["sec_id"] = AppConst.sec_id.ToString();
        jd["item_id"] = AppConst.item_id.ToString();
        jd["trial"] = AppConst.trial;

        NativeManager.TAStatisticFunc(stepName, jd);
    }
    void Update()
    {
        if (!moveEnabled)
            return;
        // The claw moves 7 units per frame between local x −760 and 628, so its speed depends on
        // frame rate. For example, at x −755 moving left it reaches −762 and then stops, because
        // the check uses the position before the step. y and z are reset to 0.
        if (moveType != PYMoveType.NONE)
        {
            float originX = Grip.transform.localPosition.x;
            if (moveType == PYMoveType.LEFT)
            {
                if (originX > -760)
                {
                    Grip.transform.localPosition = new Vector3(originX -= 7f, 0);
                    Debug.Log("左");
                }

            }
            if (moveType == PYMoveType.RIGHT)
            {
                if (originX < 628)
                {
                    Debug.Log("右");
                    Grip.transform.localPosition = new Vector3(originX += 7f, 0);
                }

            }
        }
    }
    void InitTarget()
    {
    }

    //初始化选择面板
    void InitSelectPanel()
    {
        moveEnabled = true;
        // Sections up to 6 draw targets only from the first half of the list. For example, with 10
        // words they use indices 0–4, while later sections use all 10.
        int wordRan = wordList.Count / 2;
        if (AppConst.sec_id > 6)
            wordRan = wordList.Count;
        levelName = wordList[Random.Range(0, wordRan)];
        int ran = Random.Range(1, 3);
        targetAudioName = levelName + ran;
        // Rerolls until the word-plus-digit pair has not been a target before. The range holds 2 ×
        // wordRan pairs, and this loop only ends while one of them is still unused.
        while (trueWordList.Contains(targetAudioName))
        {
            levelName = wordList[Random.Range(0, wordRan)];
            ran = Random.Range(1, 3);
            targetAudioName = levelName + ran;
        }
        trueWordList.Add(targetAudioName);
        targetIndex = Random.Range(0, selectDoll.Length);
        selectList.Clear();
        for (int i = 0; i < selectDoll.Length; i++)
        {
            if (i == targetIndex)
                InitTrueTargetDoll(i);
            else
                InitFalseTargetDoll(i);
        }
        PlayAudio();
    }
    //初始化真正的娃娃
    void InitTrueTargetDoll(int dollIndex)
    {
        Image selectDollImage = selectDoll[dollIndex].transform.GetComponent<Image>();
        // Scale 0 hides the doll until its sprite arrives. The callback then restores scale,
        // parent and starting position, undoing wherever the previous round left it.
        selectDoll[dollIndex].transform.localScale = Vector3.zero;
        UnitySingleton<ResourceManager>.Instance.LoadSprite("PYLevel" + AppConst.sec_id, new string[] { "doll_" + targetAudioName }, (UnityEngine.Object[] objs) =>
        {
            if (objs.Length == 0) return;
            Sprite sprite = objs[0] as Sprite;
            if (sprite == null) return;
            if (selectDollImage == null)
                return;
            selectDollImage.sprite = sprite;
            selectDollImage.SetNativeSize();
            // The true doll is named with the bare word, which is what ConfirmCatch compares
            // against levelName.
            selectDoll[dollIndex].name = levelName;
            selectDoll[dollIndex].transform.localScale = Vector3.one;
            selectDoll[dollIndex].transform.parent = startParent;
            selectDoll[dollIndex].transform.localPosition = resetPosList[dollIndex];
        });
    }
    //初始化错的的娃娃
    void InitFalseTargetDoll(int dollIndex)
    {
        int ran = Random.Range(1, 3);
        int selectIndex = Random.Range(0, wordList.Count);
        // Rerolls until the index is unused this round and its word differs from the target. With
        // distinct words, 3 slots need at least 3 words, or this loop cannot finish.
        while (selectList.Contains(selectIndex) || wordList[selectIndex].Equals(levelName))
        {
            selectIndex = Random.Range(0, wordList.Count);
        }
        selectList.Add(selectIndex);
        Image selectDollImage = selectDoll[dollIndex].transform.GetComponent<Image>();
        selectDollImage.transform.localScale = Vector3.zero;
        UnitySingleton<ResourceManager>.Instance.LoadSprite("PYLevel" + AppConst.sec_id, new string[] { "doll_" + wordList[selectIndex] + ran }, (UnityEngine.Object[] objs) =>
        {
            if (objs.Length == 0) return;
            Sprite sprite = objs[0] as Sprite;
            if (sprite == null) return;
            if (selectDollImage == null)
                return;
            selectDollImage.sprite = sprite;
            selectDollImage.SetNativeSize();
            // Setting a component's name renames its GameObject; wrong dolls carry the variant
            // digit in their name.
            selectDollImage.name = wordList[selectIndex] + ran;
            selectDollImage.transform.localScale = Vector3.one;
            selectDollImage.transform.parent = startParent;
            selectDollImage.transform.localPosition = resetPosList[dollIndex];
        });
    }
    void PlayAudio()
    {
        // Unity's null check stops a chained callback after this panel is destroyed.
        if (this == null)
            return;
        // With audioStep 0, the intro plays and its completion calls PlayAudio again, now with
        // audioStep 1, so the word follows the intro. Later rounds set audioStep to 1 and hear
        // only the word.
        if (audioStep == 0)
            UnitySingleton<SoundManager>.Instance.PlaySound("PYSounds", new string[] { "doll" }, SoundType.Operate, false, PlayAudio);
        else if (audioStep == 1)
            UnitySingleton<SoundManager>.Instance.PlaySound("PYLevel" + AppConst.sec_id, new string[] { "doll_" + targetAudioName }, SoundType.Operate, false, null);
        audioStep++;
    }
    void RePlay()
    {
        UnitySingleton<SoundManager>.Instance.PlaySound("PYLevel" + AppConst.sec_id, new string[] { "doll_" + targetAudioName }, SoundType.Operate, false, () => { });
    }
    //查看娃娃是否正确
    void CheckAnswer(string checkName)
    {
        if (checkName.Equals(levelName))
        {
            UnitySingleton<ResLoadingManager>.Instance.ShowLoadingImg();
            UnitySingleton<LoadSceneManager>.Instance.OpenScene("LevelMenu", () => { UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false); });
        }
    }

    public void OnRockerMove(PYMoveType moveType)
    {
        guideBtn.SetActive(false);
        gameObject.GetComponent<Pinyin_GuideManager>().Reset();
        this.moveType = moveType;
    }
    public void ConfirmCatch()
    {
        // moveEnabled stays false for the whole catch and also freezes Update, so a second press
        // is ignored until the catch resolves.
        if (!moveEnabled)
            return;
        guideBtn.SetActive(false);
        gameObject.GetComponent<Pinyin_GuideManager>().Reset();
        GameObject.Find("Home").GetComponent<AudioSource>().Play();
        moveEnabled = false;
        // Grip2 stretches while Grip3 descends to local y 227 over the same second. The grab
        // animation starts only when the descent completes.
        Grip2.transform.DOScaleY(0.8f, 1f).OnComplete(() => { });

        Grip3.transform.DOLocalMoveY(227, 1f).OnComplete(() => {

            Grip3.transform.Find("CatchAnimation").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "action_doll", false).Complete += (Spine.TrackEntry trackEntry) =>
            {
                Grip3.transform.Find("CatchAnimation").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "action_doll2", true);
                GameObject getObj = ItemPosition(catchPosGO.transform.position.x);
                if (getObj)
                {
                    // Parented to Grip3 with gravity 0, so the doll rides up with the claw instead
                    // of falling.
                    getObj.transform.SetParent(Grip3.transform);
                    getObj.transform.position = catchPosGO.transform.position;
                    getObj.GetComponent<Rigidbody2D>().gravityScale = 0;
                }
                Grip2.transform.DOScaleY(0.15f, 1f).OnComplete(() => { });
                Grip3.transform.DOLocalMoveY(460, 1f).OnComplete(() => {

                    if (getObj != null)
                    {
                        if (getObj.name.Equals(levelName))
                        {
                            // On success, the claw slides to local x −920, and then the doll is
                            // released with gravity under DollEndPos.
                            Grip.transform.DOLocalMoveX(-920, 1f).OnComplete(() =>
                            {
                                getObj.transform.SetParent(GameObject.Find("DollEndPos").transform);
                                getObj.GetComponent<Rigidbody2D>().gravityScale = 1;
                                UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "sound_success" + Random.Range(1, 4), GameObject.Find("AudioClip").GetComponent<AudioSource>(), null);
                                GameObject.Find("GameProgressBar").GetComponent<GameProgressBar>().SetStarsShowCout(trueWordList.Count);
                                // Traced by count after this catch: counts 1–3 send events s2–s4,
                                // count 4 sends none, and count 5 sends s5.
                                if (trueWordList.Count < 4)
                                {
                                    ShuShuFunc("bplay_item_s" + (trueWordList.Count + 1));
                                }
                                else if (trueWordList.Count == 5)
                                {
                                    ShuShuFunc("bplay_item_s5");
                                }
                                // Below five successes, the next round starts after 1 s with
                                // audioStep 1, and that round re-enables movement. At five, the
                                // guide is removed and EndPanel runs after 2 s.
                                if (trueWordList.Count < 5)
                                {
                                    gameObject.GetComponent<Pinyin_GuideManager>().Reset();
                                    audioStep = 1;
                                    Invoke("InitSelectPanel", 1f);
                                }
                                else
                                {
                                    Destroy(gameObject.GetComponent<Pinyin_GuideManager>());
                                    Invoke("EnterScene", 2f);
                                }
                            });
                        }
                        else
                        {
                            moveEnabled = true;
                            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "sound_wrong" + Random.Range(1, 3), GameObject.Find("AudioClip").GetComponent<AudioSource>(), null);
                            // A wrong doll is dropped into the play area with gravity and stays
                            // there until the next round's setup moves it back.
                            getObj.transform.SetParent(Grip.transform.parent);
                            getObj.GetComponent<Rigidbody2D>().gravityScale = 1;
                        }

                    }
                    else
                    {
                        // Nothing was grabbed, so movement is simply re-enabled.
                        moveEnabled = true;
                    }
                });
            };
        });
    }
    void EnterScene()
    {
        EndPanel();
    }

    public void EndPanel()
    {
        NativeManager.StatisticFunc("DollEnd", AppConst.sec_id.ToString());
        UnitySingleton<PanelManager>.Instance.OpenPanel("PYPrefabs", "BalancePanel", null, 0);
    }
    GameObject ItemPosition(float x)
    {
        // Returns the first doll within 1.5 world units horizontally of x, or null if there is
        // none. For example, x 2.0 accepts dolls with x from 0.5 to 3.5.
        float resultX2 = x - 1.5f;
        float resultX3 = x + 1.5f;
        for (int i = 0; i < selectDoll.Length; i++)
        {
            if (resultX2 <= selectDoll[i].transform.position.x && selectDoll[i].transform.position.x <= resultX3)
                return selectDoll[i].gameObject;
        }
        return null;
    }

}
