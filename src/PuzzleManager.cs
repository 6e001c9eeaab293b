/*
 * Runs a picture puzzle of several rounds. Each round picks a word and variant not used before,
 * loads the matching background and one piece per slot in selectGOs, and hands each piece
 * SetPuzzleCount as its drop callback. Once four pieces are counted, the word's card sound plays
 * and the progress stars are updated. Then either the next round starts after a second or, after
 * the fifth round, the end panel opens after two seconds. trueWordList holds every answer used so
 * far, so its count also feeds the stars and the statistics step names.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;

public class PuzzleManager : MonoBehaviour
{
    public GameObject puzzleBG;
    public GameObject selectPanel;
    public GameObject[] selectGOs; //空壳图
    public GameObject[] posGOs;//正确位置
    public GameObject puzzleGO;
    private List<string> wordList = new List<string>();
    private List<string> trueWordList = new List<string>();

    private int puzzleCount;
    private int wordListCount;
    private string levelName = "b";
    private string answer = "";

    private string resPath = "Sprites/Puzzle/";
    private int wordType = 1;
    private int level;


    // Use this for initialization
    void Start()
    {
        ResLoadingManager.Instance.HideLoadingImg();
        ResLoadingManager.Instance.ShowLRImage(true, true);
        NativeManager.StatisticFunc("PuzzleEnter", AppConst.sec_id.ToString());
        ShuShuFunc("bplay_item_s1");
        wordList = WordListInfo.GetWordList(AppConst.sec_id);
        InitSelectPanel();
        PlayAudio();
        gameObject.AddComponent<Pinyin_GuideManager>();
        gameObject.GetComponent<Pinyin_GuideManager>().Init(true, PlayAudio);
    }

    private void ShuShuFunc(string stepName)
    {
        JsonData datas = new JsonData();
        datas["sec_id"] = AppConst.sec_id.ToString();
        datas["item_id"] = AppConst.item_id.ToString();
        datas["trial"] = AppConst.trial;
        NativeManager.TAStatisticFunc(stepName,datas);
    }

    public void InitSelectPanel()
    {
        puzzleCount = 0;
        // Clears pieces left from the previous round before new ones are created.
        for (int i = 0; i < selectPanel.transform.childCount; i++)
        {
            Destroy(selectPanel.transform.GetChild(i).gameObject);
        }
        // Random.Range with int bounds excludes the upper one, so wordType is 1 or 2.
        wordType = Random.Range(1, 3);
        // Only the second half of the word list is drawn from, unless sec_id is above 6, where the
        // whole list is used: with 6 words, indices 3 to 5 are possible.
        wordListCount = wordList.Count / 2;
        if (AppConst.sec_id > 6)
        {
            wordListCount = 0;
        }
        levelName = wordList[Random.Range(wordListCount, wordList.Count)];
        // answer joins word and variant, e.g. "b" and 2 give "b2", and it names this round's
        // sprites.
        answer = levelName + wordType;
        // Rerolls both word and variant until the pair has not been played in an earlier round.
        while (trueWordList.Contains(answer))
        {
            wordType = Random.Range(1, 3);
            levelName = wordList[Random.Range(wordListCount, wordList.Count)];
            answer = levelName + wordType;
        }
        trueWordList.Add(answer);

        Image puzzleBGImage = puzzleBG.GetComponent<Image>();
        Debug.Log("pintu_panel" + levelName);
        // Loads asynchronously; the callback leaves the old background if the sprite is missing or
        // the Image is gone.
        ResourceManager.Instance.LoadSprite("PYLevel" +AppConst.sec_id, new string[] { "pintu_panel" + answer }, (objs) => {
            if (objs.Length == 0)
            {
                return;
            }
            Sprite sprite = objs[0] as Sprite;
            if (sprite == null)
            {
                return;
            }
            if (puzzleBGImage == null)
            {
                return;
            }
            puzzleBGImage.sprite = sprite;
            puzzleBGImage.SetNativeSize();
            puzzleBG.transform.localScale = Vector3.one;
        });



        for (int selectIndex = 0; selectIndex < selectGOs.Length; selectIndex++)
        {
            InitSelectPuzzle(selectIndex);
        }
    }


    void InitSelectPuzzle(int puzzleIndex)
    {
        GameObject obj = Instantiate(puzzleGO) as GameObject;
        // Each piece's sprite is answer + "_4_" + slot number, e.g. "b2_4_1" for slot 0, while the
        // object is named levelName plus the slot number, e.g. "b1".
        ResourceManager.Instance.LoadSprite("PYLevel" + AppConst.sec_id, new string[] { answer + "_4_" + (puzzleIndex + 1) }, (objs) => {
            if (objs.Length == 0)
            {
                return;
            }
            Sprite sprite = objs[0] as Sprite;
            if (sprite == null)
            {
                return;
            }
            if (obj == null)
            {
                return;
            }
            obj.GetComponent<Image>().sprite = sprite;
            obj.GetComponent<Image>().SetNativeSize();
            obj.name = levelName + (puzzleIndex + 1);
            obj.transform.parent = selectPanel.transform;
            obj.transform.position = selectGOs[puzzleIndex].transform.position;
            // Pieces start at half scale and a random tilt of up to 35 degrees either way;
            // PuzzleDrag restores both when a drop misses.
            obj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            obj.transform.localEulerAngles = new Vector3(0, 0, Random.Range(-35f,35f));
            obj.SetActive(true);
            // Init runs after the placement above so PuzzleDrag records the slot position and tilt
            // as its return point.
            obj.GetComponent<PuzzleDrag>().Init(SetPuzzleCount);
        });

    }

    private void PlayAudio()
    {
        SoundManager.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "picture" }, SoundType.Operate);
    }

    public void SetPuzzleCount()
    {
        gameObject.GetComponent<Pinyin_GuideManager>().Reset();
        puzzleCount++;
        // Four placed pieces finish the round.
        if (puzzleCount == 4)
        {
            SoundManager.Instance.PlaySound("PY" + levelName,new string[]{ "card_"+answer}, SoundType.Operate, false, () =>
            {
                // trueWordList.Count equals the rounds finished so far, including this one.
                GameObject.Find("GameProgressBar").GetComponent<GameProgressBar>().SetStarsShowCout(trueWordList.Count);
                level++;
                // After round 1 the step sent is "bplay_item_s2" (list count 1 plus 1); level 4
                // sends nothing, and level 5 sends "bplay_item_s5".
                if (level < 4)
                {
                    ShuShuFunc("bplay_item_s" + (trueWordList.Count + 1));
                }
                else if(level == 5)
                {
                    ShuShuFunc("bplay_item_s5");
                }
                
                // Five rounds are played; InitSelectPanel and EndPanel are started by name through
                // Invoke, so renaming them breaks these calls.
                if (level < 5)
                {
                    gameObject.GetComponent<Pinyin_GuideManager>().Reset();
                    Invoke("InitSelectPanel", 1);
                }
                else
                {
                    Destroy(gameObject.GetComponent<Pinyin_GuideManager>());
                    Invoke("EndPanel", 2);
                }
            });
        }
    }

    private void EnterScene()
    {
        // Loads the LevelMenu scene, then calls ShowLRImage with both flags false.
        LoadSceneManager.Instance.OpenScene("LevelMenu", () =>
        {
            ResLoadingManager.Instance.ShowLRImage(false,false);
        });
    }

    public void EndPanel()
    {
        // Sends the end statistic before opening BalancePanel from PYPrefabs.
        NativeManager.StatisticFunc("PuzzleEnd", AppConst.sec_id.ToString());
        PanelManager.Instance.OpenPanel("PYPrefabs","BalancePanel",null);
    }
}
