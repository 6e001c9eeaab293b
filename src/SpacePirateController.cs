/*
 * Drives one pop-up figure as a state machine: actFunc clears both move flags and starts the
 * coroutine for the current mstate. A spawned figure set to Up rises at 7 units per second until
 * it reaches upPos. It then becomes Normal, loops its idle animation for 0.5 s, and becomes Down,
 * sinking to DownPos. After that it becomes Start, which clamps it at DownPos, updates the
 * manager's counters and destroys it. A hit plays the hit animation once and then switches to
 * Start.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Spine.Unity;
using Spine;

public class SpacePirateController : MonoBehaviour {
    public SkeletonGraphic skeletonGraphic;
    [Space(18)]
    [SpineAnimation]
    public string normal;
    [SpineAnimation]
    public string hit;

    public float upPos;//往上移的位置
    public float DownPos;//往下移的位置

    public MouseStates mstate;
    public bool isMoveUp;
    public bool isMoveDown;
    // Use this for initialization
    void Start() {

    }
    /// <summary>
    /// 动作分配
    /// </summary>
    public void actFunc() {
        // moveUp and moveDown re-check their flag each frame, so clearing both here ends any move
        // loop still running once its current yield returns.
        isMoveUp = false;
        isMoveDown = false;
        if (mstate == MouseStates.Normal)
        {
            StartCoroutine(normalFunc());
        }
        else if (mstate == MouseStates.Hit)
        {
            StartCoroutine(hitFunc());
        }
        else if (mstate == MouseStates.Up)
        {
            isMoveUp = true;
            StartCoroutine(moveUp());
        }
        else if (mstate == MouseStates.Down)
        {
            isMoveDown = true;
            StartCoroutine(moveDown());
        }
        else
        {
            // Start, or any other state, sinks the figure and removes it.
            StartCoroutine(startFunc());
        }
    }

    public IEnumerator startFunc()
    {
        skeletonGraphic.AnimationState.SetAnimation(0, normal, true);
        bool moveDown = true;
        while (moveDown)
        {
            if (transform.localPosition.y > DownPos)
            {
                // Translate moves in the object's own space at 7 units per second, scaled by the
                // frame time.
                transform.Translate(Vector3.down * Time.deltaTime * 7f);
                yield return null;
            }
            else
            {
                // Snapping to DownPos makes the figure end exactly at the bottom after an
                // overshoot.
                transform.localPosition = new Vector3(transform.localPosition.x, DownPos, transform.localPosition.z);
                moveDown = false;
                yield return null;
            }
        }
        // This relies on SpacePirateManager naming the person instance "PeopleGO", which frees the
        // manager to spawn another person.
        if(name == "PeopleGO")
        {
            GameObject.Find("BGGO3").GetComponent<SpacePirateManager>().peopleIsExist = false;
        }
        // Frees a slot so the manager's spawn loop can schedule another figure.
        GameObject.Find("BGGO3").GetComponent<SpacePirateManager>().showMouseCount--;
        Destroy(this.gameObject);
        yield return null;
    }
    /// <summary>
    /// 碰撞
    /// </summary>
    public IEnumerator hitFunc() {
        Spine.AnimationState state = skeletonGraphic.AnimationState;
        skeletonGraphic.Skeleton.SetToSetupPose();
        state.ClearTracks();
        TrackEntry tackE0 = state.SetAnimation(0, hit, false);
        // Waits until the non-looping hit animation finishes before despawning.
        yield return new WaitForSpineAnimationComplete(tackE0);
        state.ClearTracks();
        mstate = MouseStates.Start;
        actFunc();
        yield return null;
    }
    /// <summary>
    /// 普通
    /// </summary>
    public IEnumerator normalFunc() {
        Spine.AnimationState state = skeletonGraphic.AnimationState;
        state.ClearTracks();
        state.SetAnimation(0, normal, true);
        yield return new WaitForSeconds(0.5f);
        // A hit during the 0.5 s wait changes mstate to Hit. This check then stops the idle
        // coroutine from overriding it with Down.
        if (mstate == MouseStates.Normal)
        {
            mstate = MouseStates.Down;
            actFunc();
        }
        
        yield return null;
    }

    public IEnumerator moveUp()
    {
        while (isMoveUp)
        {
            if (transform.localPosition.y < upPos)
            {
                transform.Translate(Vector3.up * Time.deltaTime * 7f);
                yield return null;
            }
            else
            {
                mstate = MouseStates.Normal;
                // actFunc clears isMoveUp, so this loop exits after this yield.
                actFunc();
                yield return null;
            }
        }
    }

    public IEnumerator moveDown()
    {
        while (isMoveDown)
        {
            if (transform.localPosition.y > DownPos)
            {
                transform.Translate(Vector3.down * Time.deltaTime * 7f);
                yield return null;
            }
            else
            {
                mstate = MouseStates.Start;
                // actFunc clears isMoveDown here too, ending the loop and handing over to
                // startFunc.
                actFunc();
                yield return null;
            }
        }
    }

}
