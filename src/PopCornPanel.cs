/*
 * Runs a pick-the-right-letter round. Start picks one random slot in selectWords for the current
 * level's letter, fills every other slot with a distinct distractor letter from the section's word
 * list, and starts a short chain of spoken prompts. Sprites load asynchronously. Each callback
 * sets a slot's image, its GameObject name and its scale. Once Target's sprite is in, Target gets
 * CheckAnswer as its collision callback. CheckAnswer compares the colliding object's name with
 * levelName, and on a match it hides the correct slot, shows popCorn, bounces Target and then
 * hands control to PracticeManager.EndPanel.
 */
using DG.Tweening;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// PopCorn玉米花
/// </summary>
public class PopCornPanel : MonoBehaviour
{
    public GameObject Target;
    public GameObject popCorn;
    public GameObject targetWord;
    public GameObject[] selectWords;
    /// <summary>
    /// Indices into wordList already used as distractors in this round, so that no two wrong slots
    /// show the same letter.
    /// </summary>
    private List<int> selectList = new List<int>();
    private List<string> wordList = new List<string>();
    private string levelName = "p";
    private string resPath = "Sprites/Level2/PopCorn/";
    private int targetIndex;
    private int audioStep = 0;
    private bool checkEnabled = true;

    // Use this for initialization
    private void Start()
    {
        resPath = "Sprites/Level" + AppConst.sec_id.ToString() + "/PopCorn/";
        // levelName is what the correct slot is named and what CheckAnswer compares against.
        levelName = Pinyin_Const.levelName;
        // Tapping Target repeats only the letter's sound, not the intro prompt.
        Target.GetComponent<Button>().onClick.AddListener(() => { RePlay(); });
        wordList = WordListInfo.GetWordList(AppConst.sec_id);
        // InitTarget must run before InitSelectPanel because it sets targetIndex, which decides
        // which slot gets the correct letter.
        InitTarget();
        InitSelectPanel();
        PlayAudio();
    }

    #region 初始化
    private void InitTarget()
    {
        // The integer Random.Range excludes its upper bound, so with 3 slots targetIndex is 0, 1
        // or 2.
        targetIndex = Random.Range(0, selectWords.Length);
        Image targetWordImage = targetWord.GetComponent<Image>();
        UnitySingleton<ResourceManager>.Instance.LoadSprite("PY" + Pinyin_Const.levelName, new string[] { "popcorn_" + levelName }, (objs) =>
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
            if (targetWordImage == null)
            {
                return;
            }
            targetWordImage.sprite = sprite;
            targetWordImage.SetNativeSize();
            // The checker is registered only after the target sprite has loaded. If the load
            // returns nothing, the round never accepts answers.
            Target.GetComponent<CollisionDetectionManager>().Init(CheckAnswer);
        });
    }

    private void InitSelectPanel()
    {
        selectList.Clear();
        for (int i = 0; i < selectWords.Length; i++)
        {
            // Exactly one slot, the one at targetIndex, gets the level's letter, and all others
            // get distractors.
            if (i == targetIndex)
            {
                InitTrueSelectWord(i);
            }
            else
            {
                InitFlaseSelectWord(i);
            }
        }
    }

    private void InitTrueSelectWord(int selectWordIndex)
    {
        Image selectWordsImage = selectWords[selectWordIndex].transform.GetChild(0).GetComponent<Image>();
        UnitySingleton<ResourceManager>.Instance.LoadSprite("PY"+Pinyin_Const.levelName, new string[] { "popcorn_" + levelName }, (objs) =>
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
            if (selectWordsImage == null)
            {
                return;
            }
            selectWordsImage.sprite = sprite;
            selectWordsImage.SetNativeSize();
            // The slot's name becomes the letter, and CheckAnswer uses that name to recognise the
            // correct slot.
            selectWords[selectWordIndex].name = levelName;
            // Restores the slot to full size once its sprite is set, so it appears only after
            // loading.
            selectWords[selectWordIndex].transform.localScale = Vector3.one;
        });
    }

    private void InitFlaseSelectWord(int selectWordIndex)
    {
        // Rerolls until it finds an index not used yet whose word is not the level's letter.
        // wordList must hold at least selectWords.Length - 1 such entries, or this loop keeps
        // spinning.
        int selectIndex = Random.Range(0, wordList.Count);
        while ((selectList.Contains(selectIndex) || wordList[selectIndex].Equals(levelName)))
        {
            selectIndex = Random.Range(0, wordList.Count);
        }
        selectList.Add(selectIndex);
        Image selectWordsImage = selectWords[selectWordIndex].transform.GetChild(0).GetComponent<Image>();
        // Distractor sprites come from the bundle named after that distractor letter, while the
        // correct one comes from the level's own bundle.
        UnitySingleton<ResourceManager>.Instance.LoadSprite("PY" + wordList[selectIndex],new string[] { "popcorn_" + wordList[selectIndex] }, (objs) =>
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
            if (selectWordsImage == null)
            {
                return;
            }
            selectWordsImage.sprite = sprite;
            selectWordsImage.SetNativeSize();
            // The distractor's name is its letter, so dropping it on Target fails the levelName
            // comparison.
            selectWords[selectWordIndex].name = wordList[selectIndex];
            selectWords[selectWordIndex].transform.localScale = Vector3.one;
        });
    }

    private void PlayAudio()
    {
        // Stops the prompt chain if Target has been destroyed, for example after the scene
        // changed.
        if (Target == null)
        {
            return;
        }
        // Step 0 passes PlayAudio as its completion callback, so when the intro ends step 1 plays
        // the letter. Step 1 passes null, which ends the chain.
        if (audioStep == 0)
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("PY"+Pinyin_Const.abSound, "popcorn", GameObject.Find("AudioClip").GetComponent<AudioSource>(), PlayAudio);
        }
        else if (audioStep == 1)
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.levelName , "letter_" + Pinyin_Const.levelName, GameObject.Find("AudioClip").GetComponent<AudioSource>(), null);
        }
        audioStep++;

    }

    private void RePlay()
    {
        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.levelName, "letter_" + Pinyin_Const.levelName, GameObject.Find("AudioClip").GetComponent<AudioSource>(), null);
        
    }
    #endregion

    #region 
    private void CheckAnswer(string checkName)
    {
        // After a correct answer checkEnabled stays false, so further collisions are ignored while
        // the success animation runs.
        if (!checkEnabled)
            return;
        if (checkName.Equals(levelName))
        {
            checkEnabled = false;
            // Random.Range(1, 4) gives 1 to 3, picking one of sound_success1 to sound_success3.
            // The wrong branch uses 1 to 2.
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "sound_success" + Random.Range(1, 4), GameObject.Find("AudioClip").GetComponent<AudioSource>(), null);
            selectWords[targetIndex].transform.localScale = Vector3.zero;
            popCorn.SetActive(true);
            // Target makes four jumps of power 10 back to its local origin over 1 second, and
            // EnterScene follows 1 second after that.
            Target.transform.DOLocalJump(new Vector3(0, 0, 0), 10, 4, 1).SetEase(Ease.Linear).SetLoops(1).OnComplete(() => {
                Invoke("EnterScene", 1.0f);
            });
        }
        else
        {
            // A wrong answer leaves checking enabled so the child can try again.
            checkEnabled = true;
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "sound_wrong" + Random.Range(1, 3), GameObject.Find("AudioClip").GetComponent<AudioSource>(), null);
        }

    }

    /// <summary>
    /// 进入指定场景
    /// </summary>
    private void EnterScene()
    {
        GameObject.Find("PracticeManager").GetComponent<PracticeManager>().EndPanel();
    }
    #endregion
}
