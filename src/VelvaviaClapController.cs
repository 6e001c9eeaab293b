/*
 * Plays a reward sequence. Start spins the light, then Encourage waves twice through Spine, loops
 * the clap animation, shows the click button and starts its pulsing. Click plays a sound through
 * the LittleEnglishFindLetterManager on "RockerBefore". After 0.5 s delayFunc adds a medal through
 * the same object and destroys this controller's parent.
 */
using UnityEngine;
using System.Collections;
using Spine;
using Spine.Unity;
using DG.Tweening;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class VelvaviaClapController : MonoBehaviour {
    public GameObject light;
    public GameObject clickBtn;
    public SkeletonGraphic skeletonGraphic;

    /// <summary>
    /// wave and clap hold Spine animation names chosen in the inspector.
    /// </summary>
    [Space(18)]
    [SpineAnimation]//选框
    public string wave;
    [SpineAnimation]//选框
    public string clap;

    void Start() {
        Debug.Log("EcourageStart");
        light.GetComponent<GORotateManager>().speed = -150;
        light.GetComponent<GORotateManager>().startAnimation();
        StartCoroutine(Encourage());
    }

    /// <summary>
    /// The skeleton is reset to its setup pose and tracks are cleared, so no earlier animation
    /// blends in. Each wave waits for its track entry to complete, and only after the second does
    /// the looping clap start. The button appears only then.
    /// </summary>
    IEnumerator Encourage() {
        Debug.Log("挥手");
        Spine.AnimationState skeletonAnimation = skeletonGraphic.AnimationState;
        skeletonGraphic.Skeleton.SetToSetupPose();
        skeletonAnimation.ClearTracks();
        Spine.TrackEntry trackEntry = skeletonAnimation.SetAnimation(0, wave, false);
        yield return new WaitForSpineAnimationComplete(trackEntry);

        Spine.TrackEntry trackEntry2 = skeletonAnimation.SetAnimation(0, wave, false);
        yield return new WaitForSpineAnimationComplete(trackEntry2);

        skeletonAnimation.ClearTracks();
        skeletonGraphic.Skeleton.SetToSetupPose();
        skeletonAnimation.SetAnimation(0, clap, true);
        clickBtn.SetActive(true);
        Debug.Log("圈圈放大缩小");
        StartCoroutine(ShowCircle());
        yield return null;
    }

    public void Click() {
        GameObject.Find("RockerBefore").GetComponent<LittleEnglishFindLetterManager>().PlayAudio("YY" + Yingyu_Const.abSound, "sound_fist");
        StopCoroutine("ShowCircle");
        // The medal and destruction wait 0.5 s after the sound starts; delayFunc is called by
        // name.
        this.Invoke("delayFunc", 0.5f);
    }

    void delayFunc() {
        GameObject.Find("RockerBefore").GetComponent<LittleEnglishFindLetterManager>().addMedal();
        // Destroying the parent removes this controller and the button with it.
        Destroy(transform.parent.gameObject);
    }

    /// <summary>
    /// Ping-pongs the button scale between 0.7 and 1. MoveTowards moves at most Time.deltaTime per
    /// frame, and the scale snaps once it is within 0.01. From 1 to 0.7 the distance is about 0.52,
    /// so each half cycle takes roughly 0.52 s.
    /// </summary>
    IEnumerator ShowCircle() {
        Debug.Log("圈圈开始");
        int scaleStep = 1;
        Vector3 normalScale = new Vector3(0.7f, 0.7f, 0.7f);
        while (true) {
            if (scaleStep == 1) {
                if (Vector3.Distance(clickBtn.transform.localScale, normalScale) > 0.01f) {
                    clickBtn.transform.localScale = Vector3.MoveTowards(clickBtn.transform.localScale, normalScale, Time.deltaTime);
                } else {
                    clickBtn.transform.localScale = normalScale;
                    scaleStep = 2;
                }
            } else if (scaleStep == 2) {
                if (Vector3.Distance(clickBtn.transform.localScale, Vector3.one) > 0.01f) {
                    clickBtn.transform.localScale = Vector3.MoveTowards(clickBtn.transform.localScale, Vector3.one, Time.deltaTime);
                } else {
                    clickBtn.transform.localScale = Vector3.one;
                    scaleStep = 1;
                }
            }
            yield return null;
        }
    }
}
