/*
 * Entry screen with three buttons: one opens the native video list, one opens the native user
 * center, and one loads the RZK project before moving to the CardCongMenu scene. Awake sets the
 * shared category and resource type before Start runs. A statistics event is sent only on the
 * first Start while the app runs, tracked by a static flag. Two endless scale tweens make the
 * video and game buttons pulse. Opening a native window stops scene music, and the native reply
 * restarts it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;

//显示视频列表界面和闯关界面
public class CardCongIndex : MonoBehaviour
{
    /// <summary>
    /// Static, so it stays false for every later load of this scene until the app restarts.
    /// </summary>
    public static bool isFirstEnter = true;

    public Button videoBtn;
    public Button gameBtn;
    public Button userBtn;

    void Awake(){
        AppConst.cate_id = AppConst.cate_rzk;
        Util.ResType = "CardCong";
    }

    void Start()
    {
        UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false,false);
        videoBtn.onClick.AddListener(() => {
            OpenNativeWindow("video_list");
        });
        userBtn.onClick.AddListener(()=>{
            OpenNativeWindow("user_center");
        });
        gameBtn.onClick.AddListener(EnterScene);

        //统计进入，游戏首界面
        if(isFirstEnter) {
            isFirstEnter = false;
            JsonData json = new JsonData();
            json["cate_id"] = AppConst.cate_id.ToString();
            NativeManager.TAStatisticFunc("bplay_cate", json);
        }

        BtnAnimation();
    }

    /// <summary>
    /// Music stops here and resumes in NativeCallBackFunc when the cb_open_native_window reply
    /// arrives.
    /// </summary>
    void OpenNativeWindow(string windowName){
        //停掉背景音乐
		UnitySingleton<SoundManager>.Instance.StopSceneSound();

        JsonData json = new JsonData();
        json["type"] = "open_native_window";
        json["data"] = new JsonData();
        json["data"]["window_name"] = windowName;
        // cate_id is sent as a number here, unlike the string form used in lock requests.
        json["data"]["cate_id"] = AppConst.cate_id;
        json["obj_name"] = gameObject.name;
        json["func_name"] = "NativeCallBackFunc";

        String jsonStr = json.ToJson();
        Debug.Log("openNativeWindow--------"+jsonStr);
        NativeManager.callNativeFunc(jsonStr);
    }

    /// <summary>
    /// The click sound and scene change run only inside OpenProject's callback, after the project
    /// has been opened.
    /// </summary>
    void EnterScene(){
		UnitySingleton<GameManager>.Instance.OpenProject("RZK", () => {
			UnitySingleton<SoundManager>.Instance.PlaySound("RZKSounds", new string[] { "btn" }, SoundType.Effect, false, null);
			UnitySingleton<LoadSceneManager>.Instance.OpenScene("CardCongMenu", () => {
				UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
			});
		});
    }

    /// <summary>
    /// Each sequence spans two 1-second steps, and Yoyo with -1 loops plays it forward and then
    /// backward forever, so one full pulse lasts 4 seconds.
    /// </summary>
    void BtnAnimation() {
        Sequence seq = DOTween.Sequence();
        seq.Append(videoBtn.transform.DOScaleX(1.1f, 1.0f).SetEase(Ease.Linear)); 
        seq.Join(videoBtn.transform.DOScaleY(0.9f, 1.0f).SetEase(Ease.Linear));
        seq.Append(videoBtn.transform.DOScaleX(0.9f, 1.0f).SetEase(Ease.Linear)); 
        seq.Join(videoBtn.transform.DOScaleY(1.0f, 1.0f).SetEase(Ease.Linear));
        seq.SetLoops(-1,LoopType.Yoyo).SetEase(Ease.Linear);

        Sequence seq1 = DOTween.Sequence();
        // The game button uses the same timings with X and Y swapped, so it squashes opposite to
        // the video button.
        seq1.Append(gameBtn.transform.DOScaleY(1.0f, 1.0f).SetEase(Ease.Linear)); 
        seq1.Join(gameBtn.transform.DOScaleX(0.9f, 1.0f).SetEase(Ease.Linear));
        seq1.Append(gameBtn.transform.DOScaleY(0.9f, 1.0f).SetEase(Ease.Linear)); 
        seq1.Join(gameBtn.transform.DOScaleX(1.1f, 1.0f).SetEase(Ease.Linear));
        seq1.SetLoops(-1,LoopType.Yoyo).SetEase(Ease.Linear);
    }

    void NativeCallBackFunc(String content){
        Debug.Log("CallBack------------"+content);
        if(content!=null && content.Contains("type")){
            JsonData data = JsonMapper.ToObject(content);
            if(data != null){
                Debug.Log("Json");
                if("cb_open_native_window".Equals((string)data["type"])){
                    UnitySingleton<SoundManager>.Instance.PlaySound("RZKSounds", new string[] { "background" }, SoundType.Scene, true, null);
                }
            }
        }
    }
}
