/*
 * Runs the title screen. The panel drops in, the play button rocks back and forth, and a tap flies
 * the panel up and opens the BLHXZ project and then the TownMenu scene. startBtnFlag accepts taps
 * only after the drop finishes and lets only the first tap through. The user-center button sends a
 * JSON request to the native app.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;

public class IndexController : MonoBehaviour
{
    public GameObject IndexCanvas;
    public GameObject StartBtn;
    public GameObject StartLine;
    public Button userCenter;
    private float btnAlpha;
    private bool btnRoateEnabled;

    private bool rotateFlag;
    private float rotateTime;

    private bool startBtnFlag;

    private void Start()
    {
        UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
        DontDestroyOnLoad(GameObject.Find("BtnAudio"));
        // Sets the town category so the bplay_cate statistic in EnterScene reports it.
        AppConst.cate_id = AppConst.cate_blhxz;
        startBtnFlag = false;
        btnRoateEnabled = false;
        rotateFlag = true;
        rotateTime = 0.6f;

        userCenter.onClick.AddListener(UserCenter);
        IconDownAnimation();
    }

    private void UserCenter(){
        OpenUserCenterFunc();
    }

    private void OpenUserCenterFunc()
    {
        JsonData json = new JsonData();
        json["type"] = "open_native_window";
        json["data"] = new JsonData();
        json["data"]["window_name"] = "user_center";
        json["obj_name"] = gameObject.name;
        // The native side calls back by object and method name.
        json["func_name"] = "callBackFunc";
        string jsonStr = json.ToJson();
        Debug.Log("openNativeWindow--------" + jsonStr);
        NativeManager.callNativeFunc(jsonStr);
    }

    //按钮向下动画
    private void IconDownAnimation()
    {
        // Taps are enabled only when the drop completes, so EnterScene ignores touches made during
        // the animation.
        transform.DOLocalMoveY(100, 1.5f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            startBtnFlag = true;
            btnRoateEnabled = true;
            StartCoroutine(animationFunc());
        });
    }

    //按钮向上动画
    private void IconUpAnimation()
    {
        transform.DOLocalMoveY(1600, 1).OnComplete(() =>
        {
            // ResType is set before OpenProject so the project loads town resources.
            Util.ResType = "BTown";
            UnitySingleton<GameManager>.Instance.OpenProject("BLHXZ", () =>
            {
                UnitySingleton<SoundManager>.Instance.PlaySceneSound("restownaudio", "i_homme_bkg", 1, true);
                UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownMenu", () =>
                {
                    UnitySingleton<ResLoadingManager>.Instance.HideLoadingImg();

                    UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
                });

            });

        });
    }
    //Play按钮动画
    private IEnumerator animationFunc()
    {
        // The button first turns +20°/s for 0.6 s (reaching +12°), then alternates 1.2 s at -20°/s
        // and +20°/s. It swings between about +12° and -12°, with timing depending on frame size.
        while (btnRoateEnabled)
        {
            if (rotateFlag)
            {
                if (rotateTime > 0)
                {
                    rotateTime -= Time.deltaTime;
                    StartBtn.transform.localRotation *= Quaternion.Euler(new Vector3(0, 0, 20 * Time.deltaTime));
                    StartLine.transform.localRotation *= Quaternion.Euler(new Vector3(0, 0, 20 * Time.deltaTime));
                }
                else
                {
                    rotateTime = 1.2f;
                    rotateFlag = false;
                }
            }
            else
            {
                if (rotateTime > 0)
                {
                    rotateTime -= Time.deltaTime;
                    StartBtn.transform.localRotation *= Quaternion.Euler(new Vector3(0, 0, -20 * Time.deltaTime));
                    StartLine.transform.localRotation *= Quaternion.Euler(new Vector3(0, 0, -20 * Time.deltaTime));
                }
                else
                {
                    rotateTime = 1.2f;
                    rotateFlag = true;
                }
            }
            yield return null;
        }
        yield return null;
    }

    //播放音效  进入小镇
    public void EnterScene()
    {
        // The flag is cleared on the first tap, so repeated taps cannot restart the fly-up or send
        // duplicate statistics.
        if (startBtnFlag)
        {
            startBtnFlag = false;
            // Ends the rocking coroutine's while loop on its next frame.
            btnRoateEnabled = false;
            StartBtn.GetComponent<AudioSource>().Play();
            IconUpAnimation();
            JsonData json = new JsonData();
            json["cate_id"] = AppConst.cate_id.ToString();
            NativeManager.TAStatisticFunc("bplay_cate", json);
        }
    }
}
