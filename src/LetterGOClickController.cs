/*
 * Handles one tap on a findable object: plays the letter's pronunciation, reports SceneStep2 once
 * through the panel's startClick flag, stops the object's scaling and starts its rotate and move
 * animations. When the move reports true, the component removes itself and asks the panel to drop
 * the object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// select go 物体
public class LetterGOClickController : MonoBehaviour, IPointerDownHandler
{

    /// <summary>
    /// Cleared on the first tap and never set again here, so later taps do nothing.
    /// </summary>
    private bool clickEnabled = true;

    public void OnPointerDown(PointerEventData data)
    {
        if (clickEnabled)
        {
            clickEnabled = false;
            LittleEnglishFindLetterManager curLetter =
                GameObject.Find("RockerBefore").GetComponent<LittleEnglishFindLetterManager>();
            curLetter.PlayAudio(curLetter.theLetter, "audio_" + curLetter.theLetter + "_pron");
            if (GameObject.Find("FindLetterPannel").GetComponent<FindLetterGOManager>().startClick)
            {
                GameObject.Find("FindLetterPannel").GetComponent<FindLetterGOManager>().startClick = false;
                NativeManager.StatisticFunc("SceneStep2", curLetter.theLetter);
            }

            gameObject.GetComponent<GOScaleManager>().scaleEnabled = false;
            gameObject.GetComponent<GORotateManager>().startAnimation();
            gameObject.GetComponent<GOMoveManager>().startAnimation(DestroySelf);
        }
    }

    void DestroySelf(bool _destroyEnabled)
    {
        if (_destroyEnabled)
        {
            Debug.Log("删除物体");
            Destroy(gameObject.GetComponent<LetterGOClickController>());
            GameObject.Find("FindLetterPannel").GetComponent<FindLetterGOManager>().removeGO();
        }
    }
}
