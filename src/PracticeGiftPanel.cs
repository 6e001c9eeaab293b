/*
 * Runs a "pick the right tongue" round. Each slot in selectWords is named levelName plus a 1-based
 * number, and one slot is chosen at random as the answer. targetWord stays hidden until its letter
 * sprite loads. Then it appears, starts a five-step spoken prompt that names the answer slot by
 * number, and registers CheckAnswer with its CollisionDetectionManager. A collision with the
 * object whose name is levelName + (targetIndex + 1) hides that slot, bounces targetWord and ends
 * the panel through PracticeManager.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 小青蛙舌头
/// </summary>
public class PracticeGiftPanel : MonoBehaviour
{
    public GameObject targetWord;
    public GameObject[] selectWords;
    private string levelName = "u";
    private string resPath = "Sprites/Level1/";
    private int targetIndex = 0;
    private int audioStep = 0;
    private bool checkEnabled = true;

    // Use this for initialization
    private void Start()
    {
        resPath = "Sprites/Level" + AppConst.sec_id.ToString() + "/";
        levelName = Pinyin_Const.levelName;
        targetWord.GetComponent<Button>().onClick.AddListener(() => { RePlay(); });
        InitTarget();
        InitSelectPanel();
    }
    #region 初始化方法
    private void InitTarget()
    {
        // With 3 slots targetIndex is 0, 1 or 2, and the matching slot name ends in targetIndex +
        // 1.
        targetIndex = Random.Range(0, selectWords.Length);
        Image targetWordImage = targetWord.GetComponent<Image>();
        // Kept hidden so no empty image shows while the sprite is loading.
        targetWord.SetActive(false);
        UnitySingleton<ResourceManager>.Instance.LoadSprite("PY"+ Pinyin_Const.levelName, new string[] { "letter_" + levelName }, (objs) =>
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
            targetWord.SetActive(true);
            // Prompts and answer checking begin only after the sprite has arrived. A failed load
            // leaves the panel silent and unanswerable.
            PlayAudio();
            targetWord.GetComponent<CollisionDetectionManager>().Init(CheckAnswer);
        });
    }

    /// <summary>
    /// 播放声音
    /// </summary>
    private void PlayAudio()
    {
        if (targetWord == null)
        {
            return;
        }
        // Steps 0 to 3 each pass PlayAudio as their completion callback, so the prompts play back
        // to back. Step 4 passes null and ends the chain.
        if (audioStep == 0)
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "gift1_1", GameObject.Find("AudioClip").GetComponent<AudioSource>(), PlayAudio);
        }
        else if (audioStep == 1)
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.levelName, "letter_" + Pinyin_Const.levelName, GameObject.Find("AudioClip").GetComponent<AudioSource>(), PlayAudio);
        }
        else if (audioStep == 2)
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "gift1_2", GameObject.Find("AudioClip").GetComponent<AudioSource>(), PlayAudio);
        }
        else if (audioStep == 3)
        {
            // The clip number is 1-based to match the slot names, so targetIndex 2 plays
            // gift_tongue3 for slot "u3" when levelName is "u".
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "gift_tongue" + (targetIndex + 1), GameObject.Find("AudioClip").GetComponent<AudioSource>(), PlayAudio);
        }
        else if (audioStep == 4)
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "gift1_3", GameObject.Find("AudioClip").GetComponent<AudioSource>(), null);
        }
        audioStep++;

    }

    /// <summary>
    /// 重复播放
    /// </summary>
    private void RePlay()
    {
        // Replay repeats only the prompt that names which tongue to pick.
        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "gift_tongue" + (targetIndex + 1), GameObject.Find("AudioClip").GetComponent<AudioSource>(), null);
    }

    private void InitSelectPanel()
    {
        for (int i = 0; i < selectWords.Length; i++)
        {
            InitSelectWord(i);
        }
    }

    private void InitSelectWord(int wordIndex)
    {
        Image wordImage = selectWords[wordIndex].GetComponent<Image>();
        // For levelName "u" and wordIndex 0 the slot is named "u1". CheckAnswer compares against
        // names in this form.
        selectWords[wordIndex].name = levelName + (wordIndex + 1);
    }
    #endregion

    #region 碰撞处理
    private void CheckAnswer(string checkName)
    {
        if (!checkEnabled)
            return;
        // Only the slot named for targetIndex counts as correct, and every other slot name falls
        // through to the wrong sound.
        if (checkName.Equals(levelName + (targetIndex + 1)))
        {
            checkEnabled = false;
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "sound_success" + Random.Range(1, 4), GameObject.Find("AudioClip").GetComponent<AudioSource>(), null);
            // Scaling the correct slot to zero hides it once it has been chosen.
            selectWords[targetIndex].transform.localScale = Vector3.zero;
            targetWord.transform.DOLocalJump(new Vector3(0, 0, 0), 10, 4, 1).SetEase(Ease.Linear).SetLoops(1).OnComplete(() => {
                // Waits 1.5 seconds after the jump finishes before ending the panel.
                Invoke("EnterScene", 1.5f);
            });
        }
        else
        {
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
