/*
 * Switches a person's Spine loop between crying, happy and normal. While playFlag is set, Update
 * calls playAudio every 5 seconds; act3Func and stopAudio clear the flag to end that cycle.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class FirePeopleController : MonoBehaviour
{
    public SkeletonGraphic skeletonGraphic;
    [Space(18), SpineAnimation]
    public string cry;
    [SpineAnimation]
    public string happy;
    [SpineAnimation]
    public string normal;
    public int aniFlag = 0;
    private AudioSource audio;
    bool playFlag = false;
    float playTimer;
    // Use this for initialization
    void Start()
    {
        playFlag = false;
        // Period of the repeating playAudio timer.
        playTimer = 5f;
        audio = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (playFlag)
        {
            playTimer -= Time.deltaTime;
            if (playTimer < 0)
            {
                // Reset to 5 rather than carrying the overshoot, so each interval starts fresh.
                playTimer = 5f;
                playAudio();
            }
        }
    }

    public void act1Func()
    {
        skeletonGraphic.AnimationState.SetAnimation(0, cry, true);
    }

    public void act2Func()
    {
        skeletonGraphic.AnimationState.SetAnimation(0, normal, true);
    }

    public void act3Func()
    {
        skeletonGraphic.AnimationState.SetAnimation(0, happy, true);
        stopAudio();
    }
    public void stopAudio()
    {
        playFlag = false;
        audio.Stop();
    }
    /// <summary>
    /// Invoke calls playAudio once after the given delay, and setting playFlag starts the 5-second
    /// repeat in Update.
    /// </summary>
    public void waitToplay(float timer)
    {
        playFlag = true;
        Invoke("playAudio", timer);
    }
    public void playAudio()
    {
    }
}
