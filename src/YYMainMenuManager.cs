/*
 * Drives the top-level English menu. Start copies the inspector's englishType into the static
 * Yingyu_Const.englishType and shows either the home object or the user-center button depending on
 * it. It starts the menu music, wires the buttons and starts two endless animation coroutines.
 * Each course button sets Util.SubjectType, sends a "bplay_cate" statistic, shows Loading and
 * opens a scene. The user-center button stops the scene sound and sends a native window command.
 * The native reply comes back by name to callBackFunc, which stores userId and restarts the music.
 */
using System.Collections;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;

public class YYMainMenuManager : MonoBehaviour
{
    /// <summary>
    /// Static, so it persists across scene loads; it is written only by callBackFunc when a
    /// "callBackUnity" reply arrives.
    /// </summary>
    public static string userId = "";

    public Yingyu_Const.EnglishType englishType;   //自然拼读英文版

    public Button[] menuBtns;

    public Button usercenterBtn;

    public AudioSource btnClickAudio;

    public GameObject[] letters;
    public SkeletonGraphic skeletonGraphic;

    public GameObject Loading;

    public GameObject home;
    
    void Start ()
    {
        // The value must be copied into the static field before the check below reads it. Because
        // the field is static, the choice also outlives this scene.
        Yingyu_Const.englishType = englishType;
        // Exactly one of the two is hidden: Phonics hides home, and every other type hides the
        // user-center button.
        if (Yingyu_Const.englishType == Yingyu_Const.EnglishType.Phonics)
        {
            home.SetActive(false);
        }
        else
        {
            usercenterBtn.gameObject.SetActive(false);
        }
        SoundManager.Instance.PlayBackSound("YY" + Yingyu_Const.abSound, "bgm_general");
        // menuBtns needs at least two entries.
        menuBtns[0].onClick.AddListener(EnterEnglish1);
        menuBtns[1].onClick.AddListener(EnterEnglish2);
        usercenterBtn.onClick.AddListener(UserCenter);
        StartCoroutine(LetterJump());
        StartCoroutine(MonsterAnimation());
    }


    /// <summary>
    /// Loops until the object is destroyed or its coroutines are stopped, making one letter jump
    /// every 1.5 seconds.
    /// </summary>
    IEnumerator LetterJump()
    {
        while (true)
        {
            LetterAnimation();
            yield return new WaitForSeconds(1.5f);
        }
    }

    private int letterIndex;
    /// <summary>
    /// Redraws until the index differs from the previous one, so the same letter never jumps twice
    /// in a row. letterIndex starts at 0, so the first jump never uses letter 0. For example, with
    /// 5 letters and a previous index of 2, a draw of 2 is thrown away and redrawn.
    /// </summary>
    void LetterAnimation()
    {
        int index = Random.Range(0, letters.Length);
        while (index ==  letterIndex)
        {
            index = Random.Range(0, letters.Length);
        }
        letterIndex = index;
        // The jump targets the letter's own current position, with a height of 20, 2 bounces and 1
        // second. The letter therefore lands where it started, and each jump finishes before the
        // next 1.5 second tick.
        letters[letterIndex].transform.DOLocalJump(letters[letterIndex].transform.localPosition, 20f, 2, 1).SetEase(Ease.Linear);
    }


    /// <summary>
    /// Each SetAnimation is non-looping, so waiting for completion gives a fixed cycle: standby,
    /// standby, fail, repeated.
    /// </summary>
    IEnumerator MonsterAnimation()
    {
        Spine.AnimationState animationState = skeletonGraphic.AnimationState;

        while (true)
        {
            Spine.TrackEntry trackEntry = animationState.SetAnimation(0, "monster_standby", false);
            yield return new Spine.Unity.WaitForSpineAnimationComplete(trackEntry);
            trackEntry = animationState.SetAnimation(0, "monster_standby", false);
            yield return new Spine.Unity.WaitForSpineAnimationComplete(trackEntry);
            trackEntry = animationState.SetAnimation(0, "monster_fail", false);
            yield return new Spine.Unity.WaitForSpineAnimationComplete(trackEntry);
        }
    }
    /// <summary>
    /// The scene callback only hides the left/right images; the scene name and the subject are what
    /// set this button apart from EnterEnglish2.
    /// </summary>
    private void EnterEnglish1()
    {
        btnClickAudio.Play();
        Util.SubjectType = Util.Subject.YY;
        JsonData data = new JsonData();
        data["cate_id"] = AppConst.cate_id.ToString();
        NativeManager.TAStatisticFunc("bplay_cate", data);
        Loading.SetActive(true);
        LoadSceneManager.Instance.OpenScene("YYMenuScene", () =>
        {
            ResLoadingManager.Instance.ShowLRImage(false, false);
        });
    }

    private void EnterEnglish2()
    {
        btnClickAudio.Play();
        Util.SubjectType = Util.Subject.SW;
        JsonData data = new JsonData();
        data["cate_id"] = AppConst.cate_id.ToString();
        NativeManager.TAStatisticFunc("bplay_cate", data);
        Loading.SetActive(true);
        LoadSceneManager.Instance.OpenScene("SightWordsMenu", () =>
        {
            ResLoadingManager.Instance.ShowLRImage(false, false);
        });
    }

    void UserCenter()
    {
        btnClickAudio.Play();
        OpenUserCenterFunc();
    }

    /// <summary>
    /// The scene sound is stopped here and restarted only when the "callBackUnity" reply reaches
    /// callBackFunc.
    /// </summary>
    private void OpenUserCenterFunc()
    {
        SoundManager.Instance.StopSceneSound();
        JsonData cmdJson = new JsonData
        {
            ["type"] = "open_native_window",
            ["data"] = new JsonData()
        };

        cmdJson["data"]["window_name"] = "user_center";
        // obj_name and func_name tell the native side which GameObject and method should receive
        // the reply.
        cmdJson["obj_name"] = gameObject.name;
        cmdJson["func_name"] = "callBackFunc";
        string cmd = cmdJson.ToJson();
        Debug.Log("openNativeWindow--------" + cmd);
        NativeManager.callNativeFunc(cmd);
    }

    /// <summary>
    /// The cheap Contains check runs before parsing. Only a reply whose "type" is "callBackUnity"
    /// changes state; any other reply is only logged.
    /// </summary>
    private void callBackFunc(string content)
    {
        Debug.Log("CallBack------------" + content);
        if (content != null)
        {
            if (content.Contains("type"))
            {
                JsonData result = JsonMapper.ToObject(content);
                if (result != null)
                {
                    Debug.Log("Json");
                    if ("callBackUnity".Equals((string)result["type"]))
                    {
                        userId = (string)result["userId"];
                        SoundManager.Instance.PlayBackSound("YY" + Yingyu_Const.abSound, "bgm_general");
                    }
                }
            }
        }

    }

    /// <summary>
    /// Sends the same command shape as OpenUserCenterFunc, but with window "backToCourse" and
    /// without stopping the scene sound. Its replies go to the same callBackFunc.
    /// </summary>
    public void BackToCourse() {
        JsonData cmdJson = new JsonData
        {
            ["type"] = "open_native_window",
            ["data"] = new JsonData()
        };

        cmdJson["data"]["window_name"] = "backToCourse";
        cmdJson["obj_name"] = gameObject.name;
        cmdJson["func_name"] = "callBackFunc";
        string cmd = cmdJson.ToJson();
        Debug.Log("openNativeWindow--------" + cmd);
        NativeManager.callNativeFunc(cmd);
    }
}
