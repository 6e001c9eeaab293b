using UnityEngine;

/// <summary>
/// 小游戏解锁数据管理
/// </summary>
public class YYProgressDataManager : MonoBehaviour {


	/// <summary>
	/// 设置进度数据
	/// </summary>
	public static void SetBadgeDataBySceneID(){

		// The key is "YY" followed by the section id; the stored value 1 marks the badge as
		// earned.
		Debug.Log ("SetProgressData:YY" + AppConst.sec_id);
		PlayerPrefs.SetInt ("YY" + AppConst.sec_id, 1);

	}

	/// <summary>
	/// 获取进度数据
	/// </summary>
	/// <returns>The progress data by scene I.</returns>
	public static int GetBadgeDataBySceneID(){

		Debug.Log ("GetProgressData1:YY" + AppConst.sec_id);
		// An unset key returns 0, which reads as no badge.
		return PlayerPrefs.GetInt ("YY" + AppConst.sec_id);

	}

	public static int GetBadgeDataBySceneID(int secId){

		Debug.Log ("GetProgressData2:YY" + secId);
		return PlayerPrefs.GetInt ("YY" + secId);

	}

	/// <summary>
	/// 设置进度数据
	/// </summary>
	public static void SetProgressDataByItemID(int value){

		Debug.Log ("SetProgressData:YY" + AppConst.sec_id +AppConst.item_id);
		// The "_" keeps the ids apart, so section 1 item 12 ("YY1_12") is not section 11 item 2
		// ("YY11_2"), and no item's key is a section's badge key.
		PlayerPrefs.SetInt ("YY" + AppConst.sec_id + "_" + AppConst.item_id, value);

	}

	/// <summary>
	/// 获取进度数据
	/// </summary>
	/// <returns>The progress data by scene I.</returns>
	public static int GetProgressDataByItemID(){

		Debug.Log ("GetProgressData1:YY" + AppConst.sec_id+AppConst.item_id);
		return PlayerPrefs.GetInt ("YY" + AppConst.sec_id + "_" + AppConst.item_id);

	}

	public static int GetProgressDataByItemID(int secId,int itemId){

		Debug.Log ("GetProgressData2:YY" + secId +itemId);
		// Same key rule as the setter: "YY" + secId + "_" + itemId, and 0 when nothing is saved.
		return PlayerPrefs.GetInt ("YY" + secId + "_" + itemId);

	}

}
