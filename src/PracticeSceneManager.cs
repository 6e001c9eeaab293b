/*
 * Runs a series of drag practice rounds. Each round picks a word and variant not used before,
 * instantiates its prefab, and pairs the nth DragWord child with the nth TargetWord child through
 * PracticeSceneDrag. It also loads a card image for the round. SetCurrentCount counts successful
 * placements, and after the last one SetNextStep removes the prefab, shows the card and plays the
 * word's sound. When that sound ends, SetNextWord raises the score, updates the score sprite, logs
 * progress events, and either starts the next round or shows balancePanel after allCount rounds.
 */
using DG.Tweening;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 拖动练习场景管理
/// </summary>
public class PracticeSceneManager : MonoBehaviour {
    /// <summary>
    /// Static and set from outside before the scene starts; it selects which section's word list is
    /// used.
    /// </summary>
    public static int PracticeSceneId;
    public GameObject cardGO;
    public GameObject balancePanel;
    private GameObject wordGO;
    public Image trueText;
    //总共练习几遍
    public int allCount = 10;
    private int trueCount;
    private int currentCount;
    //存放目标词语
    private List<GameObject> wordList = new List<GameObject>();
    //存放拖拽词语
    private List<GameObject> dragList = new List<GameObject>();
    //存放已经选择过的词汇
    private List<string> selectedWordList = new List<string>();
    //单词库
    private List<string> wordNames = new List<string>();
    private string abName = "";

    // Use this for initialization
    void Start () {
        #region JS
        NativeManager.StatisticFunc("PracticeEnter", AppConst.sec_id.ToString());
        #endregion
        ShuShuFunc("bplay_item_s1");
        wordNames = WordListInfo.GetWordList(PracticeSceneId);
        InitPanel();
    }

    private void ShuShuFunc(string stepName)
    {
        JsonData jsonData = new JsonData();
        jsonData["sec_id"] = AppConst.sec_id.ToString();
        jsonData["item_id"] = AppConst.item_id.ToString();
        jsonData["trial"] = AppConst.trial;
        NativeManager.TAStatisticFunc(stepName, jsonData);
    }

    // Update is called once per frame
    void Update () {
        
	}

    private void InitPanel()
    {
        currentCount = 0;
        cardGO.SetActive(false);
        // The variant is 1 or 2, so word "b" with studyCount 1 gives "b2".
        int studyCount = Random.Range(0, 2);
        int wordIndex = Random.Range(0, wordNames.Count);
        string selectWord = wordNames[wordIndex] + (studyCount + 1);
        // Rerolls until the word and variant pair has not been used in this scene and is neither
        // vn1 nor vn2. At least allCount such pairs must exist, or a later round loops forever.
        while (selectedWordList.Contains(selectWord) || selectWord.Equals("vn1") || selectWord.Equals("vn2"))
        {
            studyCount = Random.Range(0, 2);
            wordIndex = Random.Range(0, wordNames.Count);
            selectWord = wordNames[wordIndex] + (studyCount + 1);
        }
        // The chosen word also names the asset bundle used for this round's prefab, card, and
        // sound.
        abName = wordNames[wordIndex];
        selectedWordList.Add(selectWord);
        Debug.Log("Prefabs/Practice/Level" + PracticeSceneId + "/Word_" + selectWord); 
        UnitySingleton<ResourceManager>.Instance.LoadPrefab("PY" + abName, "Word_" + selectWord, (objs) =>
        {
            if (objs.Length == 0)
            {
                return;
            }
            GameObject go = objs[0] as GameObject;
            if (go == null)
            {
                return;
            }
            // Skips the setup if this manager was destroyed before the prefab finished loading.
            if (this == null)
            {
                return;
            }
            wordGO = Instantiate(go);
            wordGO.transform.parent = transform.parent;
            wordGO.transform.localPosition = Vector3.zero;
            wordGO.transform.localScale = Vector3.one;
            wordGO.SetActive(true);
            wordList.Clear();
            foreach (Transform tran in wordGO.transform.Find("TargetWord"))
            {
                Debug.Log(tran.name);
                // Targets start fully transparent and become visible only when their piece is
                // dropped on them.
                tran.GetComponent<Image>().color = new Color32(255, 255, 225, 0);
                wordList.Add(tran.gameObject);
            }
            dragList.Clear();
            foreach (Transform tran in wordGO.transform.Find("DragWord"))
            {
                Debug.Log(tran.name);
                dragList.Add(tran.gameObject);
                // dragList.Count - 1 is the index of the drag piece just added, so the drag pieces
                // and targets are paired by child order. TargetWord needs at least as many
                // children as DragWord.
                tran.GetComponent<PracticeSceneDrag>().Init(SetCurrentCount, wordList[dragList.Count - 1].transform);
            }
        });
        // The card loads alongside the prefab but stays hidden until every piece is placed.
        Image cardGOImage = cardGO.GetComponent<Image>();
        UnitySingleton<ResourceManager>.Instance.LoadSprite("PY" + abName, new string[] { "card_" + selectWord }, (objs) =>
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
            if (cardGOImage == null)
            {
                return;
            }
            cardGOImage.sprite = sprite;
            cardGOImage.SetNativeSize();
        });
    }

    public void SetCurrentCount()
    {
        currentCount++;
        // With 3 targets, the round ends on the third placement, and SetNextStep follows 1 second
        // later.
        if (currentCount >= wordList.Count)
        {
            Invoke("SetNextStep", 1f);
        }
    }

    public void SetNextStep()
    {
        Debug.Log(wordGO.name);
        Destroy(wordGO);
        wordGO = null;
        cardGO.SetActive(true);
        // The last entry in selectedWordList is the current round's word, and SetNextWord runs
        // when its sound finishes.
        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + abName, "practice_" + selectedWordList[selectedWordList.Count - 1], GameObject.Find("AudioClip").GetComponent<AudioSource>(), SetNextWord);
    }

    public void SetNextWord()
    {
        if (trueText == null)
        {
            return;
        }
        // The score rises before its sprite loads, so the first finished round shows score_1.
        trueCount++;
        UnitySingleton<ResourceManager>.Instance.LoadSprite("PYResPractice", new string[] { "score_" + trueCount }, (objs) =>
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
            if (trueText == null)
            {
                return;
            }
            trueText.sprite = sprite;
            trueText.SetNativeSize();
            // Logs progress events at even scores above 2: 4 gives bplay_item_s2, 6 gives s3, 8
            // gives s4 and 10 gives s5.
            if (trueCount > 2 && trueCount % 2 == 0)
            {
                ShuShuFunc("bplay_item_s" + ((trueCount-2)/2+1));
            }
            // Exact equality, so with the default allCount of 10 the tenth round opens the balance
            // panel instead of starting another round.
            if (trueCount == allCount)
            {
                ShowBalancePanel();
            }
            else
            {
                InitPanel();
            }
        });
    }

    public void ShowBalancePanel()
    {
        balancePanel.SetActive(true);
    }

    public void Menu()
    {
        // Returning to the menu scene hides both loading images, while ReStart reloads this scene
        // with both shown.
        UnitySingleton<LoadSceneManager>.Instance.OpenScene("PYMenu", () => {
            UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
        });
    }

    public void ReStart()
    {
        UnitySingleton<LoadSceneManager>.Instance.OpenScene("PYPracticeScene", () =>
         {
             UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
         });
    }
}
