/*
 * Makes a bone follow the hook once caught, then shrink and destroy itself after the reel-in ends.
 * When an uncaught hook touches it outside SHOUHUI, it switches SeaGame to SHOUHUI, marks the hook
 * as holding, slows the reel speed, counts the bone and drops its own collider. Each frame Update
 * pins the bone 0.6 units above CatchPosGO until SeaGame is back in STOP. It then frees the hook,
 * triggers BoneBoatController action 5 and starts shrinking.
 */
using UnityEngine;

public class SeaBoneController : MonoBehaviour
{
    private GameObject gouziGO;
    private bool isMove;
    private bool isDie;

    private void Update()
    {
        if (isMove)
        {
            Vector3 gouziVec3 = gouziGO.transform.Find("CatchPosGO").position;
            transform.position = new Vector3(gouziVec3.x, gouziVec3.y + 0.6f, gouziVec3.z);
            if (gouziGO.transform.parent.GetComponent<SeaGame>().GameState == state.STOP)
            {
                isMove = false;
                gouziGO.transform.parent.transform.Find("CatchTrueGO").GetComponent<AudioSource>().Play();
                gouziGO.transform.Find("GouziOpenGO").gameObject.SetActive(true);
                gouziGO.transform.Find("GouziCloseGO").gameObject.SetActive(false);
                gouziGO.transform.GetComponent<GouziController>().isCatch = false;
                GameObject.Find("VelvaviaGO").GetComponent<BoneBoatController>().actFunc(5);
                isDie = true;
            }
        }
        if (isDie)
        {
            // Shrinks by 0.05 per axis each frame. From scale 1 this takes roughly 18 frames
            // before x is no longer above 0.1 and the object is destroyed.
            if (transform.localScale.x > 0.1f)
            {
                transform.localScale = transform.localScale - new Vector3(0.05f, 0.05f, 0.05f);
            }
            else
            {
                isDie = false;
                Destroy(gameObject);
            }

        }
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.transform.name == "GouziGO" && !coll.transform.GetComponent<GouziController>().isCatch
            && coll.transform.parent.GetComponent<SeaGame>().GameState != state.SHOUHUI)
        {
            isMove = true;
            gouziGO = coll.transform.gameObject;
            gouziGO.transform.parent.transform.Find("ShenchangGO").GetComponent<AudioSource>().Stop();
            gouziGO.transform.parent.transform.Find("ShouhuiGO").GetComponent<AudioSource>().Play();
            gouziGO.transform.parent.GetComponent<SeaGame>().GameState = state.SHOUHUI;
            gouziGO.transform.GetComponent<GouziController>().isCatch = true;
            gouziGO.transform.Find("GouziOpenGO").gameObject.SetActive(false);
            gouziGO.transform.Find("GouziCloseGO").gameObject.SetActive(true);
            // Nonespeed is the amount SeaGame shrinks the line by each frame in SHOUHUI. 0.002 is
            // slower than the 0.005 extend speed, so pulling a bone up is slow.
            gouziGO.transform.parent.GetComponent<SeaGame>().Nonespeed = 0.002f;
            gouziGO.transform.parent.GetComponent<SeaGame>().boneCount += 1;
            // On the fifth bone the hook loses its BoxCollider2D, so nothing more can be hooked.
            if (gouziGO.transform.parent.GetComponent<SeaGame>().boneCount == 5)
            {
                Destroy(gouziGO.GetComponent<BoxCollider2D>());
            }
            // Removing this bone's collider keeps it from being hooked again while it is carried.
            Destroy(transform.GetComponent<PolygonCollider2D>());
        }
    }
}
