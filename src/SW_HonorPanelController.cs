/*
 * Slides a badge panel in and out, refreshing its eight level badges each time it opens. Show
 * flips showEnabled and starts the Move coroutine; touchEnabled stays false until Move finishes,
 * so taps during the slide are ignored. The background object bggo is shown before sliding in and
 * hidden after sliding out, and its own button also calls Show, so tapping it closes the panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Security.Cryptography;

public class SW_HonorPanelController : MonoBehaviour {
    private bool touchEnabled = true;
    private string sourcePath = "";
    private bool showEnabled;
	public GameObject bggo;
	
	void Start()
	{
        Debug.Log("Honor----->" + transform.localPosition);
        bggo.GetComponent<Button>().onClick.AddListener(Show);
	}
	public void InitHonor()
    {
		// The loop index, not the level name, is what GetProgressData receives, so the case order
		// decides which progress record each badge reads; a result of 1 shows the coloured badge,
		// anything else the _gray variant.
		for(int i=0;i<8;i++)
		{
			string levelName = "";
			switch (i)
            {
                case 0:
                    levelName = "Number";
                    break;
                case 1:
                    levelName = "Animal";
                    break;
                case 2:
                    levelName = "Color";
                    break;
                case 3:
                    levelName = "Profession";
                    break;
                case 4:
                    levelName = "Body";
                    break;
                case 5:
                    levelName = "Fruit";
                    break;
                case 6:
                    levelName = "Family";
                    break;
                case 7:
                    levelName = "Cloth";
                    break;
				default :
					levelName = "Number";
					break;
			}
			if(SW_ProgressDataManager.GetProgressData(i, 5) == 1)
			{
				// Each badge is a child named Badge plus the level name, under a child named
				// Badge.
				GameObject go = transform.Find("Badge").Find("Badge" + levelName).gameObject;
				ResetSprite(go, "badge_" + levelName);
			}
			else 
			{
				GameObject go = transform.Find("Badge").Find("Badge" + levelName).gameObject;
				ResetSprite(go, "badge_" + levelName + "_gray");
			}
		}
    }

    /// <summary>
    /// Loads the sprite from the SWBadge bundle and applies it at native size; an empty or
    /// non-Sprite result, or a destroyed panel, leaves the image unchanged.
    /// </summary>
    private void ResetSprite(GameObject honorGO, string assetName)
    {

        UnitySingleton<ResourceManager>.Instance.LoadSprite("SWBadge", new string[1] { assetName }, delegate (UnityEngine.Object[] objs)
        {
            if (objs.Length == 0)
            {
                return;
            }
            Sprite sprite = objs[0] as Sprite;
            if (sprite == null)
            {
                return;
            }

			if(this == null)
            {
                return;
            }
            
            honorGO.GetComponent<Image>().sprite = sprite;
            honorGO.GetComponent<Image>().SetNativeSize();
            honorGO.transform.localScale = Vector3.one;
        });

    }


    public void Show()
    {
        //点击声音
        if (touchEnabled == true)
        {
            GameObject.Find("BtnClickAudio").GetComponent<AudioSource>().Play();
            touchEnabled = false;
            // Badges are refreshed only when opening, because showEnabled is still false before
            // the flip below.
            if (showEnabled == false)
            {
                NativeManager.StatisticFunc("ClickBadge", "Badge");
                InitHonor();
            }
            showEnabled = !showEnabled;
            StartCoroutine(Move());
        }
    }

    private IEnumerator Move()
    {
		if(showEnabled == true)
		{
            bggo.SetActive(true);
			// x 700 is the shown position and 1542 the hidden one; at 2000 units per second the
			// 842-unit slide takes about 0.42 s, and the final assignment snaps out any leftover
			// distance.
			Vector3 targetPos = new Vector3(700f, this.transform.localPosition.y, this.transform.localPosition.z);
			while (Vector3.Distance(transform.localPosition, targetPos) > 0.01f)
			{
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetPos, 2000f * Time.deltaTime);
                yield return null;
            }
            transform.localPosition = targetPos;
		}
		else 
		{
			Vector3 targetPos = new Vector3(1542f, this.transform.localPosition.y, this.transform.localPosition.z);
			while (Vector3.Distance(transform.localPosition, targetPos) > 0.01f)
			{
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetPos, 2000f * Time.deltaTime);
                yield return null;
            }
            transform.localPosition = targetPos;
            bggo.SetActive(false);
		}
        touchEnabled = true;
        StopCoroutine("Move");
    }


}
