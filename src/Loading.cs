/*
 * Drives a loading bar. StartLoading begins a timed fill in Update that moves a Spine figure along
 * with it, and Complete jumps to full and hides the object a second later.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using Spine.Unity;
public class Loading : MonoBehaviour
{
    public Image image;
    public SkeletonGraphic skeletonGraphic;
    private float lastTime = 11f;

    private float x;
    void Start()
    {
        x = skeletonGraphic.transform.localPosition.x;
    }

    void Update()
    {
        // lastTime starts at 11, so nothing moves until StartLoading; at 10 s the fill is 0.8.
        if (lastTime <= 10f)
        {
            lastTime += Time.deltaTime;
            Progress(lastTime * 0.08f);
        }
    }

    public void StartLoading()
    {
        lastTime = 0;
    }

    public void Progress(float value)
    {
        image.fillAmount = value;
        skeletonGraphic.transform.localPosition = new Vector3(1200 * value + x, 80, 0);
    }

    public void Complete()
    {
        lastTime = 11;
        image.fillAmount = 1;
        skeletonGraphic.transform.localPosition = new Vector3(560, 80, 0);
        StartCoroutine(LoadComplete());
    }

    IEnumerator LoadComplete()
    {
        yield return new WaitForSeconds(1);
        gameObject.SetActive(false);
    }
}
