/*
 * Maps AppConst.sec_id to the scene and asset bundle of each town section. Values 1 to 7 each have
 * their own entry, and anything else, including 8, shares the outer-space fallback.
 */
using UnityEngine;

public class TownSceneNameManager : MonoBehaviour
{
	public static string GetSceneName()
	{
		if (AppConst.sec_id == 1)
		{
			return "TownMarket1";
		}
		if (AppConst.sec_id == 2)
		{
			return "TownCook1";
		}
		if (AppConst.sec_id == 3)
		{
			return "TownCake";
		}
		if (AppConst.sec_id == 4)
		{
			return "TownFireBegin";
		}
		if (AppConst.sec_id == 5)
		{
			return "TownPolice";
		}
		if (AppConst.sec_id == 6)
		{
			return "TownTeethDoctor1";
		}
		if (AppConst.sec_id == 7)
		{
			return "TownDinosaur1";
		}
		// Reached for 8, 0, negative values and anything above 7.
		return "TownSpaceControl";
	}

	public static string GetBundleName()
	{
		string text = "";
		if (AppConst.sec_id == 1)
		{
			text = "townmarket";
		}
		else if (AppConst.sec_id == 2)
		{
			text = "towncook";
		}
		else if (AppConst.sec_id == 3)
		{
			text = "towncake";
		}
		else if (AppConst.sec_id == 4)
		{
			text = "townfireman";
		}
		else if (AppConst.sec_id == 5)
		{
			text = "townpolice";
		}
		else if (AppConst.sec_id == 6)
		{
			text = "townteeth";
		}
		else if (AppConst.sec_id == 7)
		{
			text = "towndinosaur";
		}
		else
		{
			text = "townouterspace";
		}
		// Every bundle name gets a "res" prefix; for example, sec_id 3 gives "restowncake" and 9
		// gives "restownouterspace".
		return "res" + text;
	}
}
