/*
 * Runs the candy-catching game: it picks a target word from WordListInfo and shows it on the
 * basket, and a coroutine drops itemTotalCount pooled candies in turn, one carrying the answer and
 * the rest decoys. Each Pinyin_CandyGOController reports a catch through CheckTrueCount, which
 * stops spawning, raises level, updates the progress bar and sends a statistics step. Before the
 * fifth level it clears the screen and calls Init again one second later; at the fifth it clears
 * the screen and ends with the BalancePanel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Spine.Unity;
using DG.Tweening;

public class Pinyin_CandyManager : MonoBehaviour
{
    public Transform itemsParent;
    public Transform basket;
    public SkeletonGraphic basketSpine;

    /// <summary>
    /// Number of candies in one spawn cycle; trueIndex is drawn below it.
    /// </summary>
    public int itemTotalCount;
    //初始坐标集合
    public List<int> randomPos = new List<int> { -780, -226, 226, 780 };
    //随机序列
    private List<string> wordList = new List<string>();
    //实际选中过的选项集合
    private List<string> selectedList = new List<string>();
    /// <summary>
    /// Index into randomPos of the last spawn column, so GetPosX never repeats it back to back.
    /// </summary>
    private int curRand;
    //随机出的拼音
    private string answer;
    //拼音集合起始数
    private int wordListCount;
    //正确拼音出现的位置
    private int trueIndex;
    //当前层数
    private int level;
    //正确数 1 就过关
    private int trueCount;
    //物体实时生成机制开关
    private bool createEnabled = true;
    //协程
    private Coroutine coroutine;
    void Start()
    {
        UnitySingleton<ResLoadingManager>.Instance.HideLoadingImg();
        UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
        ShuShuFunc("bplay_item_s1");
        // Chosen once, so in every round the correct candy takes the same slot in the spawn order.
        trueIndex = Random.Range(0, itemTotalCount);
        basketSpine.AnimationState.SetAnimation(0,"stand",true);
        wordList.Clear();
        wordList = WordListInfo.GetWordList(AppConst.sec_id);
        Init();

        // The guide component receives PlayAudio as its callback; CheckTrueCount resets it on each
        // catch.
        gameObject.AddComponent<Pinyin_GuideManager>();
        gameObject.GetComponent<Pinyin_GuideManager>().Init(true, PlayAudio);
    }

    /// <summary>
    /// Plays the guide line, then the answer's letter audio from the bundle named after the answer.
    /// </summary>
    private void PlayAudio()
    {
        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "guide_tangguo" }, SoundType.Operate, false,
            () =>
            {
                UnitySingleton<SoundManager>.Instance.PlaySound("PY" + answer, new string[] { "letter_" + answer }, SoundType.Operate, false, () =>
                  {

                  });
            });
    }

    private void ShuShuFunc(string stepName)
    {
        JsonData dataa = new JsonData();
        dataa["sec_id"] = AppConst.sec_id.ToString();
        dataa["item_id"] = AppConst.item_id.ToString();
        dataa["trial"] = AppConst.trial;
        NativeManager.TAStatisticFunc(stepName, dataa);
    }

    private void Init()
    {
        trueCount = 0;
        // Integer half: with 10 words, answers and decoys come from indices 5 to 9; for sec_id
        // above 6 the whole list is used.
        wordListCount = wordList.Count / 2;
        if (AppConst.sec_id > 6)
        {
            wordListCount = 0;
        }
        answer = wordList[Random.Range(wordListCount, wordList.Count)];

        // While unused answers remain, no answer repeats; after they run out, earlier answers are
        // replayed in the order they were chosen, from the first again after the last.
        if (level < (wordList.Count - wordListCount))
        {
            // selectedList grows by one per round and level by one per catch, so it holds fewer
            // words than the range and this loop can end.
            while (selectedList.Contains(answer))
            {
                answer = wordList[Random.Range(wordListCount, wordList.Count)];
            }
            selectedList.Add(answer);
        }
        else
        {
            answer = selectedList[(level - (wordList.Count - wordListCount)) % selectedList.Count];
        }

        // Candies compare their own name with this label when they hit the basket.
        basket.Find("Text").GetComponent<Text>().text = answer;

        InitSprite("PYLevel" + AppConst.sec_id, "candy_" + answer, basket.Find("BasketFront").Find("Image").gameObject, null);

        createEnabled = true;
        // The handle is kept so CheckTrueCount can stop this coroutine.
        coroutine = StartCoroutine(CreateItem());

        PlayAudio();
    }

    IEnumerator CreateItem()
    {
        while (createEnabled)
        {
            // Each cycle spawns itemTotalCount candies four seconds apart; with 4 items and
            // trueIndex 2, the answer is the third drop, eight seconds into the cycle.
            yield return new WaitForEndOfFrame();
            for (int i = 0; i < itemTotalCount; i++)
            {
                GameObject go = ItemsPool.itemsPoolInstance.GetPooledObject();

                if (go != null)
                {
                    go.transform.parent = itemsParent;
                    go.transform.localScale = new Vector3(1, 1, 1);
                    // Spawns at local height 942.5 in a column from GetPosX; the candy then tweens
                    // down to local y -1000.
                    go.transform.localPosition = new Vector3(GetPosX(), 942.5f, 0);
                    go.SetActive(true);
                    if (i == trueIndex)
                    {
                        go.GetComponent<Pinyin_CandyGOController>().Init(answer, gameObject);
                    }
                    else
                    {
                        // Decoys are redrawn until they differ from the answer, so the range must
                        // hold at least one other word.
                        string falseWord = wordList[Random.Range(wordListCount, wordList.Count)];

                        while (falseWord.Equals(answer))
                        {
                            falseWord = wordList[Random.Range(wordListCount, wordList.Count)];
                        }
                        go.GetComponent<Pinyin_CandyGOController>().Init(falseWord, gameObject);
                    }
                }
                else
                {
                    // An empty pool skips this slot but still waits the four seconds.
                    Debug.Log(i + "null");
                }
                yield return new WaitForSeconds(4);
            }
        }
    }

    private int GetPosX()
    {
        //随机抽取下一个的x坐标
        int randNum = Random.Range(0, randomPos.Count);
        //保证不和上一个的一样
        while (randNum == curRand)
        {
            randNum = Random.Range(0, randomPos.Count);
        }
        // curRand starts at 0, so the first call never returns -780, and randomPos needs two or
        // more entries for the loop to finish.
        curRand = randNum;
        return randomPos[randNum];
    }

    public void CheckTrueCount()
    {
        gameObject.GetComponent<Pinyin_GuideManager>().Reset();

        trueCount++;
        if (trueCount == 1)
        {
            // Clearing createEnabled and stopping the coroutine both end spawning until the next
            // Init restarts it.
            createEnabled = false;
            StopCoroutine(coroutine);
            trueCount = 0;
            level++;
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + answer, new string[] { "letter_" + answer }, SoundType.Effect, false, () =>
            {
                UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "sound_" + "success" + Random.Range(2, 4) }, SoundType.Effect, false, () =>
             {
                     // Stars shown equal the number of finished rounds.
                     GameObject.Find("GameProgressBar").GetComponent<GameProgressBar>().SetStarsShowCout(level);

                 // Statistics steps: levels 1 to 3 send s2 to s4 and level 5 sends s5; Start
                 // already sent s1.
                 if (level < 4)
                 {
                     ShuShuFunc("bplay_item_s" + (level + 1).ToString());
                 }
                 else if (level == 5)
                 {
                     ShuShuFunc("bplay_item_s5");
                 }

                 if (level < 5)
                 {
                     gameObject.GetComponent<Pinyin_GuideManager>().Reset();

                     // Each candy still on screen is paused and returned to the pool before the
                     // next round starts.
                     foreach (Transform item in itemsParent)
                     {
                         item.DOPause();
                         ItemsPool.itemsPoolInstance.DestroyByPos(item.gameObject);
                     }

                     // Invoke looks the method up by name, so Init must keep that name.
                     Invoke("Init", 1);
                 }
                 else
                 {
                     Destroy(gameObject.GetComponent<Pinyin_GuideManager>());

                     foreach (Transform item in itemsParent)
                     {
                         item.DOPause();
                         ItemsPool.itemsPoolInstance.DestroyByPos(item.gameObject);
                     }
                     Invoke("EndVoice", 2f);
                 }
             });
            });
        }
    }

    /// <summary>
    /// Same loading steps as the candy's own version, but the basket image is also tinted with a
    /// fixed colour; the callback runs only when a sprite is applied.
    /// </summary>
    private void InitSprite(string bundleName, string assetName, GameObject assetGO, System.Action callback)
    {
        UnitySingleton<ResourceManager>.Instance.LoadSprite(bundleName, new string[] { assetName },
            (Object[] objs) =>
            {
                if (objs.Length == 0)
                {
                    return;
                }
                Sprite sprite = objs[0] as Sprite;
                if (sprite == null)
                {
                    return;
                }
                if (assetGO == null)
                {
                    return;
                }
                assetGO.GetComponent<Image>().sprite = sprite;
                assetGO.GetComponent<Image>().color = new Color32(133,70,21,255);
                assetGO.GetComponent<Image>().SetNativeSize();
                assetGO.transform.localScale = Vector3.one;
                if (callback != null)
                {
                    callback();
                }
            });
    }

    private void EndVoice()
    {
        // EndPanel runs when the closing voice line finishes.
        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "end_tangguo" }, SoundType.Operate, false, EndPanel);
    }

    public void EndPanel()
    {
        NativeManager.StatisticFunc("CandyEnd", AppConst.sec_id.ToString());
        UnitySingleton<PanelManager>.Instance.OpenPanel("PYPrefabs", "BalancePanel", null, 0);
    }
}
