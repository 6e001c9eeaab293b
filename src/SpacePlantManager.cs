/*
 * Runs the plant stage of the space scene: it places the shared Velvavia character, starts looping
 * background music and an opening voice line, and adds a plant to each of the three plant objects.
 * A step counter ties voice lines to the character's actions. Each PlayAudio call advances the
 * counter and starts action 1. The sound callback, on steps 1 and 3, advances it again and starts
 * action 2. homeFunc leaves for the menu, and enterNextScene leaves for the flag scene.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class SpacePlantManager : MonoBehaviour {
    private string sourcePath = "outerspacescene/outerspacesource";
    public int pickCount = 0;
    public int hadPickCount = 0;
    public GameObject touchImg;
    public GameObject circleGO;
    public GameObject plantGO1;
    public GameObject plantGO2;
    public GameObject plantGO3;
    private AudioSource _audio;
    private GameObject VelvaviaGO;
    private GameObject rocketAllGO;
    int audioStep = 0;
    void Awake()
    {
        _audio = transform.GetComponent<AudioSource>();
        UnitySingleton<SoundManager>.Instance.PlaySceneSound("restownaudio", "i_cake_bkg", 1.0f, true);
    }
    // Use this for initialization
    void Start () {
        rocketAllGO = GameObject.Find("RocketCanvas");
        VelvaviaGO = GameObject.Find("VelvaviaGO");
        // The character is found by name rather than wired in, then moved and scaled for this
        // stage.
        VelvaviaGO.GetComponent<SpaceVelvaviaManager>().resetPostion(new Vector3(-820, -550f, 0f), new Vector3(100f, 100f, 100f));
        // Must come after the Find above, because PlayAudio drives VelvaviaGO's actions.
        PlayAudio("space_plant_begin");
        StartCoroutine(animationFunc());
        plantGO1.GetComponent<SpacePlantController>().addPlant();
        plantGO2.GetComponent<SpacePlantController>().addPlant();
        plantGO3.GetComponent<SpacePlantController>().addPlant(); ;
    }
    IEnumerator animationFunc()
    {
        while (true)
        {
            yield return null;
        }
    }
    public void PlayAudio(string audioName)
    {
        UnitySingleton<SoundManager>.Instance.PlaySound(TownSceneNameManager.GetBundleName(), audioName, _audio, HandleAudioCallBack);
        // Start's call takes the counter from 0 to 1, and a second call takes it from 2 to 3;
        // these are the two values HandleAudioCallBack acts on.
        audioStep++;
        VelvaviaGO.GetComponent<SpaceClothManager>().actFunc(1);
    }
    void HandleAudioCallBack()
    {
        // Unity's == treats a destroyed component as null, so a callback arriving after this
        // object is gone does nothing.
        if (this == null)
        {
            return;
        }
        if (audioStep == 1)
        {
            audioStep++;
            touchImg.SetActive(false);
            circleGO.SetActive(true);
            VelvaviaGO.GetComponent<SpaceClothManager>().actFunc(2);
        }else if(audioStep == 3)
        {
            audioStep++;
            VelvaviaGO.GetComponent<SpaceClothManager>().actFunc(2);
        }
    }
    public IEnumerator enterNextScene()
    {
        yield return new WaitForSeconds(1f);
        UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownSpaceFlag", () => UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true));
        yield return null;
    }
    public void homeFunc()
    {
        // RocketCanvas is kept across scene loads by SpaceRocketManager, so it and the character
        // are destroyed here before the menu opens. A taskCount of 0 logs progress2, and any other
        // value logs progress3.
        VelvaviaGO.GetComponent<SpaceVelvaviaManager>().DestroySelf();
        Destroy(rocketAllGO);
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
