/*
 * Drives a fill-bar loading indicator. SetProgress writes a 0–1 fraction into the Image fill and
 * slides the marker object to the fill's edge, and Complete fills the bar, moves the marker to the
 * full position and destroys this object.
 */
using UnityEngine;
using UnityEngine.UI;


public class PYLoadingManager : MonoBehaviour
{
    public Image bar;

    public GameObject animate;

    private float percent = 0;

    // Use this for initialization
    void Start()
    {


    }

    public void StartLoading()
    {
        lastTime = 0;

    }


    private float lastTime = 11;
    void Update()
    {

    }

    public void SetProgress(float progress)
    {
        percent = progress;
        bar.fillAmount = percent;
        Debug.Log("Width-------------------" + bar.GetComponent<RectTransform>().rect.width);
        // The marker's x is measured from the bar's centre: with a width of 400 and progress 0.25
        // it is 400 × 0.25 − 200 = −100.
        float PosX = bar.GetComponent<RectTransform>().rect.width * bar.fillAmount - bar.transform.GetComponent<RectTransform>().rect.width / 2;
        Debug.Log("PosX-------------------" + PosX);
        animate.transform.localPosition = new Vector3(PosX, animate.transform.localPosition.y, animate.transform.localPosition.z);
    }

    public void Complete()
    {
        lastTime = 11;
        bar.fillAmount = 1;
        float PosX = bar.GetComponent<RectTransform>().rect.width * bar.fillAmount - bar.transform.GetComponent<RectTransform>().rect.width / 2;
        animate.transform.localPosition = new Vector3(PosX, animate.transform.localPosition.y, animate.transform.localPosition.z);
        // Destroying the host object ends the indicator; it must not be used after Complete.
        Destroy(gameObject);
    }
}
