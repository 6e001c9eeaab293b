/*
 * Shows the results of a review round. SetWordsInfo writes each word into a row and starts
 * ShowResult, which reveals a right or wrong mark on one row every 0.6 seconds and adds 10 percent
 * per correct word. When all marks are shown it displays the score and the two buttons. Both
 * buttons destroy the panel and report the choice through OnClickBtn: 0 for end, 1 for replay.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Spine.Unity;
using System.Collections;

public class SZ_ReviewEndPanel : MonoBehaviour
{
    public delegate void ClickBtn(int type);
    /// <summary>
    /// Set by the panel's opener; receives 0 from the end button and 1 from the reset button.
    /// </summary>
    public ClickBtn OnClickBtn;

    /// <summary>
    /// Row objects: child 0 holds the word text and child 1 the Spine mark; there must be at least
    /// as many rows as dictionary entries.
    /// </summary>
    public List<GameObject> wordsList;

    public Text rateText;

    public Button endBtn;
    public Button resetBtn;

    private void Start()
    {
        endBtn.onClick.AddListener(OnClickEnd);
        resetBtn.onClick.AddListener(OnClickReset);

        UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", "review01_grade", SoundType.Scene, false, null);
    }

    private void Update()
    {

    }

    public void SetWordsInfo(Dictionary<string, bool> dictionary)
    {
        // The buttons stay hidden until every mark has been shown, so no choice can be made
        // partway through.
        endBtn.gameObject.SetActive(false);
        resetBtn.gameObject.SetActive(false);
        rateText.text = "";

        int index = 0;

        foreach (KeyValuePair<string, bool> pair in dictionary)
        {
            wordsList[index].transform.GetChild(1).gameObject.SetActive(false);
            wordsList[index].transform.GetChild(0).GetComponent<Text>().text = pair.Key;
            index++;
        }

        StartCoroutine(ShowResult(dictionary));
    }

    private IEnumerator ShowResult(Dictionary<string, bool> dictionary)
    {
        int rate = 0;
        int index = 0;

        foreach (KeyValuePair<string, bool> pair in dictionary)
        {
            SkeletonGraphic sg = wordsList[index].transform.GetChild(1).GetComponent<SkeletonGraphic>();
            sg.Initialize(false);
            sg.gameObject.SetActive(true);
            if (pair.Value)
            {
                // Ten correct words give 100%, and seven give 70%.
                rate += 10;
                sg.AnimationState.SetAnimation(1, "right", false);
            }
            else
            {
                sg.AnimationState.SetAnimation(1, "wrong", false);
            }

            index++;
            yield return new WaitForSeconds(0.6f);
        }

        endBtn.gameObject.SetActive(true);
        resetBtn.gameObject.SetActive(true);
        rateText.text = rate + "%";
    }

    private void OnClickEnd()
    {
        UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false);
        UnitySingleton<SoundManager>.Instance.PlayBackSound("SZSounds", "bgm_main");
        Destroy(gameObject);
        // Destroy takes effect at the end of the frame, so this callback still runs.
        if (OnClickBtn != null)
        {
            OnClickBtn(0);
        }
    }

    private void OnClickReset()
    {
        // Assumes exactly ten rows, one per word of a round.
        for (int i = 0; i < 10; i++)
        {
            wordsList[i].transform.GetChild(1).GetComponent<SkeletonGraphic>().gameObject.SetActive(false);
        }
        Destroy(gameObject);
        if (OnClickBtn != null)
        {
            OnClickBtn(1);
        }
    }

    private void OnDestroy()
    {
        // Unloads the asset bundle named after this object and frees memory when the panel goes
        // away.
        UnitySingleton<ResourceManager>.Instance.UnloadAssetBundle(gameObject.name);
        Util.ClearMemory();
    }
}
