/*
 * Drives a loading overlay. ShowProgress only records the ratio, text and progress type, and
 * Update pushes these to the UI every frame. During downloads Update also starts a three-second
 * timer that reveals a cancel button. When the ratio reaches exactly 1, Update hides the overlay,
 * runs the complete callback once and resets the progress. The cancel button stops DownloadManager
 * and returns through Launch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class ResLoadingManager : UnitySingleton<ResLoadingManager>
{
    public Complete complete;

    public GameObject progressObj;

    public Image progressImg;

    public Image lImg;

    public Image rImg;

    public Image panel;

    public GameObject loading;

    /// <summary>
    /// A value above zero marks progress as active, and zero means idle.
    /// </summary>
    private float progressValue;

    public AudioSource noNetSource;

    public Text promptText;

    public Button cancelBtn;

    /// <summary>
    /// Makes sure ShowCancel starts once per active download, until progress returns to zero.
    /// </summary>
    private bool isWait;

    string text;

    public enum ProgressType
    {
        None,
        Download,
        Copy,
        Loading
    }
    private ProgressType pt;

    public delegate void Complete();

    private void Start()
    {

        // Places the side images 1224 units left and right of centre.
        lImg.transform.localPosition = new Vector3(-1224, 0);
        rImg.transform.localPosition = new Vector3(1224, 0);

        cancelBtn.onClick.AddListener(delegate () {
            Debug.LogError(1);
            UnitySingleton<DownloadManager>.Instance.StopDownload();
            HideProgress();
            UnitySingleton<Launch>.Instance.Return();
        });
    }
    private void Update()
    {
        if (progressValue > 0)
        {
            if(progressObj.gameObject.activeSelf == false)
            {
                progressObj.gameObject.SetActive(true);
            }
            progressImg.fillAmount = progressValue;
            promptText.text = text;
            if (pt == ProgressType.Download && isWait == false)
            {
                isWait = true;
                StartCoroutine(ShowCancel());
            }
            // Exact equality means completion happens only when cur equals total, for example 5/5.
            if(progressValue == 1)
            {
                HideProgress();
                if (complete != null)
                {
                    complete();
                    // Cleared after the call so the callback cannot run twice.
                    complete = null;
                }
                progressValue = 0;
            }
        }
        else
        {
            // Resetting here lets the next download start its own cancel timer.
            isWait = false;
        }


    }

    private Vector3 pos = Vector3.zero;


    public void ShowProgress(float cur, float total, ProgressType progressType)
    {
        // The panel is set up only when the progress type changes: the spinner and cancel button
        // are hidden and the bar is shown. Repeated updates of the same type only change the
        // values.
        if (progressType != pt)
        {
            loading.SetActive(false);
            progressObj.SetActive(true);
            cancelBtn.gameObject.SetActive(false);
            if (progressType == ProgressType.Download)
            {
                panel.color = new Color(0.3f, 0.4f, 0.8f, 1);
            }
            else
            {
                panel.color = new Color(0.3f, 0.4f, 0.8f, 1);
            }
            panel.gameObject.SetActive(true);
        }
        progressValue = cur / total;
        pt = progressType;
        if (progressType == ProgressType.Download)
        {
            // A download shows "正在下载（3/10m)" for cur 3 and total 10. Other types use the 解压
            // wording with no unit.
            text = "正在下载（" + cur + "/" + total + "m)";
        }
        else
        {
            text = "正在解压（" + cur + "/" + total + ")";
        }
    }

    IEnumerator ShowCancel()
    {
        yield return new WaitForSeconds(3);
        // The type is checked again after the wait, because the download may have ended in the
        // meantime.
        if (pt == ProgressType.Download)
        {
            cancelBtn.gameObject.SetActive(true);
        }
    }

    public void HideProgress()
    {
        progressValue = 0;
        // Only a download resets the type, stops the cancel timer and hides the panel. For other
        // types pt stays the same, so the next ShowProgress of that type skips the setup.
        if (pt == ProgressType.Download)
        {
            pt = ProgressType.None;
            StopAllCoroutines();
            panel.gameObject.SetActive(false);
        }
    }

    public void NoNetAvailable()
    {
        noNetSource.Play();
    }

    public void ShowLoadingImg()
    {
        panel.color = new Color(0.3f, 0.4f, 0.8f, 1);
        panel.gameObject.SetActive(true);
        loading.SetActive(true);
        progressObj.SetActive(false);
    }

    /// <summary>
    /// Resets the type so the next ShowProgress call sets the panel up again.
    /// </summary>
    public void HideLoadingImg()
    {
        pt = ProgressType.None;
        Debug.Log("ok");
        panel.gameObject.SetActive(false);
    }
    public void ShowLRImage(bool l = true, bool r = true)
    {
        // The side images appear only on screens that IsFullScreen treats as wide, and they are
        // hidden on all other screens.
        if (PanelManager.Instance.IsFullScreen())
        {
            lImg.gameObject.SetActive(l);
            rImg.gameObject.SetActive(r);
        }
        else
        {
            lImg.gameObject.SetActive(false);
            rImg.gameObject.SetActive(false);
        }
        Debug.Log("ShowLRImage_"+l+"_"+r);
    }
}
