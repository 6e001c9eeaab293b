/*
 * Runs one candy round of a practice game. Start builds trueWordList from half or all of the
 * level's word list, and Init picks an unused answer plus one of two wordType variants. Init then
 * loads three question images, hides one of them, and fills the select buttons with distinct candy
 * colours, one correct word and distinct distractors. PlayAudio plays the prompt and sets
 * clickEnabled so that CheckAnswer accepts a tap. A correct tap drops a physics-driven copy of the
 * candy into a pile and raises level, until level reaches 5 and the balance panel opens. Members
 * used but not declared here, such as wordList, selectList, selectBtns, answer, level and
 * clickEnabled, come from Pinyin_Pra_Click.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Pinyin_LianxiCandy : Pinyin_Pra_Click
{
    /// <summary>
    /// Candy sprite indexes already used in the current round, so no two buttons share a colour.
    /// </summary>
    List<int> colorList = new List<int>();
    List<string> trueWordList = new List<string>();
    /// <summary>
    /// Holds answer plus wordType strings such as "a1"; it is cleared only in Start, so a pair
    /// never repeats within a session.
    /// </summary>
    List<string> selectedWordList = new List<string>();

    public GameObject shine;
    public GameObject colliders;
    public GameObject midPosGO;
    public GameObject[] endPosGOs;
    public Text targetText;
    public Sprite[] candyColors;
    public GameObject musai;   //音字对应的图片卡片
    public GameObject[] quesWords;

    /// <summary>
    /// Never read or written here.
    /// </summary>
    Vector3 lastPos;  //存储随机生成的最后一个位置
    int wordType = 0;

    void Start()
    {
        wordList.Clear();
        selectedWordList.Clear();
        wordList = WordListInfo.GetWordList(Pinyin_LianxiMenu.sceneLevel);
        // With levelType 1 and sceneLevel up to 6, the first half of the words is used; with
        // levelType 1 and a higher level, all words are used; any other type uses the second half.
        // For example, 7 words give indexes 0–2 versus 3–6, because 7 / 2 is 3.
        if (Pinyin_LianxiMenu.levelType == 1)
        {
            trueWordList.Clear();
            if (Pinyin_LianxiMenu.sceneLevel <= 6)
            {
                for (int i = 0; i < wordList.Count / 2; i++)
                {
                    Debug.Log(wordList[i]);
                    trueWordList.Add(wordList[i]);
                }
            }
            else
            {
                for (int i = 0; i < wordList.Count; i++)
                {
                    Debug.Log(wordList[i]);
                    trueWordList.Add(wordList[i]);
                }
            }
           
        }
        else
        {
            for (int i = wordList.Count / 2; i < wordList.Count; i++)
            {
                Debug.Log(wordList[i]);
                trueWordList.Add(wordList[i]);
            }
         
        }
        //相当于整体
        for (int i = 0; i < selectBtns.Length; i++)
        {
            // A per-iteration copy is needed so that each button reports its own index rather than
            // the final loop value.
            int index = i;
            selectBtns[i].onClick.AddListener(() => CheckAnswer(index));
        }
        Init();
    }

    protected override void Init()  //既要确定声母,又要确定循环方式
    {
        initCount = 0;
       
        selectList.Clear();
        // Random.Range with int arguments excludes the maximum, so this yields 1 or 2.
        wordType = Random.Range(1, 3);   //循环方式共两种
        answer = trueWordList[Random.Range(0, trueWordList.Count)];
        // Rerolls until the pair is new. Five rounds therefore need at least five distinct pairs,
        // which means three or more words in trueWordList, or this loop cannot finish.
        while (selectedWordList.Contains(answer + wordType.ToString()))  //声母循环方式不能重复 
        {
            wordType = Random.Range(1, 3);   //循环方式共两种
            answer = trueWordList[Random.Range(0, trueWordList.Count)];
        }
        // Must run before the Add below, because PlayAudio treats an empty selectedWordList as the
        // first round and plays the guide intro.
        PlayAudio();  //播放音频信息
        selectedWordList.Add(answer + wordType.ToString());       //选择过的单词及循环方式加入列表中
        // The answer is recorded first so the distractor loop below can never draw it again.
        selectList.Add(answer);  //添加声母
        colorList.Clear();

        //选择框内的文字设置
        int trueIndex = Random.Range(0, selectBtns.Length);
        targetText.text = answer;

        for (int i = 1; i <= 3; i++)  //问题单词的显示设置
        {
            Debug.Log(quesWords[i - 1].name);

            // Sets the hidden slot to alpha 0: the second image for sceneLevel 2–4, otherwise the
            // third. A correct answer restores all three to alpha 255. The same assignment repeats
            // on each pass of the loop.
            if (Pinyin_LianxiMenu.sceneLevel>1&& Pinyin_LianxiMenu.sceneLevel <5)
            {
                quesWords[1].transform.Find("Image").GetComponent<Image>().color = new Color32(255, 255, 255, 0);
            }
            else
            {
                quesWords[2].transform.Find("Image").GetComponent<Image>().color = new Color32(255, 255, 255, 0);
            }
            quesWords[i - 1].transform.Find("Image").localScale = Vector3.zero;
            // Sprite names combine answer, wordType and slot, so answer "a" with wordType 2 loads
            // lian_a2_1 to lian_a2_3 from bundle PYLianxi plus sceneLevel.
            InitSprite("PYLianxi" + Pinyin_LianxiMenu.sceneLevel, "lian_" + answer + wordType + "_" + i, quesWords[i - 1].transform.Find("Image").gameObject);
        }
        for (int i = 0; i < selectBtns.Length; i++)  //结果选择项的显示设置
        {
            // Buttons start at zero scale with transparent text, so a leftover candy from the last
            // round is not seen before its new sprite is set.
            selectBtns[i].transform.localScale = Vector3.zero;
            selectBtns[i].transform.Find("Text").GetComponent<Text>().color = new Color32(50, 50, 50, 0);
            int colorIndex = Random.Range(0, candyColors.Length);
            // Redraws until the colour is unused, so candyColors needs at least as many sprites as
            // there are buttons.
            while (colorList.Contains(colorIndex))
            {
                colorIndex = Random.Range(0, candyColors.Length);
            }
            colorList.Add(colorIndex);
            selectBtns[i].gameObject.GetComponent<Image>().sprite = candyColors[colorIndex];
            selectBtns[i].gameObject.GetComponent<Image>().SetNativeSize();
            if (trueIndex == i)
            {
                selectBtns[i].transform.Find("Text").GetComponent<Text>().text = answer;
                selectBtns[i].transform.Find("Image").localScale = Vector3.zero;
                InitSprite("PYLianxi" + Pinyin_LianxiMenu.sceneLevel, "xhc_" + answer, selectBtns[i].transform.Find("Image").gameObject, InitEnd);
            }
            else
            {
                // Distractors come from the whole wordList, not only trueWordList, and must differ
                // from the answer and from each other. The list therefore needs at least as many
                // distinct words as there are buttons.
                string currentWord = wordList[Random.Range(0, wordList.Count)];  //随机取出一个字
                while (selectList.Contains(currentWord))
                {
                    currentWord = wordList[Random.Range(0, wordList.Count)];  //随机取出一个字
                }
                selectList.Add(currentWord);
                selectBtns[i].transform.Find("Text").GetComponent<Text>().text = currentWord;
                selectBtns[i].transform.Find("Text").GetComponent<Text>().text = currentWord;
                selectBtns[i].transform.Find("Image").localScale = Vector3.zero;
                InitSprite("PYLianxi" + Pinyin_LianxiMenu.sceneLevel, "xhc_" + currentWord, selectBtns[i].transform.Find("Image").gameObject, InitEnd);
            }
        }
    }

    void PlayAudio()
    {
        // Unity's overloaded == reports a destroyed component as null, so a call after the object
        // is gone plays nothing.
        if (this == null)
        {
            return;
        }
        // First round only: guide_candy, then the answer's practice sound, then clicks are enabled
        // and a Pinyin_GuideManager is added. Its callback replays find_pinyin followed by the
        // practice sound. Later rounds play only the practice sound.
        if (selectedWordList.Count < 1)
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("PY"+Pinyin_Const.abSound, new string[] { "guide_candy" }, SoundType.Operate, false, () =>
            {
                UnitySingleton<SoundManager>.Instance.PlaySound("PY" + answer, new string[] { "practice_" + answer + wordType }, SoundType.Operate, false, () =>
                {
                    clickEnabled = true;
                    gameObject.AddComponent<Pinyin_GuideManager>();   //声母的音频播放结束后可进入点击操作状态
                    gameObject.GetComponent<Pinyin_GuideManager>().Init(true, () => UnitySingleton<SoundManager>.Instance.PlaySound("PY"+Pinyin_Const.abSound, new string[] { "find_pinyin" }, SoundType.Effect, false, ()=>
                    {
                        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + answer, new string[] { "practice_" + answer + wordType }, SoundType.Effect, false, () =>
                        {
                            clickEnabled = true;
                        });
                    }));
                });
            });
        }
        else
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("PY"+answer, new string[] { "practice_" + answer + wordType }, SoundType.Operate, false, () =>
            {
                clickEnabled = true;
            });
        }
    }

    public override void CheckAnswer(int index)
    {
        // Blocks taps while audio plays or while an earlier tap is still being handled; the flag
        // is cleared at once so a double tap is ignored.
        if (!clickEnabled)
        {
            return;
        }
        clickEnabled = false;
        gameObject.GetComponent<Pinyin_GuideManager>().Reset();
        // The tapped button's own letter sound plays first, and the right-or-wrong decision is
        // made only after it ends.
        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + selectBtns[index].transform.Find("Text").GetComponent<Text>().text, new string[] { "letter_" + selectBtns[index].transform.Find("Text").GetComponent<Text>().text }, SoundType.Effect, false,
        () =>
        {

            if (answer.Equals(selectBtns[index].transform.Find("Text").GetComponent<Text>().text))
            {
                Debug.Log("选择正确:Candy");

                

                UnitySingleton<SoundManager>.Instance.PlaySound("PY"+Pinyin_Const.abSound, new string[] { "sound_success" + Random.Range(2, 4) }, SoundType.Effect, false, () =>
                {
                    // Incremented before use, so the first correct answer flies to endPosGOs[0]
                    // and the fifth to endPosGOs[4].
                    level++;
                    for (int i = 1; i <= 3; i++)
                    {
                        quesWords[i - 1].transform.Find("Image").GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                    }
                    // A copy flies instead of the button itself, and the original is only shrunk
                    // to zero, so Init can reuse it next round.
                    GameObject trueGO = Instantiate(selectBtns[index].gameObject, selectBtns[index].transform.parent);
                    selectBtns[index].transform.localScale = Vector3.zero;
                    trueGO.transform.Find("Image").gameObject.SetActive(false);
                    Sequence mySequence = DOTween.Sequence();
                    mySequence.Append(trueGO.transform.DOMove(endPosGOs[level - 1].transform.position, 0.5f).SetEase(Ease.Linear));
                    mySequence.Insert(0, trueGO.transform.DOScale(new Vector3(0.6f, 0.6f, 0.6f), 0.5f).SetEase(Ease.Linear));
                    // At 0.5 s the copy is reparented and given a circle collider and a
                    // Rigidbody2D with gravity 1.2, so it falls onto the enabled colliders and
                    // piles up.
                    mySequence.InsertCallback(0.5f, () =>
                    {
                        trueGO.transform.parent = midPosGO.transform.parent;
                        colliders.SetActive(true);
                        trueGO.AddComponent<CircleCollider2D>();
                        trueGO.GetComponent<CircleCollider2D>().radius = 145f;
                        trueGO.AddComponent<Rigidbody2D>();
                        trueGO.GetComponent<Rigidbody2D>().gravityScale = 1.2f;
                    });
                    // It scales to the size already reached, so this step only adds a one-second
                    // wait for the fall before the callback.
                    mySequence.Append(trueGO.transform.DOScale(new Vector3(0.6f, 0.6f, 0.6f), 1f).SetEase(Ease.Linear));
                    mySequence.AppendCallback(() =>
                    {
                        GameObject.Find("GameProgressBar").GetComponent<GameProgressBar>().SetStarsShowCout(level);
                        //判断是否完成了所有练习
                        if (level == 5)
                        {
                            //GameOver
                            Debug.Log("GameOver");
                            Destroy(gameObject.GetComponent<Pinyin_GuideManager>());
                            musai.SetActive(true);
                            shine.SetActive(true);
                            UnitySingleton<SoundManager>.Instance.PlaySound("PY"+Pinyin_Const.abSound, new string[] { "candy_success" }, SoundType.Effect, false, null);
                            UnitySingleton<SoundManager>.Instance.PlaySound("PY"+Pinyin_Const.abSound, new string[] { "thanks_candy" }, SoundType.Operate, false, () =>
                                UnitySingleton<PanelManager>.Instance.OpenPanel("PYPrefabs", "LianBalancePanel"));
                        }
                        else
                        {
                            gameObject.GetComponent<Pinyin_GuideManager>().Reset();
                            LoadingAnimation(Vector3.zero);
                            Invoke("Init", 1f);
                        }
                    });
                });

            }
            else
            {
                UnitySingleton<SoundManager>.Instance.PlaySound("PY"+Pinyin_Const.abSound, new string[] { "sound_wrong" + Random.Range(1, 3) }, SoundType.Effect, false, null);
                // After a wrong answer the button hops twice in place, and clicks are re-enabled
                // only when the one-second jump ends.
                selectBtns[index].transform.DOLocalJump(selectBtns[index].transform.localPosition, 10, 2, 1f).OnComplete(() => { clickEnabled = true; });
            }
        });
    }
}
