/*
 * Ends a word's lesson with a seal animation and a button back to the list. SetInfo picks the
 * path. When SZ_Util.SelectWords <= SZ_Util.GetLearn(SelectWords), the seal plays at once.
 * Otherwise the word's text and sound show first, progress is saved unless in trial, and HideWords
 * shrinks the text after three seconds before the seal plays. The home button is switched on when
 * the seal's "stand" animation completes. SetInfo must run before a home press, since it stores
 * the panel name that press closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;

public class SZ_EndPanel : MonoBehaviour
{
    public GameObject wordsObj;
    public Button homeBtn;
    public SkeletonGraphic sealSG;

    private string closePanel;
    /// <summary>
    /// Set on the first home press so repeated taps open the list only once; nothing here clears
    /// it, since the panel is destroyed in the same callback.
    /// </summary>
    private bool isClick;
    // Use this for initialization
    void Start()
    {
        homeBtn.onClick.AddListener(()=> {
            if(isClick)
            {
                return;
            }
            isClick = true;
            SZ_Util.Trial = false;
            SZ_Util.SZProgress.Clear();
            PanelManager.Instance.OpenPanel("SZ_List", (go) =>
            {
                SoundManager.Instance.StopSceneSound();
                SoundManager.Instance.PlayBackSound("SZSounds", "bgm_main");
                Destroy(gameObject);
                PanelManager.Instance.ClosePanel("SZ_HUDPanel");
                PanelManager.Instance.ClosePanel("SZ_AnimPanel");
                PanelManager.Instance.ClosePanel(closePanel);
            }, 0, false);
        });
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

	public void SetInfo(string panelName)
	{
        sealSG.gameObject.SetActive(false);
        if (SZ_Util.SelectWords <= SZ_Util.GetLearn(SZ_Util.SelectWords))
        {
            wordsObj.SetActive(false);
            sealSG.gameObject.SetActive(true);
            sealSG.Initialize(true);
            sealSG.AnimationState.SetAnimation(1, "stand", false).Complete += (trackEntry) => {
                homeBtn.gameObject.SetActive(true);
            };
        }
        else
        { 
            ShowWords();
            // Gives the position within a block of 100 words as 1..100 rather than 0..99, and the
            // block number below uses a ceiling. For example, 205 gives index 5 in block
            // ceil(2.05)=3, and 200 gives index 100 in block ceil(2.0)=2.
            int index = SZ_Util.SelectWords % 100;
            if (index == 0)
            {
                index = 100;
            }

            if (!SZ_Util.Trial)
            {
                SZ_Util.SaveLearn(Mathf.CeilToInt(SZ_Util.SelectWords / 100.0f), index);
            }
        }
		closePanel = panelName;
	}

    private void ShowWords()
    {
        SoundManager.Instance.PlaySound("SZSounds", new string[] { "level_end", CSVManager.Instance.GetWordsInfo(SZ_Util.SelectWords, "Sound") }, SoundType.Scene, false, null);
        wordsObj.transform.GetChild(0).GetComponent<Text>().text = CSVManager.Instance.GetWordsInfo(SZ_Util.SelectWords, "Text");
        wordsObj.SetActive(true);
        StartCoroutine(HideWords());
    }

    IEnumerator HideWords()
    {
        yield return new WaitForSeconds(3);
        wordsObj.transform.DOScale(new Vector3(0, 0, 0), 0.5f).OnComplete(() => {
            sealSG.gameObject.SetActive(true);
            sealSG.Initialize(true);
            sealSG.AnimationState.SetAnimation(1, "stand", false).Complete += (trackEntry) => {
                homeBtn.gameObject.SetActive(true);
            };
        });
    }

    private void OnDestroy()
	{
        // Releases the bundles keyed by this object's name and by the word number.
        ResourceManager.Instance.UnloadAssetBundle(gameObject.name, false);
        ResourceManager.Instance.UnloadAssetBundle(SZ_Util.SelectWords.ToString(), false);
        Util.ClearMemory();
	}
}
