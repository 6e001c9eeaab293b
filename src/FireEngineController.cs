/*
 * Plays the fire-engine drive between scenes. After an 8-second wait, each frame moves the truck
 * right and spins its three wheels until its x reaches 15, then opens the TownFireMan scene once.
 */
using UnityEngine;
using LitJson;

public class FireEngineController : MonoBehaviour
{
    private float turnZ;
    /// <summary>
    /// Counts down from 8 seconds; the truck stays still until it drops below zero.
    /// </summary>
    float timer;
    int carAudioFlag;
    /// <summary>
    /// Update keeps running while the next scene loads, so this flag limits OpenScene to one call.
    /// </summary>
    bool changeSceneFlag;
    // Use this for initialization
    void Start()
    {
        JsonData tas = new JsonData();
        tas["sec_id"] = AppConst.sec_id.ToString();
        tas["item_id"] = AppConst.item_id.ToString();
        tas["trial"] = AppConst.trial;
        NativeManager.TAStatisticFunc("bplay_item_s2", tas);
        UnitySingleton<SoundManager>.Instance.PlaySceneSound("restownfireman", "i_fire_bkg");
        carAudioFlag = 0;
        changeSceneFlag = true;
        timer = 8f;
    }

    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;
        if (timer < 0)
        {
            carAudioFlag++;
            if (transform.position.x < 15)
            {
                // The wheel angle grows 600 degrees per second. Slerp clamps its factor to 1, and
                // at 60 fps deltaTime*600 is about 10, so each wheel jumps to the target angle.
                turnZ += Time.deltaTime * 600;
                // Moves 6 units per second along the truck's local right axis.
                transform.Translate(Vector3.right * (Time.deltaTime*6));
                transform.Find("FrontWheel").transform.rotation = Quaternion.Slerp(transform.Find("FrontWheel").transform.rotation, Quaternion.Euler(0, 0, -turnZ), Time.deltaTime * 600);
                transform.Find("MidWheel").transform.rotation = Quaternion.Slerp(transform.Find("MidWheel").transform.rotation, Quaternion.Euler(0, 0, -turnZ), Time.deltaTime * 600);
                transform.Find("BehindWheel").transform.rotation = Quaternion.Slerp(transform.Find("BehindWheel").transform.rotation, Quaternion.Euler(0, 0, -turnZ), Time.deltaTime * 600);
            }
            else
            {
                if (changeSceneFlag)
                {
                    changeSceneFlag = false;
                    UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownFireMan", delegate ()
                    {
                        UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true);
                    });
                }

            }
        }
    }
}
