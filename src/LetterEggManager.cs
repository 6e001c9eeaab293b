/*
 * Drives a tap-to-crack egg. EggScaleAnimation starts a gentle pulse and an idle prompt; each
 * accepted tap plays the letter's audio, shows a tap effect and reveals the next crack image, and
 * once seven cracks are showing the next tap splits the egg and sends the letter jumping.
 * clickCount is the shared progress value: taps crack while it is 2 to 8, the pulse stops at 9,
 * and the breaking tap moves it to 10 so later taps do nothing.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class LetterEggManager : MonoBehaviour, IPointerDownHandler
{

    /// <summary>
    /// Starts at 2 so the first tap reveals Crack1 (clickCount - 1).
    /// </summary>
    private int clickCount = 2;
    private float eggAngle;
    public bool clickEnabled;
    private string sourcePath = "";
    private GameObject effect;
    /// <summary>
    /// Seconds since the last detected input, reset by accepted taps and by a held mouse button at
    /// any one-second check.
    /// </summary>
    private int checkTime = 0;
    private bool isStopCheckClick;

    /// <summary>
    /// Counts whole seconds; after 10 without input it plays guide_02 and restarts itself when that
    /// sound ends, repeating until isStopCheckClick is set.
    /// </summary>
    private IEnumerator CheckClick()
    {
        while (checkTime < 10 && !isStopCheckClick)
        {
            yield return new WaitForSeconds(1f);
            checkTime++;
            Debug.Log("checktime:" + checkTime);
            if (Input.GetMouseButton(0))
            {
                checkTime = 0;
            }
        }

        if (!isStopCheckClick)
        {
            checkTime = 0;
            SoundManager.Instance.PlaySound("YY" + Yingyu_Const.abSound,"guide_02",SoundType.Operate,false,()=>
            {
                StartCoroutine(CheckClick());
            });
        }
    }

    public void OnPointerDown(PointerEventData data)
    {
        // Cracking taps also need a still rocker and clickEnabled; the breaking tap at 9 checks
        // neither.
        if (clickCount > 1 && clickCount <= 8)
        {
            if (!GameObject.Find("Rocker").GetComponent<RockerManager>().isMoving)
            {
                if (clickEnabled)
                {
                    checkTime = 0;
                    clickEnabled = false;
                    LittleEnglishFindLetterManager tempLetter = GameObject.Find("RockerBefore")
                        .GetComponent<LittleEnglishFindLetterManager>();
                    tempLetter.PlayAudio(tempLetter.theLetter, "audio_" + tempLetter.theLetter);
                    ResourceManager.Instance.LoadPrefab("ClickEgg", "ClickEgg", objs =>
                    {
                        if (objs.Length == 0)
                        {
                            return;
                        }

                        GameObject effect_go = objs[0] as GameObject;
                        if (effect_go == null)
                        {
                            return;
                        }

                        Debug.Log("ClickEgg");
                        if (this == null)
                        {
                            return;
                        }
                        effect = Instantiate(effect_go);
                        effect.transform.parent = transform.parent;
                        Vector3 data_pos = Camera.main.ScreenToWorldPoint(data.position);
                        // The world point is scaled by 100 to get a local position under the egg's
                        // parent.
                        effect.transform.localPosition = new Vector3(data_pos.x * 100, data_pos.y * 100, 0);
                        Debug.Log(effect.transform.localPosition);
                        effect.transform.localScale = Vector3.one;
                        // clickCount 2 reveals Crack1 and 8 reveals Crack7; the increment after it
                        // makes the next tap reveal the following image.
                        transform.Find("Crack").Find("Crack" + (clickCount - 1)).gameObject.SetActive(true);
                        clickCount++;
                        // Taps unlock 0.4 s later, when setClick also removes the tap effect.
                        Invoke("setClick", 0.4f);
                    });
                }
            }
        }
        else if (clickCount == 9)
        {
            isStopCheckClick = true;
            // Moving past 9 makes both branches false, so the egg breaks only once.
            clickCount++;
            transform.localScale = Vector3.zero;
            Destroy(transform.Find("Crack").gameObject);
            transform.parent.Find("Letter").gameObject.SetActive(true);
            transform.parent.Find("EggHalf1").gameObject.SetActive(true);
            transform.parent.Find("EggHalf2").gameObject.SetActive(true);
            StartCoroutine(eggBroke());
        }
    }

    void setClick()
    {
        Destroy(effect);
        clickEnabled = true;
    }

    /// <summary>
    /// Shrinks by 0.2 per frame, about five frames from full size, moves FindEggPos to x = 0
    /// keeping its y and z, reparents the egg's parent under it at local zero, then grows back
    /// through eggScaleBig.
    /// </summary>
    IEnumerator eggScaleSmall()
    {
        while (transform.localScale.x > 0)
        {
            transform.localScale -= new Vector3(0.2f, 0.2f, 0.2f);
            yield return null;
        }

        GameObject.Find("FindEggPos").transform.position =
            new Vector3(0, GameObject.Find("FindEggPos").transform.position.y,
                GameObject.Find("FindEggPos").transform.position.z);
        transform.parent.parent = GameObject.Find("FindEggPos").transform;
        transform.parent.localPosition = Vector3.zero;
        StartCoroutine(eggScaleBig());
    }

    IEnumerator eggScaleBig()
    {
        while (transform.localScale.x < 1)
        {
            transform.localScale += new Vector3(0.2f, 0.2f, 0.2f);
            yield return null;
        }

        transform.localScale = Vector3.one;
        clickCount += 1;
        StartCoroutine(eggNormalAnimation());
    }

    public void EggScaleAnimation()
    {
        StartCoroutine(eggNormalAnimation());
        StartCoroutine(CheckClick());
    }

    IEnumerator eggNormalAnimation()
    {
        int scaleStep = 1;
        // In steps of 0.002 the x and y scale go from 1 to 0.98 in about 10 frames and back in
        // about 10, a roughly 20-frame pulse that ends once clickCount reaches 9.
        float theScale = 0.002f;
        while (clickCount < 9)
        {
            if (scaleStep == 1)
            {
                if (transform.localScale.x > 0.98)
                {
                    transform.localScale -= new Vector3(theScale, theScale, 0);
                }
                else
                {
                    scaleStep++;
                }
            }
            else if (scaleStep == 2)
            {
                if (transform.localScale.x < 1)
                {
                    transform.localScale += new Vector3(theScale, theScale, 0);
                }
                else
                {
                    scaleStep = 1;
                }
            }

            yield return null;
        }

        yield return null;
    }

    IEnumerator eggBroke()
    {
        // Turns the halves in opposite directions at 100 degrees per second, reaching 30 degrees
        // in about 0.3 s, before they are destroyed.
        while (eggAngle < 30)
        {
            eggAngle += Time.deltaTime * 100f;
            transform.parent.Find("EggHalf1").transform.eulerAngles = new Vector3(0, 0, eggAngle);
            transform.parent.Find("EggHalf2").transform.eulerAngles = new Vector3(0, 0, -eggAngle);
            yield return null;
        }

        Destroy(transform.parent.Find("EggHalf1").gameObject);
        Destroy(transform.parent.Find("EggHalf2").gameObject);
        // The letter jumps away from the side "Velvavia" is on.
        if (transform.parent.position.x > GameObject.Find("Velvavia").transform.position.x)
        {
            transform.parent.Find("Letter").GetComponent<TrailManager>().Jump("right");
        }
        else
        {
            transform.parent.Find("Letter").GetComponent<TrailManager>().Jump("left");
        }

        yield return null;
    }
}
