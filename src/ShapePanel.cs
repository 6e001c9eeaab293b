/*
 * Runs a shape-matching question. One randomly chosen selectWords slot shows the current word's
 * shape and the others show other words' shapes, while the target shows a gray outline and a
 * picture in one of two variants. The outline's CollisionDetectionManager gets CheckAnswer once
 * its sprite loads, and CheckAnswer compares the name it receives with levelName. On a match it
 * hides the correct slot, fills in the outline, makes the target jump and then calls
 * PracticeManager's EndPanel. On a miss it plays a wrong sound and keeps accepting answers.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class ShapePanel : MonoBehaviour
{
    public GameObject Target;
    public GameObject targetImage;
    public GameObject targetWord;
    public GameObject[] selectWords;
    List<int> selectedList = new List<int>();
    /// <summary>
    /// Word-list indices already shown as wrong options this round, so none repeats.
    /// </summary>
    List<int> selectList = new List<int>();
    private int targetIndex;
    private int wordIndex;
    private int audioStep;
    private string levelName = "b";
    private string resPath = "Sprites/Level2/Shape/";
    /// <summary>
    /// Goes false after the first correct answer, so later calls return at once.
    /// </summary>
    private bool checkEnabled = true;

    // Use this for initialization
    void Start()
    {
        resPath = "Sprites/Level" + AppConst.sec_id + "/Shape/";
        levelName = Pinyin_Const.levelName;
        InitTarget();
        InitSelectPanel();
        PlayAudio();
    }


    void InitTarget()
    {
        // wordIndex is 1 or 2 and picks the variant of the outline, picture and filled image.
        wordIndex = UnityEngine.Random.Range(1, 3);
        // The correct answer's slot, any index in selectWords.
        targetIndex = UnityEngine.Random.Range(0, selectWords.Length);
        Image targetWordImage = targetWord.GetComponent<Image>();
        ResourceManager.Instance.LoadSprite("PY" + Pinyin_Const.levelName, new string[] { "shape_gray" + levelName + wordIndex }, (objs) => {
            if (objs.Length == 0)
            {
                return;
            }
            Sprite sprite = objs[0] as Sprite;
            if (sprite == null)
            {
                return;
            }

            if (targetWordImage == null)
            {
                return;
            }
            targetWordImage.sprite = sprite;
            targetWordImage.SetNativeSize();

            // CheckAnswer is handed over only here, after a successful load, so a failed outline
            // load leaves no answer check attached.
            targetWord.GetComponent<CollisionDetectionManager>().Init(CheckAnswer);
        });

        Image targetImageImage = targetImage.GetComponent<Image>();
        ResourceManager.Instance.LoadSprite("PY" + Pinyin_Const.levelName, new string[] { "shape_" + levelName + wordIndex }, (objs) => {
            if (objs.Length == 0)
            {
                return;
            }
            Sprite sprite = objs[0] as Sprite;
            if (sprite == null)
            {
                return;
            }
            if (targetImageImage == null)
            {
                return;
            }
            targetImageImage.sprite = sprite;
            targetImageImage.SetNativeSize();
        });
    }

    void InitSelectPanel()
    {
        // Cleared so wrong options from an earlier call may be drawn again.
        selectList.Clear();
        List<string> wordList = WordListInfo.GetWordList(AppConst.sec_id);
        for (int selectIndex = 0; selectIndex < selectWords.Length; selectIndex++)
        {
            // Only the slot at targetIndex gets the correct shape.
            if (selectIndex == targetIndex)
            {
                InitTrueSelectWord(selectIndex);
            }
            else
            {
                InitFlaseSelectWord(selectIndex, wordList);
            }
        }
    }

    void InitTrueSelectWord(int selectWordIndex)
    {
        Image selectWordsImage = selectWords[selectWordIndex].transform.GetComponent<Image>();
        ResourceManager.Instance.LoadSprite("PY" + Pinyin_Const.levelName, new string[] { "shape_" + levelName }, (objs) => {
            if (objs.Length == 0)
            {
                return;
            }
            Sprite sprite = objs[0] as Sprite;
            if (sprite == null)
            {
                return;
            }

            if (selectWordsImage == null)
            {
                return;
            }
            selectWordsImage.sprite = sprite;
            selectWordsImage.SetNativeSize();
            // Slot names carry the word they show; the correct slot is named levelName.
            selectWords[selectWordIndex].name = levelName;
            selectWords[selectWordIndex].transform.localScale = Vector3.one;
            
        });
    }

    void InitFlaseSelectWord(int selectWordIndex, List<string> wordList )
    {
        // Rerolls until the word is new this round, differs from levelName and is not "un"; the
        // list needs at least selectWords.Length - 1 such entries for the loop to end.
        int selectIndex = UnityEngine.Random.Range(0, wordList.Count);
        while (selectList.Contains(selectIndex) || wordList[selectIndex].Equals(levelName) || wordList[selectIndex].Equals("un")) 
        {
            selectIndex = UnityEngine.Random.Range(0, wordList.Count);
        }
        selectList.Add(selectIndex);
        Image selectWordsImage = selectWords[selectWordIndex].transform.GetComponent<Image>();

        // Wrong options load from "PY" + their own word rather than from "PY" + the current level.
        ResourceManager.Instance.LoadSprite("PY" + wordList[selectIndex], new string[] { "shape_" + wordList[selectIndex] }, (objs) => {
            if (objs.Length == 0)
            {
                return;
            }
            Sprite sprite = objs[0] as Sprite;
            if (sprite == null)
            {
                return;
            }
            if (selectWordsImage == null)
            {
                return;
            }
            selectWordsImage.sprite = sprite;
            selectWordsImage.SetNativeSize();
            selectWords[selectWordIndex].name = wordList[selectIndex];
            selectWords[selectWordIndex].transform.localScale = Vector3.one;
        });
        
    }

    private void PlayAudio()
    {
        // Guards against the completion callback arriving after this object was destroyed.
        if (this == null)
        {
            return;
        }
        // Step 0 plays "shape1" or "shape2" with PlayAudio as its completion callback, so step 1
        // then plays the letter's sound; further calls only increment audioStep.
        if (audioStep == 0)
        {
            SoundManager.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "shape" + UnityEngine.Random.Range(1, 3) }, SoundType.Operate,false, PlayAudio);
        }
        else if (audioStep == 1)
        {
            SoundManager.Instance.PlaySound("PY" + Pinyin_Const.levelName, new string[] { "letter_"+Pinyin_Const.levelName }, SoundType.Operate);
        }
        audioStep++;
    }

    void CheckAnswer(string checkName)
    {
        if (!checkEnabled)
        {
            return;
        }
        if (checkName.Equals(levelName))
        {
            checkEnabled = false;
            // "vn" plays success1 then shape3 and calls EnterScene when they finish; every other
            // word plays one of success1 to 3 and enters one second after the jump.
            if (levelName.Equals("vn"))
            {
                SoundManager.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "sound_success1", "shape3"}, SoundType.Operate,false, EnterScene);
            }
            else
            {
                SoundManager.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "sound_success" + UnityEngine.Random.Range(1, 4) }, SoundType.Operate);
            }

            // Scaling the correct slot to zero hides it.
            selectWords[targetIndex].transform.localScale = Vector3.zero;
            Image targetWordImage = targetWord.GetComponent<Image>();
            // Swaps the outline for the filled "shape_w" image of the same variant, e.g.
            // "shape_wb1".
            ResourceManager.Instance.LoadSprite("PY" + Pinyin_Const.levelName, new string[] { "shape_w" + levelName + wordIndex }, (objs) => {
                if (objs.Length == 0)
                {
                    return;
                }
                Sprite sprite = objs[0] as Sprite;
                if (sprite == null)
                {
                    return;
                }
                if (targetWordImage == null)
                {
                    return;
                }
                targetWordImage.sprite = sprite;
                targetWordImage.SetNativeSize();
            });
            // Jumps to the local origin with power 10, four jumps in one second.
            Target.transform.DOLocalJump(new Vector3(0, 0, 0), 10, 4, 1).SetLoops(1).SetEase(Ease.Linear).OnComplete(() =>
            {
                if (!levelName.Equals("vn"))
                {
                    Invoke("EnterScene", 1f);
                }
            });
        }
        else
        {
            // A wrong answer leaves checks enabled and plays sound_wrong1 or sound_wrong2.
            checkEnabled = true;
            SoundManager.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[]{"sound_wrong"+UnityEngine.Random.Range(1,3) }, SoundType.Operate);
        }
    }

    private void EnterScene()
    {
        if (this == null)
        {
            return;
        }
        // Needs an object named PracticeManager in the scene.
        GameObject.Find("PracticeManager").GetComponent<PracticeManager>().EndPanel();
    }
}
