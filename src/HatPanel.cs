/*
 * Runs one hat round. On start it picks a random index into selectWords as the target and loads
 * the target letter's sprite in the background, showing the target only if that load succeeds. It
 * also renames every choice to levelName plus a 1-based number. PlayAudio passes itself as the
 * completion callback of each sound, so audioStep walks through four clips and then stops. The
 * target's CollisionDetectionManager reports the name of whatever touches it to CheckAnswer. A
 * match moves the chosen choice's sprite onto wordHat and hides that choice, plays a jump, and a
 * second later ends the panel through PracticeManager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HatPanel : MonoBehaviour
{

    /// <summary>
    /// The default is replaced in Start by Pinyin_Const.levelName; with a 1-based index it forms
    /// choice names such as "i1" and "i2".
    /// </summary>
    string levelName = "i";

    string resPath = "Sprites/Level1/";

    public GameObject targetWord;

    public GameObject wordHat;

    public GameObject[] selectWords;

    /// <summary>
    /// Zero-based index into selectWords; choice names and clip keys use targetIndex + 1.
    /// </summary>
    int targetIndex;

    /// <summary>
    /// Cleared on a correct answer so further collisions are ignored while the win sequence runs.
    /// </summary>
    bool checkEnabled = true;

    /// <summary>
    /// Counts PlayAudio calls. Steps 0 to 2 pass PlayAudio as the completion callback so the next
    /// step follows; step 3 passes null, which ends the chain.
    /// </summary>
    int audioStep;

    // Use this for initialization
    void Start()
    {
        resPath = "Sprites/Level" + AppConst.sec_id + "/";
        levelName = Pinyin_Const.levelName;
        targetWord.GetComponent<Button>().onClick.AddListener(
                () =>
                {
                    RePlay();
                }
            );
        InitTarget();
        InitSelectPanel();

        PlayAudio();
    }

    void InitTarget()
    {
        // The integer Range excludes its maximum, so with 4 choices targetIndex is 0 to 3; index 2
        // means the choice named levelName + "3".
        targetIndex = UnityEngine.Random.Range(0, selectWords.Length);

        Debug.Log("letter_" + levelName);
        Image targetWordImage = targetWord.GetComponent<Image>();
        // Kept hidden until the sprite arrives, so the image never appears with a stale sprite or
        // size.
        targetWord.SetActive(false);
        UnitySingleton<ResourceManager>.Instance.LoadSprite("PY" + Pinyin_Const.levelName, new[]
                                                                   {
                                                                        "letter_" + levelName
                                                                    }, delegate (UnityEngine.Object[] objs) {
                                                                      
                                                                      Debug.Log("letter_" + levelName);

                                                                         // Each failure case returns early, leaving the
                                                                         // target hidden.
                                                                         if (objs.Length == 0 )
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
                                                                    });
        // Registered at once, without waiting for the sprite load to finish.
        targetWord.GetComponent<CollisionDetectionManager>().Init(CheckAnswer);
    }


    void InitSelectPanel()
    {
        for (int i = 0; i < selectWords.Length; i++)
        {
            // This name format is what CheckAnswer compares against: with levelName "i" and four
            // choices the names are "i1" to "i4".
            selectWords[i].name = (levelName + (i + 1));
        }
    }

    void PlayAudio()
    {
        if (targetWord == null)
        {
            return;
        }

        // Trace: step 0 plays hat1_1 from the abSound bundle; its completion runs step 1 (the
        // letter clip), then step 2 (hat1_2), then step 3 (the target's tong_ clip, with no
        // callback).
        if (audioStep == 0)
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "hat1_1", GameObject.Find("AudioClip").GetComponent<AudioSource>(), PlayAudio);
        }else if(audioStep == 1)
        {
             UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.levelName, "letter_" + Pinyin_Const.levelName, GameObject.Find("AudioClip").GetComponent<AudioSource>(), PlayAudio);
        }else if(audioStep == 2)
        {
             UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "hat1_2", GameObject.Find("AudioClip").GetComponent<AudioSource>(), PlayAudio);
        }else if(audioStep == 3)
        {
             UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.levelName, "tong_" + Pinyin_Const.levelName + (targetIndex + 1), GameObject.Find("AudioClip").GetComponent<AudioSource>(), null);
        }

        // Runs after every call, so calls past step 3 play nothing but still increase the count.
        audioStep++;
    }

    void RePlay()
    {
         // The same clip as audio step 3, so a tap on the target repeats the target's sound.
         UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.levelName, "tong_" + Pinyin_Const.levelName + (targetIndex + 1), GameObject.Find("AudioClip").GetComponent<AudioSource>(), null);
    }

    void CheckAnswer(string checkName)
    {
        if (!checkEnabled)
        {
            return;
        }

        // Example: with levelName "i" and targetIndex 1, only "i2" counts as correct.
        if (checkName.Equals(levelName + (targetIndex + 1)))
        {
            checkEnabled = false;
            // Range(1, 4) picks sound_success1 to sound_success3.
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "sound_success" + UnityEngine.Random.Range(1, 4), GameObject.Find("AudioClip").GetComponent<AudioSource>(), null);

            // Scaling to zero hides the chosen option in place while its sprite is copied onto
            // wordHat.
            selectWords[targetIndex].transform.localScale = Vector3.zero;
            wordHat.GetComponent<Image>().sprite = selectWords[targetIndex].GetComponent<Image>().sprite;
            wordHat.GetComponent<Image>().SetNativeSize();
            wordHat.SetActive(true);

            // Jumps to the local origin with power 10, 4 jumps, over 1 second; on completion,
            // Invoke calls EnterScene by name one second later.
            targetWord.transform.DOLocalJump(new Vector3(0, 0, 0), 10, 4, 1).SetEase(Ease.Linear).SetLoops(1).OnComplete(
                    () =>
                    {
                        Invoke("EnterScene", 1);
                    }
                );
        }
        else
        {
            // A wrong answer leaves checking on so the player can try again; Range(1, 3) picks
            // sound_wrong1 or sound_wrong2.
            checkEnabled = true;
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "sound_wrong" + UnityEngine.Random.Range(1, 3), GameObject.Find("AudioClip").GetComponent<AudioSource>(), null);
        }
    }

    void EnterScene()
    {
        // The manager is found by GameObject name at the moment the panel ends.
        GameObject.Find("PracticeManager").GetComponent<PracticeManager>().EndPanel();
    }
}
