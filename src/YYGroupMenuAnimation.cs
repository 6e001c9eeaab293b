/*
 * Replays "stand" on each hehuaArray graphic, on fish and on course, each in its own endless
 * coroutine with its own speed and pause. PanelAnimation plays panelArray entries in pairs, one
 * from each half, without repeats until every panel has played.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;



public class YYGroupMenuAnimation : MonoBehaviour
{
    public SkeletonGraphic[] hehuaArray;
    public SkeletonGraphic fish;
    public SkeletonGraphic course;
    public SkeletonGraphic[] panelArray;

    private List<int> animationPlayList;


    void Start()
    {
        animationPlayList = new List<int>();
        for (int i = 0; i < hehuaArray.Length; i++)
        {
          StartCoroutine(SetAnimation(hehuaArray[i], 0.5f, "stand", false, 6));
        }

        StartCoroutine(SetAnimation(fish, 1, "stand", false, 4));

        StartCoroutine(SetAnimation(course, 1, "stand", false, 3));

        StartCoroutine(PanelAnimation());
    }

    IEnumerator PanelAnimation()
    {
        while (true)
        {
            // Each cycle plays an unplayed panel from the first half and waits 0.5 s, then plays
            // one from the second half and waits for it to finish. With six panels that is indices
            // 0–2 then 3–5, and after three cycles all six are recorded and the list is cleared.
            if (animationPlayList.Count == panelArray.Length)
            {
                animationPlayList.Clear();
            }
            int randomPanel = Random.Range(0, panelArray.Length / 2);
            while (animationPlayList.Contains(randomPanel))
            {
                randomPanel = Random.Range(0, panelArray.Length / 2);
            }
            animationPlayList.Add(randomPanel);
            panelArray[randomPanel].AnimationState.ClearTracks();
            panelArray[randomPanel].timeScale = 1;
            panelArray[randomPanel].AnimationState.SetAnimation(0, "stand", false);
            yield return new WaitForSeconds(0.5f);

            randomPanel = Random.Range(panelArray.Length / 2, panelArray.Length);
            while (animationPlayList.Contains(randomPanel))
            {
                randomPanel = Random.Range(panelArray.Length / 2, panelArray.Length);
            }
            animationPlayList.Add(randomPanel);
            panelArray[randomPanel].AnimationState.ClearTracks();
            panelArray[randomPanel].timeScale = 1;
            TrackEntry te = panelArray[randomPanel].AnimationState.SetAnimation(0, "stand", false);
            yield return new WaitForSpineAnimationComplete(te);
        }
    }

    IEnumerator SetAnimation( SkeletonGraphic skeletonGraphic,float timeScale,string animationName,bool animationLoop,float delayTime)
    {
        while (true)
        {
            skeletonGraphic.AnimationState.ClearTracks();
            skeletonGraphic.timeScale = timeScale;
            TrackEntry trackEntry =  skeletonGraphic.AnimationState.SetAnimation(0, animationName, animationLoop);
            
            // Loop is false, so the track completes; the coroutine then pauses delayTime before
            // replaying, such as 6 s for hehuaArray at half speed.
            yield return new WaitForSpineAnimationComplete(trackEntry);
            yield return new WaitForSeconds(delayTime);
        }
    }
}
