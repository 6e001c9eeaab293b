using UnityEngine;

/// <summary>
/// Cleaning step of a dig site (ice, ground, desert): the tweezers carry each stone off the bone to
/// the barrel (NieziMoveController, StoneActionController raise stoneCount). The hint hand shows
/// after the opening line until the tweezers are first touched; once every stone is gone the site
/// is marked done and the lab opens again after the closing line.
/// </summary>
public class CleanBoneManager : MonoBehaviour
{
    public bool handMoveFlag;
    public int stoneCount;
    public GameObject handGO;
    private int stoneNum;
    private bool endFlag;
    private AudioSource audio;

    void Start()
    {
        audio = GetComponent<AudioSource>();
        stoneCount = 0;
        handMoveFlag = false;
        // The stones wait on the cleaning table under the name NieziMoveController picks up.
        foreach (Transform child in GameObject.Find("CleanTableGO").transform)
        {
            if (child.name == "StoneGO")
            {
                stoneNum++;
            }
        }
        playAudio("Audio/konglong/kaogu_clean_begin");
    }

    void Update()
    {
        if (handGO.activeSelf != handMoveFlag)
        {
            handGO.SetActive(handMoveFlag);
        }
        if (!endFlag && stoneCount == stoneNum)
        {
            endFlag = true;
            handMoveFlag = false;
            if (WorkRoomController.sceneFlag == 1)
            {
                WorkRoomController.iceFlag = true;
            }
            else if (WorkRoomController.sceneFlag == 2)
            {
                WorkRoomController.groundFlag = true;
            }
            else
            {
                WorkRoomController.desertFlag = true;
            }
            BonePuzzleManager.BonePuzzleCount++;
            playAudio("Audio/konglong/kaogu_clean_done");
        }
    }

    public void playAudio(string clipname)
    {
        string audioName = clipname.Substring(clipname.LastIndexOf("/") + 1);
        UnitySingleton<SoundManager>.Instance.PlaySound(TownSceneNameManager.GetBundleName(), audioName, audio, HandleAudioCallBack);
    }

    private void HandleAudioCallBack()
    {
        if (this == null) return;
        if (endFlag)
        {
            UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownDinosaur1", () =>
            {
                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
            });
        }
        else if (stoneCount == 0)
        {
            // The opening line has ended: the hand shows the way until the tweezers are touched.
            handMoveFlag = true;
            handGO.GetComponent<FingerMoveController>()._moveFlag = true;
        }
    }
}
