/*
 * Chooses and loads the practice panels for the current pinyin, Pinyin_Const.levelName. Start
 * reports the Step4 statistics and calls Init, which advances gameStep. Step 1 loads a panel from
 * the cake, storage, juice or shape list, and any later step loads one from the hat, gift,
 * popcorn, train, ship or fireworks list. Each loaded panel goes under panels, and then
 * CloseLastPanel removes what came before it. EndPanel sends the step-5 statistic and opens the
 * balance panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
public class Pinyin_PracticeManager : MonoBehaviour
{
	public Transform panels;
	/// <summary>
	/// One pinyin can match a list in each step: for example a is in cakeList for step 1 and in
	/// hatList for step 2.
	/// </summary>
	List<string> cakeList = new List<string>()
	{
		"a", "u", "m", "n", "h", "z", "zh", "w", "ao", "ve", "in", "eng", "chi", "ci", "yu", "yun"
	};//蛋糕关卡的Pinyin
	List<string> storageList = new List<string>()
	{
		"o", "v", "f", "l", "j", "c", "ch", "ai", "ou", "er", "un", "ing", "shi", "si", "ye", "yuan"
	};//储药罐关卡的Pinyin
	List<string> juiceList = new List<string>()
	{
		"e", "b", "d", "g", "q", "s", "sh", "ei", "iu", "an", "vn", "ong", "ri", "yi", "yue", "ying"
	};//果汁机关卡的Pinyin


	List<string> shapeList = new List<string>()
	{
		"i", "p", "t", "k", "x", "r", "y", "ui", "ie", "en", "ang", "zhi", "zi", "wu", "yin"
	};//变身关卡的Pinyin

	List<string> hatList = new List<string>()
	{
		"a", "b", "n", "q", "zh", "ei", "ve", "vn", "chi", "yi", "yun"
	};//帽子关卡的Pinyin


	List<string> giftList = new List<string>()
	{
		"o", "p", "l", "x", "ch", "ui", "er", "ang", "shi", "wu", "yuan"
	};//送礼物关卡的Pinyin

	List<string> popcornList = new List<string>()
	{
		"e", "m", "g", "z", "sh", "ao", "an", "eng", "ri", "yu", "ying"
	};//包米花关卡的Pinyin

	List<string> trainList = new List<string>()
	{
		"i", "f", "k", "c", "y", "ou", "en", "ing", "zi", "ye"
	};//小火车关卡的Pinyin

	List<string> shipList = new List<string>()
	{
		"u", "d", "h", "s", "w", "iu", "in", "ong", "ci", "yue"
	};//轮船关卡的Pinyin

	List<string> fireworksList = new List<string>()
	{
		"v", "t", "j", "r", "ai", "ie", "un", "zhi", "si", "yin"
	};//烟花关卡的Pinyin

	int gameStep ;
	void Start () {
		NativeManager.StatisticFunc("Step4",AppConst.item_id.ToString());
		ShuShuFunc("bplay_item_s4");
		// Init raises this to 1 straight away, so the first load uses the step-1 lists.
		gameStep = 0;
		Init ();
	}

	public void Init ()
	{
		gameStep++;
		InitGamePanel ();
	}



	void InitGamePanel ()
	{
        Debug.Log(Pinyin_Const.levelName); 
        // If levelName is in none of the lists for the step, no panel loads and CloseLastPanel is
        // not called.
        if (gameStep == 1)
        {
            if (cakeList.Contains(Pinyin_Const.levelName))
                InitPanel("CakePanel", CloseLastPanel);
            else if (storageList.Contains(Pinyin_Const.levelName))
                InitPanel("StoragePanel", CloseLastPanel);
            else if (juiceList.Contains(Pinyin_Const.levelName))
                InitPanel("JuicePanel", CloseLastPanel);
            else if (shapeList.Contains(Pinyin_Const.levelName))
                InitPanel("ShapePanel", CloseLastPanel);
        }
        else
        {
            if (hatList.Contains(Pinyin_Const.levelName))
                InitPanel("HatPanel", CloseLastPanel);
            else if (giftList.Contains(Pinyin_Const.levelName))
                InitPanel("GiftPPanel", CloseLastPanel);
            else if (popcornList.Contains(Pinyin_Const.levelName))
                InitPanel("PopCornPanel", CloseLastPanel);
            else if (trainList.Contains(Pinyin_Const.levelName))
                InitPanel("TrainPanel1", CloseLastPanel);
            else if (shipList.Contains(Pinyin_Const.levelName))
                InitPanel("ShipPanel", CloseLastPanel);
            else if (fireworksList.Contains(Pinyin_Const.levelName))
                InitPanel("FireWorksPanel", CloseLastPanel);
        }
		
	}

	void InitPanel (string panelName, Action callback = null)
	{
		print (panelName);
		// The panel is built inside the load callback. An empty result, a non-GameObject asset or
		// a destroyed manager returns before instantiating or calling callback, which leaves the
		// previous panel in place.
		ResourceManager.Instance.LoadPrefab ("PYPrefabs/" + panelName, panelName, (objs) => 
		{
			if (objs.Length == 0)
				return;
			
			GameObject obj = objs[0] as GameObject;
			if (obj == null)
				return;
			
			if (this == null)
				return;
			
			GameObject panel = Instantiate (obj) as GameObject;
			// Setting the parent appends the panel as the last child, which CloseLastPanel relies
			// on.
			panel.transform.parent = panels;
			
			panel.transform.localPosition = Vector3.zero;
			panel.transform.localScale = Vector3.one;
			panel.name = panelName;

			if (callback != null)
				callback ();
			
		});
	}

	void CloseLastPanel ()
	{
		// At step 1 the previous panel belongs to RSXLManager. Later steps find the old and new
		// panels under panels, with the old one at child 0, and also unload unused assets and
		// force a garbage collection.
		if (gameStep == 1) {
			GameObject.Find ("RSXLManager").GetComponent<RSXLManager> ().DestroyPanel();
		}
		else {
			Destroy (panels.GetChild (0).gameObject);
			Resources.UnloadUnusedAssets ();
			GC.Collect ();
		}

	}




	void ShuShuFunc (string stepName)
	{
		// Both ids are sent as strings, while trial is stored as it is.
		JsonData jsd = new JsonData ();
		jsd ["sec_id"] = AppConst.sec_id.ToString ();
		jsd ["item_id"] = AppConst.item_id.ToString ();
		jsd ["trial"] = AppConst.trial;
		NativeManager.TAStatisticFunc (stepName, jsd);
	}

	public void EndPanel ()
	{
		print ("EndPanel");
		ShuShuFunc ("bplay_item_s5");
		PanelManager.Instance.OpenPanel ("PYPrefabs", "BalancePanel");
	}
}
