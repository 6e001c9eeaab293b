/*
 * Display helper for one word tile: it toggles the shadow, tweens the frame to a uniform scale
 * over half a second with DOTween, sets the text, and plays the skeleton's stand animation once,
 * calling back when it completes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine;
using Spine.Unity;

public class WordsInfo : MonoBehaviour
{
    public GameObject shadow = null;
    public GameObject frame = null;
    public Text txt;
    public SkeletonGraphic skeletonGraphic;

    void Start () {
    }
    void Update () {
    }

    public void ShowShadow(bool isActive)
    {
        shadow.SetActive(isActive);
    }

    public void Scale(float value)
    {
        frame.transform.DOScale(new Vector3(value,value,value), 0.5f);
    }

    public void SetWords(string words)
    {
        txt.text = words;
    }

    public void SetSkeleton(Action complete)
    {
        skeletonGraphic.gameObject.SetActive(true);
        skeletonGraphic.AnimationState.SetAnimation(1, "stand", false);
        // The handler clears its captured callback after the first call, so complete runs at most
        // once even if Complete fires again.
        skeletonGraphic.AnimationState.Complete += (trackEntry) =>
        {
            if (complete != null)
            {
                complete();
                complete = null;
            }
        };
    }
}
