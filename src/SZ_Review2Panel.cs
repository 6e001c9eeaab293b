/*
 * Runs a ten-word review round: ten word cards fly to fixed slots, ten tappable word buttons
 * scroll from right to left in a loop, and the player taps the button whose text matches the
 * highlighted card. Start clones the card and button templates once. Init then fills them from
 * SZ_Util.GetSZReviewList through CSVManager and starts two coroutines, Move for the cards and
 * StartMove for the scrolling. Targets are picked without repeats through GetRandom and randList,
 * and a right tap ends in Complete, which counts progress, picks the next target and on the tenth
 * opens SZ_ReviewEnd. EndBtn either destroys the panel or clears the round state and calls Init
 * again.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SZ_Review2Panel : MonoBehaviour
{
    /// <summary>
    /// Slot positions the cards tween to in Move; card i uses entry i, so the list needs at least
    /// as many entries as there are cards (ten).
    /// </summary>
    public List<Vector3> posList;
    /// <summary>
    /// Template card; Start clones it ten times under its own parent and keeps the clones in
    /// objList, so the template itself is never one of the playable cards.
    /// </summary>
    public WordsInfo wordsObj;
    /// <summary>
    /// Template scrolling button, cloned next to each card; each clone's click passes that clone to
    /// OnClickWords.
    /// </summary>
    public GameObject moveObj;
    public SkeletonGraphic skeletonGraphic;
    public SkeletonGraphic skeletonShine;
    public Button returnBtn;
    public GameObject fristObj;
    public GameObject secendObj;
    private List<WordsInfo> objList = new List<WordsInfo>();
    private List<GameObject> moveObjList = new List<GameObject>();
    /// <summary>
    /// Indices into moveObjList waiting to start scrolling; StartMove takes from the front and each
    /// button rejoins at the back when its pass ends.
    /// </summary>
    private Queue<int> queue = new Queue<int>();
    /// <summary>
    /// Card indices already used as the target this round; GetRandom skips them, so each card is
    /// the target once per round.
    /// </summary>
    private List<int> randList = new List<int>();
    private List<string> wordsList = new List<string>();
    private List<string> randWordsList = new List<string>();
    /// <summary>
    /// Maps a word's text to whether its first answer was right; handed to the end panel.
    /// </summary>
    private Dictionary<string, bool> rateDic = new Dictionary<string, bool>();
    //随机后的物体
    private GameObject needObj;
    //完成个数
    private int completeNum;
    /// <summary>
    /// Index of the current target in objList, wordsList and soundList.
    /// </summary>
    private int selectIndx;
    /// <summary>
    /// Set when the round is finished; it stops StartMove from scheduling the next button.
    /// </summary>
    private bool isMove;
    /// <summary>
    /// False until Move picks the first target, so taps before that are ignored.
    /// </summary>
    private bool isClick;
    private List<string> soundList = new List<string>();
    //完成个数
    private Text screTxt;

    void Start()
    {
        screTxt = transform.Find("Score").GetChild(0).GetComponent<Text>();
        for (int i = 0; i < 10; i++)
        {
            queue.Enqueue(i);
        }
        for (int i = 0; i < 10; i++)
        {
            GameObject obj = Instantiate(wordsObj.gameObject, wordsObj.transform.position, wordsObj.transform.rotation, wordsObj.transform.parent);
            obj.SetActive(true);
            objList.Add(obj.GetComponent<WordsInfo>());

            GameObject mObj = Instantiate(moveObj.gameObject, moveObj.transform.position, moveObj.transform.rotation, moveObj.transform.parent);
            mObj.SetActive(true);
            moveObjList.Add(mObj);
            mObj.GetComponent<Button>().onClick.AddListener(() => {
                OnClickWords(mObj);
            });
        }
        returnBtn.onClick.AddListener(OnClickReturn);

        Init();

        //背景声音
        UnitySingleton<SoundManager>.Instance.PlayBackSound("SZSounds", "bgm_review02");
    }

    /// <summary>
    /// 返回
    /// </summary>
    private void OnClickReturn()
    {
        UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
        UnitySingleton<SoundManager>.Instance.PlayBackSound("SZSounds", "bgm_main");
        Destroy(gameObject);
    }

    public void SetAllImage(UnityEngine.Object[] objs, string[] sounds)
    {
    }

    private void Init()
    {
        screTxt.text = "0/10";
        //重置
        randWordsList.Clear();
        wordsList.Clear();
        soundList.Clear();

        UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "find" }, SoundType.Scene);
        // Only the first ten entries of the review list are read, in order, so it must hold at
        // least ten ids; card i and button i get the same word.
        List<int> randomList = SZ_Util.GetSZReviewList();
        for (int i = 0; i < 10; i++)
        {
            int rand = UnityEngine.Random.Range(0, randomList.Count);

            string str = UnitySingleton<CSVManager>.Instance.GetWordsInfo(randomList[i], "Text");
            objList[i].SetWords(str);
            moveObjList[i].transform.GetChild(0).GetComponent<Text>().text = str;
            wordsList.Add(str);
            soundList.Add(UnitySingleton<CSVManager>.Instance.GetWordsInfo(randomList[i], "Sound"));
        }
        isMove = false;
        // Both coroutines run side by side: the cards fly in while the buttons start scrolling.
        StartCoroutine(Move());
        StartCoroutine(StartMove());
    }

    void Update()
    {

    }

    // Image 循环滚动
    IEnumerator Move()
    {
        // Cards start 0.2 s apart, each tween lasting 0.5 s; with ten cards the loop ends after 2
        // s, so after the 1 s pause the first target appears about 3 s after Init.
        for (int i = 0; i < objList.Count; i++)
        {
            // 开始
            objList[i].transform.DOLocalMove(posList[i], 0.5f);

            yield return new WaitForSeconds(0.2f);
        }
        yield return new WaitForSeconds(1f);

        // Same steps as the tail of Complete: the card is moved to the top of its siblings,
        // shadowed and scaled to full size, and its word is spoken.
        int rand = GetRandom(0, objList.Count);
        randList.Add(rand);

        needObj = objList[rand].gameObject;
        objList[rand].transform.SetAsLastSibling();
        objList[rand].ShowShadow(true);
        objList[rand].Scale(1f);
        selectIndx = rand;

        randWordsList.Add(wordsList[selectIndx]);

        UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { soundList[rand] }, SoundType.Operate);
        isClick = true;
    }

    //指引滚动
    IEnumerator StartMove()
    {
        // Peek before Dequeue keeps the index for the OnComplete closure, which must know which
        // button to send back to the start.
        int index = queue.Peek();
        // Each button crosses to x -1300 in 10 s; on completion it jumps back to (1300, -72), is
        // shown again if a tap hid it, and rejoins the queue.
        moveObjList[queue.Dequeue()].transform.DOLocalMoveX(-1300, 10).OnComplete(() =>
        {
            moveObjList[index].transform.localPosition = new Vector3(1300, -72, 0);
            moveObjList[index].SetActive(true);
            queue.Enqueue(index);
        
        }).SetEase(Ease.Linear);

        // A new button leaves every 1.5 s, so about seven are moving at once (10 / 1.5 rounded up)
        // and the queue of ten keeps at least three waiting.
        yield return new WaitForSeconds(1.5f);

        // The coroutine restarts itself until Complete sets isMove at the end of the round.
        if (!isMove)StartCoroutine(StartMove());
    }

    private void OnClickWords(GameObject go)
    {
        if (!isClick)return;
        // The tapped button is hidden and a copy at its position under the panel does the flying,
        // so the original stays in the scroll loop and reappears when its pass completes.
        GameObject obj = Instantiate(go);
        go.SetActive(false);
        obj.transform.SetParent(transform);
        obj.transform.position = go.transform.position;
        obj.transform.localScale = new Vector3(1f,1f, 1f);

        string str = go.transform.GetChild(0).GetComponent<Text>().text;
        // The match is by text, so any button showing the same word as the target counts as right.
        string needStr = needObj.GetComponent<WordsInfo>().txt.text;
        //正确
        if (str == needStr)
        {
            Judge(needStr, true);
            // After the 1 s flight a praise clip from right1 to right4 plays, because the int
            // Random.Range excludes its upper bound.
            obj.transform.DOMove(needObj.transform.position, 1f).OnComplete(() =>
            {
                //随机夸奖的语音
                UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "right" + UnityEngine.Random.Range(1, 5) }, SoundType.Operate);
                Destroy(obj);
                skeletonShine.transform.position = needObj.transform.position;
                string anim = "happy";

                // completeNum only grows later in Complete, so 9 here means this is the tenth
                // right answer.
                if (completeNum == 9)
                {
                    anim = "success";
                }

                skeletonGraphic.AnimationState.SetAnimation(1, anim, false).Complete += delegate (TrackEntry trackEntry)
                {
                    skeletonGraphic.AnimationState.SetAnimation(1, "stand", true);
                };
                // When the shine's one-shot animation ends, the card drops its shadow, shrinks to
                // 0.62 and is given Complete as its skeleton callback, which is what moves the
                // round on.
                skeletonShine.AnimationState.SetAnimation(1, "stand", false).Complete += delegate (TrackEntry trackEntry)
                {
                    WordsInfo info = needObj.GetComponent<WordsInfo>();
                    info.ShowShadow(false);
                    info.Scale(0.62f);
                    info.SetSkeleton(Complete);
                };
            });
        }
        else
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "wrong" }, SoundType.Operate);
            Judge(needStr, false);
            Vector3 pos = needObj.transform.position;
            Vector3 targetPos = default(Vector3);
            targetPos.y = go.transform.position.y * -5;

            if (pos.x > go.transform.position.x)
            {
                targetPos.x = Mathf.Abs(pos.x) + Mathf.Abs(go.transform.position.x);
            }
            else
            {
                targetPos.x = pos.x - go.transform.position.x;
            }

            // The miss copy flies to the point mirrored through the target, 2 × target − button: a
            // target at (1, 0) and a button at (3, −2) give (−1, 2), so the copy passes the target
            // and overshoots by the same distance.
            pos.x = needObj.transform.position.x - go.transform.position.x + needObj.transform.position.x;
            pos.y = needObj.transform.position.y - go.transform.position.y + needObj.transform.position.y;

            obj.transform.DOMove(pos, 0.6f).OnComplete(() =>
            {
                Destroy(obj);
            }).SetEase(Ease.Linear);
        }
    }

    /// <summary>
    /// 判断正确还是错误
    /// </summary>
    private void Judge(string text, bool result)
    {
        // Only the first answer for a word is kept: a word missed once stays false even after the
        // right button is tapped.
        if (!rateDic.ContainsKey(text))
        {
            rateDic.Add(text, result);
        }
    }

    private void Complete()
    {
        completeNum++;
        //完了的个数
        screTxt.text = completeNum + "/10";

        // Every second success sends a statistic: completeNum 2 sends bplay_item_s1 and 10 sends
        // bplay_item_s5.
        if (completeNum % 2 == 0)
        {
            var id = "bplay_item_s" + completeNum / 2;
            //统计
            Dictionary<string, string> dic = new Dictionary<string, string>()
            {
                { "cate_id", "3" },{ "sec_id", SZ_Util.SceneId.ToString() },{ "item_id", "2" }
            };
            NativeManager.NativeStatisticFunc(id, dic);
        }

        //刷完
        if (completeNum == 10)
        {
            // Stops StartMove from scheduling more buttons; those already moving finish their
            // pass.
            isMove = true;
            UnitySingleton<PanelManager>.Instance.OpenPanel("SZ_ReviewEnd", (GameObject go) => {
                SZ_ReviewEndPanel panel = go.GetComponent<SZ_ReviewEndPanel>();
                panel.SetWordsInfo(rateDic);
                panel.OnClickBtn = EndBtn;
            }, 0, true);
        }
        else
        {
            // Reached only for successes one to nine, so GetRandom always has at least one free
            // index left in randList.
            int rand = GetRandom(0, objList.Count);
            randList.Add(rand);

            needObj = objList[rand].gameObject;
            objList[rand].transform.SetAsLastSibling();
            objList[rand].ShowShadow(true);
            objList[rand].Scale(1f);
            selectIndx = rand;
            randWordsList.Add(wordsList[selectIndx]);

            UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { soundList[rand] }, SoundType.Operate);
        }
    }

    /// <summary>
    /// 结束按钮点击
    /// type  0返回  1继续
    /// </summary>
    private void EndBtn(int type)
    {
        //重置
        randList.Clear();
        completeNum = 0;
        rateDic.Clear();
        randWordsList.Clear();

        if (type == 0)
        {
            Destroy(gameObject);
        }
        else
        {
            isClick = false;
            //回归初位
            for (int i = 0; i < objList.Count; i++)
            {
                // Puts cards and buttons back at their start positions and hides the card
                // skeletons before Init replays the fly-in.
                objList[i].transform.localPosition = new Vector3(-833, -525, 0);
                objList[i].skeletonGraphic.gameObject.SetActive(false);
                moveObjList[i].transform.localPosition = new Vector3(1300, -72, 0);
            }
            Init();
        }
    }


    /// <summary>
    /// 获取不重复的
    /// </summary>
    /// <param name="min"></param>
    /// <param name="max"></param>
    /// <returns></returns>
    private int GetRandom(int min, int max)
    {
        // Draws again until the index is not in randList; at least one free index must remain in
        // [min, max), or the loop never ends.
        int index = UnityEngine.Random.Range(min, max);
        while (randList.Contains(index))
        {
            index = UnityEngine.Random.Range(min, max);
        }

        return index;
    }

    private void OnDestroy()
    {
        // Unloads the asset bundle named after this GameObject when the panel goes away.
        UnitySingleton<ResourceManager>.Instance.UnloadAssetBundle(gameObject.name, false);
        Util.ClearMemory();
    }
}
