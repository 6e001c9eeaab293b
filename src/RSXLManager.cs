/*
 * Steps a lesson through the stages held in parents, one stage per Init call. Start resets step to
 * 0 and calls Init once, and later calls come from elsewhere, such as Read when its recording
 * ends. Stages 1, 2 and 5 onward just activate parents[step - 1]. Stages 3 and 4 first load the
 * ReadPanel or WritePanel prefab into it, then ClosePanel shows it, locks a progress button and
 * destroys the previous stage.
 */
using System;
using DG.Tweening;
using UnityEngine;
using LitJson;

public class RSXLManager : MonoBehaviour
{
    public Transform[] parents;
    public int step;

    // Use this for initialization
    void Start()
    {
        step = 0;
        Init();
    }

    public void Init()
    {
        // Incrementing first makes step 1-based, so parents[step - 1] is the current stage and
        // parents[step - 2] the previous one.
        step++;
        if (step == 1)
        {
            GameObject.Find("ProgressBar").transform.Find("ProgressPanel").GetChild(step - 1).GetComponent<UnityEngine.UI.Button>().interactable = false;
            parents[step - 1].gameObject.SetActive(true);
        }
        else if (step == 2)
        {
            parents[step - 1].gameObject.SetActive(true);
        }
        else if (step == 3)
        {
            InitPanel("ReadPanel", parents[step-1],ClosePanel);
        }
        else if (step == 4)
        {
            InitPanel("WritePanel", parents[step - 1], ClosePanel);
        }
        else
        {
            GameObject.Find("ProgressBar").transform.Find("ProgressPanel").GetChild(step - 2).GetComponent<UnityEngine.UI.Button>().interactable = false;
            parents[step - 1].gameObject.SetActive(true);
        }  
    }

    void InitPanel(string panelName,Transform tran,Action callback = null)
    {
	    ResourceManager.Instance.LoadPrefab(panelName, panelName, (objs) => {
            if (objs.Length == 0)
            {
                return;
            }
            GameObject go = objs[0] as GameObject;
            if (go == null)
            {
                return;
            }
            // Unity's null check catches a manager destroyed while the prefab was loading.
            if (this == null)
            {
                return;
            }
            GameObject obj = Instantiate(go);
	        obj.transform.parent = tran;
	        obj.transform.localPosition = Vector3.zero;
	        obj.transform.localScale = Vector3.one;
	        obj.name = panelName;
            if (callback != null)
            {
                callback();
            }
        });
    }

    void ClosePanel()
    {
        // At step 3 this shows parents[2], disables progress button 1 and destroys parents[1].
        parents[step-1].gameObject.SetActive(true);
        GameObject.Find("ProgressBar").transform.Find("ProgressPanel").GetChild(step - 2).GetComponent<UnityEngine.UI.Button>().interactable = false;
        DestroyPanel();
    }


    public void DestroyPanel()
    {
        Destroy(parents[step-2].gameObject);
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

	
}
