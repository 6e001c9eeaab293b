/*
 * Animates the fire-fighter character with Spine. It plays welcome on start, and on the first
 * click it plays open, shows FireController's touch blocker, hides the circle hint and plays its
 * own audio. When open completes, it enables the water, plays the water clip and sets audioFlag 2,
 * so FireController waits for that clip. endFunc plays the end animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;
using LitJson;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class FireManController : MonoBehaviour, IPointerClickHandler
{
    public SkeletonGraphic skeletonGraphic;
    [Space(18), SpineAnimation]
    public string normal;
    [SpineAnimation]
    public string open;
    [SpineAnimation]
    public string welcome;
    [SpineAnimation]
    public string end;
    /// <summary>
    /// Only the first click acts; later clicks just raise the count.
    /// </summary>
    int clickCount = 0;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(animatePlay(welcome, 1));
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void OnPointerClick(PointerEventData data)
    {
        clickCount++;
        if (clickCount == 1)
        {
            JsonData tas = new JsonData();
            tas["sec_id"] = AppConst.sec_id.ToString();
            tas["item_id"] = AppConst.item_id.ToString();
            tas["trial"] = AppConst.trial;
            NativeManager.TAStatisticFunc("bplay_item_s4", tas);
            StartCoroutine(animatePlay(open, 2));
            // BGGO is looked up as a sibling under the same parent.
            transform.parent.Find("BGGO").GetComponent<FireController>().enableTouch.SetActive(true);
            transform.parent.Find("BGGO").GetComponent<FireController>().circle.SetActive(false);
            GetComponent<AudioSource>().Play();
        }

    }
    public void endFunc()
    {
        StartCoroutine(animatePlay(end, 3));
    }
    /// <summary>
    /// Plays aniName once on track 0, waits for it to complete, stops this object's audio and loops
    /// normal. index tells which step finished, and only 2 has a follow-up.
    /// </summary>
    public IEnumerator animatePlay(string aniName, int index)
    {
        Spine.AnimationState state = skeletonGraphic.AnimationState;
        TrackEntry entry = state.SetAnimation(0, aniName, false);
        yield return new WaitForSpineAnimationComplete(entry);
        transform.GetComponent<AudioSource>().Stop();
        state.SetAnimation(0, normal, true);
        if (index == 2)
        {
            transform.parent.Find("BGGO").GetComponent<FireController>().setWaterActive(true);
            transform.parent.Find("BGGO").GetComponent<FireController>().audioPlay("Audio/fire_house_water");
            // Set after audioPlay so FireController's Update waits on the water clip just started.
            transform.parent.Find("BGGO").GetComponent<FireController>().audioFlag = 2;
        }
    }
}
