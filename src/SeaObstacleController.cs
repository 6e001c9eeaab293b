/*
 * Drives a decoy that patrols sideways, can be hooked like a bone, and then respawns. While isGO
 * is set, the parent moves right to x 13, turns 180 degrees about Y, moves left to x -13, turns
 * back, and repeats. A hook stops the patrol, puts SeaGame in SHOUHUI at speed 0.003 and plays the
 * catched Spine animation. The parent then follows CatchPosGO until SeaGame is back in STOP. At
 * that point it plays a reaction, frees the hook and shrinks. It then reappears on the far side at
 * full scale with the normal animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Spine.Unity;

public class SeaObstacleController : MonoBehaviour
{
    public SkeletonGraphic skeletonGraphic;
    public GameObject mzGO;
    [Space(18), SpineAnimation]
    public string normal;
    [SpineAnimation]
    public string catched;
    private GameObject gouziGO;
    public bool isGO = true;
    /// <summary>
    /// Patrol phases: 1 moves right, 2 turns, 3 moves left, 4 turns. Each turn phase lasts a single
    /// frame.
    /// </summary>
    private int turnFlag = 1;
    /// <summary>
    /// posX flips sign on each respawn, so the decoy comes back alternately at x -12 and x 12.
    /// </summary>
    private float posX = 12f;
    private bool isMove;
    private float turnY;
    public float speed;
    private bool isDie;
    private float posY;

    private void Start()
    {
        actFunc(1);
    }

    private void Update()
    {
        //假骨头巡游走
        if (isGO)
        {
            // Records the patrol height so the respawn keeps the same lane.
            posY = transform.parent.position.y;
            if (turnFlag == 1)
            {
                if (transform.parent.position.x < 13f)
                {
                    transform.parent.Translate(Vector3.right * Time.deltaTime * speed);
                }
                else
                {
                    turnFlag = 2;
                }
            }
            else if (turnFlag == 2)
            {
                turnFlag = 3;
                turnY += 180f;
                // Time.deltaTime * 600 is far above 1 at normal frame rates (about 10 at 60 fps),
                // and Slerp clamps it to 1, so the rotation jumps straight to turnY.
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, turnY, 0), Time.deltaTime * 600f);
            }
            else if (turnFlag == 3)
            {
                if (transform.parent.position.x > -13f)
                {
                    transform.parent.Translate(Vector3.left * Time.deltaTime * speed);
                }
                else
                {
                    turnFlag = 4;
                }
            }
            else if (turnFlag == 4)
            {
                turnFlag = 1;
                turnY += 180f;
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, turnY, 0), Time.deltaTime * 600f);
            }
        }
        //假骨头被勾住移动
        if (isMove)
        {
            Vector3 gouziVec3 = gouziGO.transform.Find("CatchPosGO").position;
            transform.parent.position = new Vector3(gouziVec3.x, gouziVec3.y, gouziVec3.z);
            if (gouziGO.transform.parent.GetComponent<SeaGame>().GameState == state.STOP)
            {
                isMove = false;
                // ObstacleGO1 shows the mzGO animation as its reaction; other decoys play the miss
                // sound instead.
                if (this.name == "ObstacleGO1")
                {
                    mzGO.SetActive(true);
                    mzGO.GetComponent<Animator>().SetBool("isPlay", true);
                }
                else
                {
                    gouziGO.transform.parent.transform.Find("CatchFalseGO").GetComponent<AudioSource>().Play();
                }
                GameObject.Find("VelvaviaGO").GetComponent<BoneBoatController>().actFunc(6);
                gouziGO.transform.Find("GouziOpenGO").gameObject.SetActive(true);
                gouziGO.transform.Find("GouziCloseGO").gameObject.SetActive(false);
                gouziGO.transform.GetComponent<GouziController>().isCatch = false;
                isDie = true;
            }
        }
        //玩游戏动画
        if (this.name == "ObstacleGO1")
        {
            // For ObstacleGO1, once mzGO's Animator reaches its state named None, mzGO is hidden
            // and isPlay is cleared so the animation can be started again later.
            if (mzGO.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("None"))
            {
                mzGO.SetActive(false);
                mzGO.GetComponent<Animator>().SetBool("isPlay", false);
            }
        }
        //收回消失
        if (isDie)
        {
            // Shrinks the parent by 0.05 per frame until x is 0.1 or less, then respawns the decoy
            // instead of destroying it.
            if (transform.parent.localScale.x > 0.1f)
            {
                transform.parent.localScale = transform.parent.localScale - new Vector3(0.05f, 0.05f, 0.05f);
            }
            else
            {
                isDie = false;
                isGO = true;
                posX = -posX;
                transform.parent.position = new Vector3(posX, posY, 0);
                transform.parent.localScale = new Vector3(1f, 1f, 1f);
                actFunc(1);
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        // isDie blocks a second catch while the decoy is shrinking. The other checks match
        // SeaBoneController, so the hook only catches one thing per throw.
        if (isDie == false && coll.transform.name == "GouziGO" && !coll.transform.GetComponent<GouziController>().isCatch
            && coll.transform.parent.GetComponent<SeaGame>().GameState != state.SHOUHUI)
        {
            isGO = false;
            isMove = true;
            gouziGO = coll.transform.gameObject;
            gouziGO.transform.parent.transform.Find("ShenchangGO").GetComponent<AudioSource>().Stop();
            gouziGO.transform.parent.transform.Find("ShouhuiGO").GetComponent<AudioSource>().Play();
            gouziGO.transform.parent.GetComponent<SeaGame>().GameState = state.SHOUHUI;
            gouziGO.transform.GetComponent<GouziController>().isCatch = true;
            gouziGO.transform.Find("GouziOpenGO").gameObject.SetActive(false);
            gouziGO.transform.Find("GouziCloseGO").gameObject.SetActive(true);
            gouziGO.transform.parent.GetComponent<SeaGame>().Nonespeed = 0.003f;
            // Unlike a bone, a decoy keeps its collider, so it can be hooked again after it
            // respawns.
            actFunc(2);
        }
    }

    public void actFunc(int index)
    {
        switch (index)
        {
            case 1:
                StartCoroutine(animatePlay(normal));
                break;
            case 2:
                StartCoroutine(animatePlay(catched));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Plays the animation once on track 0, waits until it completes, then sets the same animation
    /// to loop.
    /// </summary>
    public IEnumerator animatePlay(string aniName)
    {
        Spine.AnimationState state = skeletonGraphic.AnimationState;
        Spine.TrackEntry te = state.SetAnimation(0, aniName, false);
        yield return new WaitForSpineAnimationComplete(te);
        state.SetAnimation(0, aniName, true);
    }
}
