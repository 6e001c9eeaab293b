/*
 * Runs the rocket build stage from assembly to launch. puzzleCountFUnc counts placed pieces and
 * reveals the rocket and colour list at the fourth. configDraw ends painting. audioStep is
 * advanced by these calls and by the voice callback, and it lets animationFunc walk the character
 * to the centre. numFunc then plays a countdown, the rocket shakes for 1.5 seconds, and it flies
 * up before the meteor scene opens. animationFunc runs every frame, acting on whichever of
 * moveFlag, audioStep 4, numScaleFlag and isReady is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class SpaceRocketPuzzleManager : MonoBehaviour
{
    private string sourcePath = "outerspacescene/outerspacesource";
    public GameObject rocketShadowGO;
    public GameObject rocketGO;
    public GameObject rocketAllGO;
    public GameObject rocketSV;
    public GameObject colorSV;
    public GameObject okBtn;
    public GameObject numGO;
    public GameObject jiaziGO;
    public GameObject fireGO;
    public GameObject FXGO;
    public GameObject TouchImg;
    public GameObject brushTag;
    public GameObject circleGO;
    private int drawCount = 0;
    int numCount = 5;
    int puzzleCount = 0;
    AudioSource _audio;
    bool moveFlag = false;
    GameObject VelvaviaGO;
    int readyStep = 1;
    GameObject rocketAll;
    int audioStep = 0;
    bool numScaleFlag;
    bool isReady = false;
    float timer;
    void Start()
    {
        _audio = GetComponent<AudioSource>();
        rocketAll = GameObject.Find("RocketCanvas");

        VelvaviaGO = GameObject.Find("VelvaviaGO");
        // Shifts the shared character 200 local units left, keeping its scale.
        VelvaviaGO.GetComponent<SpaceVelvaviaManager>().resetPostion(new Vector3(VelvaviaGO.transform.localPosition.x - 200, VelvaviaGO.transform.localPosition.y, VelvaviaGO.transform.localPosition.z), VelvaviaGO.transform.localScale);
        StartCoroutine(animationFunc());
    }
    IEnumerator animationFunc()
    {
        while (true)
        {
            // moveFlag is checked first, so the step 4 walk does not run during lift-off.
            if (moveFlag)
            {
                // Climbs 15 units per second until y 14; clearing moveFlag makes the meteor scene
                // open only once.
                if (rocketAllGO.transform.position.y < 14f)
                {
                    rocketAllGO.transform.Translate(Vector3.up * Time.deltaTime * 15.0f);
                }
                else
                {
                    moveFlag = false;
                    UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownSpaceRocketMeteor", () => UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true));
                }
            }
            else if (audioStep == 4)
            {
                // Moves toward world (0, 0) at 15 units per second and shrinks by 10 on each axis
                // per frame while x scale is over 10. Within 0.1 of x 0, the character is hidden
                // by zero scale and the countdown starts.
                if (Mathf.Abs(VelvaviaGO.transform.position.x - 0) > 0.1f)
                {
                    VelvaviaGO.transform.position = Vector3.MoveTowards(VelvaviaGO.transform.position, new Vector3(0, 0, VelvaviaGO.transform.position.z), Time.deltaTime * 15.0f);
                    if (VelvaviaGO.transform.localScale.x > 10)
                    {
                        VelvaviaGO.transform.localScale -= new Vector3(10, 10, 10);
                    }
                }
                else
                {
                    audioStep++;
                    VelvaviaGO.transform.localScale = Vector3.zero;
                    numGO.SetActive(true);
                    numGO.transform.localScale = Vector3.zero;
                    numScaleFlag = true;
                    Invoke("numFunc", 1.0f);
                    PlayAudio("space_rocket_54321");
                }
            }

            if (numScaleFlag)
            {
                // The number grows 0.05 per frame from zero after each swap. numCount never drops
                // below 1, so growth lasts until numFunc clears numScaleFlag.
                if (numCount > 0)
                {
                    numGO.transform.localScale += new Vector3(0.05f, 0.05f, 0.05f);
                }
            }

            // For the first 1.5 seconds the rocket shakes diagonally by 0.01 per frame, turning at
            // x 0.02 and -0.02. After that the effect is swapped for the fire and moveFlag starts
            // the climb.
            if (isReady)
            {
                timer += Time.deltaTime;
                if (timer < 1.5f)
                {
                    if (readyStep == 1)
                    {
                        if (rocketAllGO.transform.position.x < 0.02f)
                        {
                            rocketAllGO.transform.position += new Vector3(0.01f, 0.01f, 0);
                        }
                        else
                        {
                            readyStep = 2;
                        }
                    }
                    else
                    {
                        if (rocketAllGO.transform.position.x > -0.02f)
                        {
                            rocketAllGO.transform.position -= new Vector3(0.01f, 0.01f, 0);
                        }
                        else
                        {
                            readyStep = 1;
                        }
                    }
                }
                else
                {
                    isReady = false;
                    moveFlag = true;
                    FXGO.SetActive(false);
                    fireGO.SetActive(true);
                }
            }
            yield return 1;
        }

    }
    public void puzzleCountFUnc()
    {
        // Calls after the fourth piece leave the count at 4, so the reveal below runs again on
        // each one.
        if (puzzleCount < 4)
        {
            puzzleCount++;
        }

        if (puzzleCount == 4)
        {
            rocketGO.SetActive(true);
            Destroy(rocketShadowGO);
            rocketSV.GetComponent<SVMoveController>().leftOrright = false;
            TouchImg.SetActive(true);
            colorSV.SetActive(true);
            VelvaviaGO.GetComponent<SpaceClothManager>().actFunc(1);
            PlayAudio("space_rocket_puzzle_end");
            // Step 1 makes the next voice callback swap the touch hint for the circle hint.
            audioStep = 1;
        }
    }
    public void drawCountFunc()
    {
        // Only shows the OK button; confirming happens in configDraw.
        okBtn.SetActive(true);
    }
    public void configDraw()
    {
        UnityEngine.Object.Destroy(okBtn);
        UnityEngine.Object.Destroy(brushTag);
        UnityEngine.Object.Destroy(colorSV);
        // Removing the draw component ends painting. The increment takes audioStep from 2 to 3, so
        // the end line's callback moves it to 4 and starts the walk.
        UnityEngine.Object.Destroy(rocketGO.GetComponent<SpaceRokectDrawController>());
        VelvaviaGO.GetComponent<SpaceClothManager>().actFunc(1);
        PlayAudio("space_rocket_end");
        audioStep++;
    }

    //数字动画
    private void numFunc()
    {
        // numCount starts at 5, so calls one second apart load rocketNum_4, 3, 2 and 1. The fifth
        // call, with numCount 1, removes numGO and jiaziGO, shows the effect, plays the fire sound
        // and sets isReady.
        if (numCount > 1)
        {
            numCount--;
            numGO.transform.localScale = Vector3.zero;
            InitSprite(TownSceneNameManager.GetBundleName(), "rocketNum_" + numCount, numGO);
            Invoke("numFunc", 1.0f);
        }
        else
        {
            numScaleFlag = false;
            Destroy(numGO);
            Destroy(jiaziGO);
            FXGO.SetActive(true);
            PlayAudio("space_rocket_fire");
            isReady = true;
        }
    }
    private void InitSprite(string abName, string assetName, GameObject go)
    {
        // The callback skips an empty result, a non-sprite asset or a destroyed manager.
        UnitySingleton<ResourceManager>.Instance.LoadSprite(abName, new string[1] { assetName }, (UnityEngine.Object[] objs) =>
        {
            if (objs.Length == 0)
            {
                return;
            }
            Sprite sp = objs[0] as Sprite;
            if (sp == null)
            {
                return;
            }
            if (this == null)
            {
                return;
            }
            go.GetComponent<UnityEngine.UI.Image>().sprite = sp;
            go.GetComponent<UnityEngine.UI.Image>().SetNativeSize();
        });
    }

    void PlayAudio(string audioName)
    {
        UnitySingleton<SoundManager>.Instance.PlaySound(TownSceneNameManager.GetBundleName(), audioName, _audio, HandleAudioCallBack);
    }
    //播放语音回调
    private void HandleAudioCallBack()
    {
        // A destroyed manager reads as null in Unity, so late callbacks are ignored. Only steps 1
        // and 3 react, each advancing to the next even step.
        if (this == null)
        {
            return;
        }
        if (audioStep == 1)
        {
            audioStep++;
            TouchImg.SetActive(false);
            circleGO.SetActive(true);
            VelvaviaGO.GetComponent<SpaceClothManager>().actFunc(2);
        }
        else if (audioStep == 3)
        {
            audioStep++;
            VelvaviaGO.GetComponent<SpaceClothManager>().actFunc(2);
        }
    }
    IEnumerator rocketMove()
    {
        bool upFlag = true;
        Vector3 targetPos = new Vector3(rocketAllGO.transform.position.x, Screen.height / 100, rocketAllGO.transform.position.z);
        while (upFlag)
        {
            if (rocketAllGO.transform.position.y < Screen.height / 100)
            {
                rocketAllGO.transform.position = Vector3.MoveTowards(rocketAllGO.transform.position, targetPos, Time.deltaTime * 15 / 200);
            }
            else
            {
                upFlag = false;
            }
        }
        yield return null;
    }

    public void homeFunc()
    {
        // RocketCanvas is kept across loads, so it is destroyed with the character before the menu
        // opens. A taskCount of 0 logs progress2, and any other value logs progress3.
        VelvaviaGO.GetComponent<SpaceVelvaviaManager>().DestroySelf();
        Destroy(rocketAll);
        if (SpaceControlManager.taskCount == 0)
        {
            NativeManager.StatisticFunc("BackClick", "progress2");
        }
        else
        {
            NativeManager.StatisticFunc("BackClick", "progress3");
        }
        UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownMenu", () => UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false));
    }
}
