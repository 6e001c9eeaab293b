/*
 * Runs the meteor-dodging flight. One coroutine scrolls the background each frame and steps
 * audioStep through intro voice, steering, closing voice and lift-off. A second coroutine drops a
 * meteor every four seconds. The hold buttons only set leftFlag and rightFlag, which are read
 * while audioStep is 2. A progress bar fills during steering; when it is full, touchFlag turns
 * off, stopping scrolling, steering and spawning. After lift-off the next scene is picked from
 * SpaceControlManager.taskID.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class SpaceRocketFlyController : MonoBehaviour {
    private string sourcePath = "outerspacescene/outerspacesource";
    // 定义火箭速度
    private float mSpeed = 1.1f;
    public GameObject bgGO;
    public GameObject rocketGO;
    public GameObject progressGO;
    public GameObject meteorGO;
    public GameObject circleGO1;
    public GameObject circleGO2;
    private bool leftFlag = false;
    private bool rightFlag = false;
    private bool touchFlag = true;
    private GameObject rocketAllGO;
    private GameObject VelvaviaGO;
    private AudioSource _audio;
    int audioStep = 0;
    int bgCount = 0;
    // Use this for initialization
    void Start () {
        _audio = GetComponent<AudioSource>();
        VelvaviaGO = GameObject.Find("VelvaviaGO");
        rocketAllGO = GameObject.Find("RocketCanvas");
        // Lines the persistent rocket in RocketCanvas up with this scene's rocketGO position and
        // scale, so the two move together later.
        rocketAllGO.GetComponent<SpaceRocketManager>().resetPostion(rocketGO.transform.position, rocketGO.transform.localScale);
        StartCoroutine(addMeteor());
        PlayAudio("space_meteor_escape_begin");
        audioStep = 1;
        StartCoroutine(animationFunc());
    }
    IEnumerator animationFunc()
    {
        while (true)
        {
            if (touchFlag)
            {
                // Moves a fixed step each frame because it scales by fixedDeltaTime; below y
                // -12.42 the background jumps back to 0 to loop.
                if(bgGO.transform.position.y > -12.42f)
                {
                    bgGO.transform.Translate(Vector3.down * Time.fixedDeltaTime * mSpeed);
                }
                else
                {
                    bgGO.transform.position = new Vector3(bgGO.transform.position.x, 0, bgGO.transform.position.z);
                }
            }
            if(audioStep == 1)
            {
                if (!_audio.isPlaying)
                {
                    audioStep++;
                    circleGO1.SetActive(true);
                    circleGO2.SetActive(true);
                }
            }
            else if (audioStep == 2)
            {
                if (progressGO.GetComponent<Image>().fillAmount < 1)
                {
                    // At 0.06 per second, a bar starting empty takes about 16.7 seconds to fill,
                    // which sets how long the dodging lasts.
                    progressGO.GetComponent<Image>().fillAmount += Time.deltaTime * 0.06f;
                }
                else
                {
                    // Clearing touchFlag stops scrolling and steering, and ends addMeteor's loop
                    // at its next check.
                    touchFlag = false;
                    audioStep++;
                }

                if (touchFlag == true)
                {
                    // Both rockets move 5.5 units per second (1.1 × 5) and stop at x ±6.5.
                    if (leftFlag)
                    {
                        if (rocketGO.transform.position.x > -6.5f)
                        {
                            rocketGO.transform.Translate(Vector3.left * Time.deltaTime * mSpeed * 5.0f);
                            rocketAllGO.transform.Find("RocketAllGO").transform.Translate(Vector3.left * Time.deltaTime * mSpeed * 5.0f);
                        }
                    }
                    if (rightFlag)
                    {
                        if (rocketGO.transform.position.x < 6.5f)
                        {
                            rocketGO.transform.Translate(Vector3.right * Time.deltaTime * mSpeed * 5.0f);
                            rocketAllGO.transform.Find("RocketAllGO").transform.Translate(Vector3.right * Time.deltaTime * mSpeed * 5.0f);
                        }
                    }
                }
            }else if(audioStep == 3)
            {
                // Step 3 lasts a single frame: it hides the local rocket, starts the closing line
                // and moves to step 4.
                audioStep++;
                rocketGO.SetActive(false);
                PlayAudio("space_meteor_shoot_end");
            }else if (audioStep == 4)
            {
                if (!_audio.isPlaying)
                {
                    // Once the closing line stops, the persistent rocket rises 15 units per second
                    // until y 14. Step 5 then leaves this loop idle while the scene loads: taskID
                    // 1 opens SpacePlantScene, 2 opens SpacePirateScene, and any other value opens
                    // SpaceMineralScene.
                    if (rocketAllGO.transform.Find("RocketAllGO").transform.position.y < 14f)
                    {
                        rocketAllGO.transform.Find("RocketAllGO").transform.Translate(Vector3.up * Time.deltaTime * 15.0f);
                    }
                    else
                    {
                        audioStep++;
                        if (SpaceControlManager.taskID == 1)
                        {
                            Application.LoadLevel("SpacePlantScene");
                        }
                        else if (SpaceControlManager.taskID == 2)
                        {
                            Application.LoadLevel("SpacePirateScene");
                        }
                        else
                        {
                            Application.LoadLevel("SpaceMineralScene");
                        }
                    }
                }
            }
            yield return 1;
        }

    }
    public void BtnLeftDown()
    {
        // The first press during steering removes both circle hints.
        if(audioStep == 2)
        {
            if (circleGO1 != null || circleGO2 != null)
            {
                Destroy(circleGO1);
                Destroy(circleGO2);
            }
        }
        // Pressing one direction clears the other, so both flags are never set at once; releasing
        // clears only its own flag.
        leftFlag = true;
        rightFlag = false;
    }

    public void BtnLeftUp()
    {
        leftFlag = false;
    }

    public void BtnRightDown()
    {
        if (audioStep == 2)
        {
            if (circleGO1 != null || circleGO2 != null)
            {
                Destroy(circleGO1);
                Destroy(circleGO2);
            }
        }
        rightFlag = true;
        leftFlag = false;
    }

    public void BtnRightUp()
    {
        rightFlag = false;
    }
    IEnumerator addMeteor()
    {
        // touchFlag is checked only before each four-second wait, so one more meteor can spawn
        // after the bar fills.
        while (touchFlag)
        {
            yield return new WaitForSeconds(4f);
            // Integer Random.Range excludes its upper bound, so x is a whole number from -6 to 5
            // and the sprite index runs from 1 to 7, as in ys_03.
            float x = UnityEngine.Random.Range(-6, 6);
            Vector3 pos = new Vector3(x, 8.21f, 0f);
            GameObject meteor = Instantiate(meteorGO, pos, meteorGO.transform.rotation, transform.parent);
            int index = UnityEngine.Random.Range(1, 8);
            InitSprite(TownSceneNameManager.GetBundleName(), "ys_0" + index, meteor);
            meteor.GetComponent<SpaceRocketFlyMeteor>().isShoot = true;
        }
        yield return null;
    }
    void PlayAudio(string audioName)
    {
        UnitySingleton<SoundManager>.Instance.PlaySound(TownSceneNameManager.GetBundleName(), audioName, _audio);
    }
    private void InitSprite(string abName, string assetName, GameObject go)
    {
        // Loading is asynchronous; the callback skips an empty result, a non-sprite asset or a
        // destroyed controller.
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
            if(this == null)
            {
                return;
            }
            go.GetComponent<Image>().sprite = sp;
            go.GetComponent<Image>().SetNativeSize();
        });
    }

    public void homeFunc()
    {
        // RocketCanvas outlives scene loads, so it and the character are destroyed before the menu
        // opens.
        VelvaviaGO.GetComponent<SpaceVelvaviaManager>().DestroySelf();
        Destroy(rocketAllGO);
        UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownMenu", () => UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false));
    }
}
