/*
 * Runs a side-scrolling chase scene. The left and right buttons drive a car near the centre, and
 * once the car reaches the middle they scroll this background object instead, until the background
 * hits its limits. After the intro audio on this object's AudioSource ends, a thief is placed at a
 * table position, and five seconds without input while the thief lies within ±11.08 show a circle
 * marker. CatchThief starts a chain of per-frame phases kept in flags: fightFlag walks the police
 * to the thief, fightBegin plays a two-second fight, and fightEnd walks the thief object back to
 * the car and respawns it. The third catch ends the scene, and progress is reported through
 * NativeManager.
 */
using System;
using UnityEngine;
using DG.Tweening;
using LitJson;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BGController : MonoBehaviour
{
    /// <summary>
    /// One speed in units per second, shared by the car, the background scroll, the police walk and
    /// the return walk.
    /// </summary>
    private float mSpeed = 6f;
    public GameObject car;
    public GameObject thiefTag;
    public GameObject enableTouch;
    public GameObject circle;
    public GameObject honerGO;
    public GameObject caidaiGO;

    private bool moveFlag;
    private bool movetoLeft;
    private bool movetoRight;
    private float _posX;
    private float turnZ;
    private GameObject thiefGO;
    private GameObject policeGO;
    private int thiefCount;
    /// <summary>
    /// Local x positions under this background. Each spawn picks one at random and rejects any
    /// whose sum with the background's local x lies between -11.08 and 11.08.
    /// </summary>
    private float[] thiefX = new float[] { -462f, 682f, 1746f, 289f, 3954f, 5098f, 6162f, 7306f };
    private float thisX;
    private bool fightFlag;
    private bool fightBegin;
    private float fighttime = 2f;
    private bool fightEnd;
    private Vector3 policeBeginPos;
    private Vector3 thiefBeginPos;
    /// <summary>
    /// CatchThief clears this, and it is set again when the thief object reaches the car, so the
    /// buttons cannot drive the car during a catch.
    /// </summary>
    private bool btnTouch = true;
    private AudioSource audio;
    /// <summary>
    /// Stays 0 while playing. It becomes 1 after the last catch and holds until this AudioSource
    /// goes quiet, then becomes 2 so the honor touch is enabled only once.
    /// </summary>
    private int endFlag;
    private bool btnFlag;
    /// <summary>
    /// Idle countdown for the circle hint; each button release and each CatchThief resets it to
    /// five seconds.
    /// </summary>
    private float timer;
    /// <summary>
    /// Guards CatchThief so repeated calls count as one catch until the return walk finishes.
    /// </summary>
    private bool catchFlag;
    private bool enableFlag;

    // Use this for initialization
    void Start()
    {
        NativeManager.StatisticFunc("SceneStep3", "PoliceScene");
        JsonData data = new JsonData();
        data["sec_id"] = AppConst.sec_id.ToString();
        data["item_id"] = AppConst.item_id.ToString();
        data["trial"] = AppConst.trial;
        NativeManager.TAStatisticFunc("bplay_item_s2", data);
        SoundManager.Instance.PlaySceneSound("restownpolice", "i_police_bkg");

        // Both children are looked up by name once, and their starting world positions fix the
        // height difference used later for the return walk.
        thiefGO = transform.Find("thiefGO").gameObject;
        policeGO = transform.Find("policeGO").gameObject;
        policeBeginPos = policeGO.transform.position;
        thiefBeginPos = thiefGO.transform.position;

        audio = GetComponent<AudioSource>();
        endFlag = 0;
        btnFlag = false;
        timer = 5f;
        catchFlag = true;
        enableFlag = true;

        // Edge used by both directions. Driving right, the car stops at -_posX = 6.4; driving
        // left, it stops once at or below _posX + 0.5 = -5.9.
        _posX = -6.4f;
    }

    // Update is called once per frame
    void Update()
    {
        if (enableFlag)
        {
            // The first spawn waits for the sound on this object's AudioSource to stop, and
            // clearing enableFlag makes it run only once.
            if (!audio.isPlaying)
            {
                enableFlag = false;
                enableTouch.SetActive(false);
                btnFlag = true;
                int ran = UnityEngine.Random.Range(0, 8);
                // Rerolls until the chosen entry plus the background's current offset falls
                // outside ±11.08.
                while (thiefX[ran] + transform.localPosition.x > -11.08f && thiefX[ran] + transform.localPosition.x < 11.08f)
                {
                    Debug.Log("--------------重新选择位置");
                    ran = UnityEngine.Random.Range(0, 8);
                }
                thisX = thiefX[ran];
                thiefGO.transform.localPosition = new Vector3(thisX, -77f, thiefGO.transform.localPosition.z);
                thiefGO.SetActive(true);
            }
        }
        if (movetoLeft)
        {
            // turnZ grows by 600 degrees per second while a button is held and is never reset, so
            // the wheels keep turning from where they stopped.
            turnZ += Time.deltaTime * 600f;
            Debug.Log(car.transform.Find("frontwheel").transform.rotation.z + "---- " + turnZ);
            // The Slerp factor deltaTime*600 is about 10 at 60 fps, and Unity clamps it to 1, so
            // the wheel snaps to the target angle each frame. The rear wheel starts from the front
            // wheel's rotation, so both end at the same angle.
            car.transform.Find("frontwheel").transform.rotation = Quaternion.Slerp(car.transform.Find("frontwheel").transform.rotation, Quaternion.Euler(0f, 0f, turnZ), Time.deltaTime * 600f);
            car.transform.Find("rearwheel").transform.rotation = Quaternion.Slerp(car.transform.Find("frontwheel").transform.rotation, Quaternion.Euler(0f, 0f, turnZ), Time.deltaTime * 600f);
            // After BtnLeftDown the car is turned -180 on Y, so Translate right moves it left in
            // world space. It first drives from the right half back toward the centre, then the
            // background scrolls right until its local x reaches -50, and only then does the car
            // carry on to -5.9. Example: a car at 3 drives left until x ≤ 0, then the background
            // takes over.
            if (car.transform.position.x <= -_posX + 0.5f && car.transform.position.x > 0f)
                car.transform.Translate(Vector3.right * Time.deltaTime * mSpeed);
            else if (transform.localPosition.x < -50f)
                BGMoveToRight();
            else if (car.transform.position.x > _posX + 0.5f)
                car.transform.Translate(Vector3.right * Time.deltaTime * mSpeed);
        }
        else if (movetoRight)
        {
            turnZ += Time.deltaTime * 600f;
            Debug.Log(car.transform.Find("frontwheel").transform.rotation.z + "---- " + turnZ);
            Debug.Log(car.transform.position.x + "," + _posX);
            Debug.Log(transform.position.x);
            Debug.Log(transform.localPosition.x);
            car.transform.Find("frontwheel").transform.rotation = Quaternion.Slerp(car.transform.Find("frontwheel").transform.rotation, Quaternion.Euler(0f, 0f, -turnZ), Time.deltaTime * 600f);
            car.transform.Find("rearwheel").transform.rotation = Quaternion.Slerp(car.transform.Find("frontwheel").transform.rotation, Quaternion.Euler(0f, 0f, -turnZ), Time.deltaTime * 600f);
            // Mirrors the left case: the car drives from the left half up to x = 0.5, the
            // background scrolls left until its local x reaches -6550, and then the car drives on
            // to 6.4.
            if (car.transform.position.x >= _posX && car.transform.position.x < 0.5f)
                car.transform.Translate(Vector3.right * Time.deltaTime * mSpeed);
            else if (transform.localPosition.x > -6550f)
                BGMoveToLeft();
            else if (car.transform.position.x < -_posX)
                car.transform.Translate(Vector3.right * Time.deltaTime * mSpeed);
        }
        if (fightFlag)
        {
            // The police walk toward the thief until they are within 1 unit horizontally. The 0 or
            // -180 Y rotation flips local right, so Translate right always heads toward the thief.
            if (policeGO.transform.position.x < thiefGO.transform.position.x - 1f)
            {
                policeGO.transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0f, 0f, 0f), Time.deltaTime * 600f);
                policeGO.transform.Translate(Vector3.right * Time.deltaTime * mSpeed);
                // Vertical speed is mSpeed divided by dx/dy between car and thief, so the police
                // follow the straight line from the car to the thief. Example: a thief 8 to the
                // right and 2 above the car gives 6 / 4 = 1.5 up per second against 6 across.
                policeGO.transform.Translate(Vector3.up * Time.deltaTime * (mSpeed / ((thiefGO.transform.position.x - car.transform.position.x) / (thiefGO.transform.position.y - car.transform.position.y))));
            }
            else if (policeGO.transform.position.x > thiefGO.transform.position.x + 1f)
            {
                policeGO.transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0f, -180f, 0f), Time.deltaTime * 600f);
                policeGO.transform.Translate(Vector3.right * Time.deltaTime * mSpeed);
                policeGO.transform.Translate(Vector3.up * Time.deltaTime * (mSpeed / ((car.transform.position.x - thiefGO.transform.position.x) / (thiefGO.transform.position.y - car.transform.position.y))));
            }
            else
            {
                Debug.Log("抓小偷" + policeGO.transform.position.x + "," + thiefGO.transform.position.x);
                fightFlag = false;
                fightBegin = true;
            }
        }
        if (fightBegin)
        {
            // Lasts two seconds. Every frame of it keeps the police hidden with their sound
            // stopped and the thief's fight child shown, and at the end fighttime is reset for the
            // next catch.
            fighttime -= Time.deltaTime;
            if (fighttime < 0)
            {
                fightBegin = false;
                fighttime = 2f;
                thiefGO.transform.Find("fight").gameObject.SetActive(false);
                thiefGO.transform.GetComponent<AnimtionController>().animFlag = 1;
                fightEnd = true;
            }
            else
            {
                policeGO.SetActive(false);
                policeGO.GetComponent<AudioSource>().Stop();
                thiefGO.transform.Find("fight").gameObject.SetActive(true);
            }
        }
        if (fightEnd)
        {
            // The thief object, showing its policeWalk child, walks back to the car on a slope.
            // The slope uses the police's last position and the starting height difference.
            // Rotation 0 makes local left world left, and -180 makes it world right.
            if (car.transform.position.x < thiefGO.transform.position.x - 1f)
            {
                thiefGO.transform.Find("policeWalk").gameObject.SetActive(true);
                thiefGO.transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0f, 0f, 0f), Time.deltaTime * 600f);
                thiefGO.transform.Find("policeWalk").rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0f, -180f, 0f), Time.deltaTime * 600f);
                thiefGO.transform.Translate(Vector3.left * Time.deltaTime * mSpeed);
                thiefGO.transform.Translate(Vector3.down * Time.deltaTime * (mSpeed / ((policeGO.transform.position.x - car.transform.position.x) / (thiefBeginPos.y - policeBeginPos.y))));
            }
            else if (car.transform.position.x > thiefGO.transform.position.x + 1f)
            {
                thiefGO.transform.Find("policeWalk").gameObject.SetActive(true);
                thiefGO.transform.Find("policeWalk").rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0f, 0f, 0f), Time.deltaTime * 600f);
                thiefGO.transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0f, -180f, 0f), Time.deltaTime * 600f);
                thiefGO.transform.Translate(Vector3.left * Time.deltaTime * mSpeed);
                thiefGO.transform.Translate(Vector3.down * Time.deltaTime * (mSpeed / ((car.transform.position.x - policeGO.transform.position.x) / (thiefBeginPos.y - policeBeginPos.y))));
            }
            else
            {
                // Arrival ends the catch: the buttons and CatchThief work again, and the tag for
                // this catch number is removed.
                btnTouch = true;
                thiefGO.transform.Find("policeWalk").gameObject.SetActive(false);
                thiefGO.transform.GetComponent<AnimtionController>().animFlag = 0;
                thiefGO.SetActive(true);
                fightEnd = false;
                catchFlag = true;
                // Tags are found by name, so a child named tagGO1, tagGO2 and tagGO3 must exist,
                // one per catch.
                Destroy(thiefTag.transform.Find("tagGO" + thiefCount).gameObject);

                int ran = UnityEngine.Random.Range(0, 8);
                while (thiefX[ran] + transform.localPosition.x > -11.08f && thiefX[ran] + transform.localPosition.x < 11.08f)
                {
                    Debug.Log("--------------重新选择位置");
                    ran = UnityEngine.Random.Range(0, 8);
                }
                Debug.Log("num:" + ran + "," + thiefGO.transform.position.x + "," + transform.position.x);
                // Like the first spawn, the table entry is used as the local position, while the
                // visibility check above uses the entry plus the offset.
                thisX = thiefX[ran];
                thiefGO.transform.localPosition = new Vector3(thisX, -77f, thiefGO.transform.localPosition.z);
                thiefGO.transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0f, 0f, 0f), Time.deltaTime * 600f);
                // Reached on the last catch only: the thief is destroyed, the car hidden, and
                // endFlag starts the wait for the done audio.
                if (thiefCount == 3)
                {
                    Destroy(thiefGO);
                    Debug.Log("小偷被抓住啦");
                    audioPlay("Audio/police_done");

                    car.SetActive(false);
                    honerGO.SetActive(true);
                    caidaiGO.SetActive(true);
                    NativeManager.StatisticFunc("SceneEnd", "PoliceScene");
                    endFlag = 1;
                }
                else
                {
                    audioPlay("Audio/police_xunluo");

                    JsonData data1 = new JsonData();
                    data1["sec_id"] = AppConst.sec_id.ToString();
                    data1["item_id"] = AppConst.item_id.ToString();
                    data1["trial"] = AppConst.trial;
                    // The progress event number is thiefCount + 2, so the first catch reports
                    // bplay_item_s3 and the second bplay_item_s4, following the s2 sent in Start.
                    NativeManager.TAStatisticFunc("bplay_item_s" + (thiefCount + 2), data1);
                }
            }
        }
        // HonorManager accepts touches only after the done audio on this AudioSource finishes;
        // moving to 2 stops this from repeating.
        if (endFlag == 1 && !audio.isPlaying)
        {
            honerGO.GetComponent<HonorManager>()._touchFlag = true;
            endFlag = 2;
        }
        if (btnFlag)
        {
            timer -= Time.deltaTime;
            if (timer < 0f)
            {
                timer = 5f;
                // The hint appears only while a thief remains and its world x lies within ±11.08;
                // otherwise the timer just restarts.
                if (thiefCount < 3 && thiefGO.transform.position.x > -11.08f && thiefGO.transform.position.x < 11.08f)
                {
                    audioPlay("Audio/police_zhua");

                    // Parenting the circle to the background makes it scroll along with the thief.
                    // btnFlag stays false until the next button release.
                    circle.transform.SetParent(transform);
                    circle.transform.position = new Vector3(thiefGO.transform.position.x, thiefBeginPos.y, circle.transform.position.z);
                    btnFlag = false;
                    circle.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Allows one button at a time: a Down clears btnClickEnabled and arms only its own Up, so
    /// releasing the other button does nothing.
    /// </summary>
    bool btnClickEnabled = true;
    bool btnLeftUpEnabled = false;
    bool btnRightUpEnabled = false;

    public void BtnLeftDown()
    {
        if (btnClickEnabled)
        {
            btnClickEnabled = false;
            btnLeftUpEnabled = true;
            // With btnTouch cleared, the press still arms the Up handler but leaves the car where
            // it is.
            if (btnTouch)
            {
                car.GetComponent<AudioSource>().Play();
                car.transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0f, -180f, 0f), Time.deltaTime * 600f);
                car.transform.Find("light").transform.Find("lightfx").gameObject.SetActive(true);
                movetoLeft = true;
            }
        }
    }

    /// <summary>
    /// Runs even when btnTouch blocked the press, so a release during a catch also restarts the
    /// hint countdown.
    /// </summary>
    public void BtnLeftUp()
    {
        if (btnLeftUpEnabled)
        {

            btnClickEnabled = true;
            btnLeftUpEnabled = false;

            car.GetComponent<AudioSource>().Stop();
            car.transform.Find("light").transform.Find("lightfx").gameObject.SetActive(false);
            movetoLeft = false;
            timer = 5f;
            btnFlag = true;
        }
    }

    public void BtnRightDown()
    {
        if (btnClickEnabled)
        {
            btnClickEnabled = false;
            btnRightUpEnabled = true;

            if (btnTouch)
            {
                car.GetComponent<AudioSource>().Play();
                car.transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0f, 0f, 0f), Time.deltaTime * 600f);
                car.transform.Find("light").transform.Find("lightfx").gameObject.SetActive(true);
                movetoRight = true;
            }
        }
    }

    public void BtnRightUp()
    {
        if (btnRightUpEnabled)
        {
            btnClickEnabled = true;
            btnRightUpEnabled = false;

            car.GetComponent<AudioSource>().Stop();
            car.transform.Find("light").transform.Find("lightfx").gameObject.SetActive(false);
            movetoRight = false;
            timer = 5f;
            btnFlag = true;
        }
    }

    public void BGMoveToLeft()
    {
        transform.Translate(Vector3.left * Time.deltaTime * mSpeed);
    }

    public void BGMoveToRight()
    {
        transform.Translate(Vector3.right * Time.deltaTime * mSpeed);
    }

    /// <summary>
    /// Increments thiefCount before launching the police from the car's position; fightFlag then
    /// drives their walk in Update.
    /// </summary>
    public void CatchThief()
    {
        if (catchFlag)
        {
            catchFlag = false;
            btnTouch = false;
            btnFlag = false;
            timer = 5f;
            thiefCount++;
            circle.SetActive(false);
            if (thiefCount < 4)
            {
                Debug.Log("抓小偷啦");
                policeGO.SetActive(true);
                policeGO.transform.position = car.transform.position;
                fightFlag = true;
                Debug.Log(policeGO.transform.position.x + "," + thiefGO.transform.position.x);
            }
        }
    }

    /// <summary>
    /// Reports the back click, then opens TownMenu with a callback that calls ShowLRImage(false,
    /// false).
    /// </summary>
    public void homeBtn()
    {
        NativeManager.StatisticFunc("BackClick", "progress3");
        LoadSceneManager.Instance.OpenScene("TownMenu", () =>
        {
            ResLoadingManager.Instance.ShowLRImage(false, false);
        });
    }
    /// <summary>
    /// Plays on this object's AudioSource, which Update polls. Only the text after the last slash
    /// is used: "Audio/police_zhua" gives "police_zhua". A name without a slash is used whole,
    /// because LastIndexOf returns -1.
    /// </summary>
    public void audioPlay(string clipname)
    {
        string name = clipname.Substring(clipname.LastIndexOf("/") + 1);
        SoundManager.Instance.PlaySound(TownSceneNameManager.GetBundleName(), name, audio, null);
    }

}
