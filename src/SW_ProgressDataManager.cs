using UnityEngine;

/// <summary>
/// Sight-word topic progress: one flag per topic section and menu item (song, read, game, card,
/// book, badge), kept in PlayerPrefs as YYProgressDataManager keeps the letters'.
/// </summary>
public class SW_ProgressDataManager {

	/// <summary>
	/// Marks the current item (AppConst.sec_id, AppConst.item_id) as done. Only a bought session
	/// (trial "0") counts, as the topic menu shows flags and badges only then.
	/// </summary>
	public static void SetProgressData(){

		if (!AppConst.trial.Equals ("0")) {
			Debug.Log ("SetProgressData skipped in trial:SW" + AppConst.sec_id + "_" + AppConst.item_id);
			return;
		}
		Debug.Log ("SetProgressData:SW" + AppConst.sec_id + "_" + AppConst.item_id);
		PlayerPrefs.SetInt ("SW" + AppConst.sec_id + "_" + AppConst.item_id, 1);

	}

	/// <summary>
	/// The flag of the current item; 0 when nothing is saved.
	/// </summary>
	public static int GetProgressData(){

		return GetProgressData (AppConst.sec_id, AppConst.item_id);

	}

	public static int GetProgressData(int secId, int itemId){

		// The underscore keeps section 1 item 12 apart from section 11 item 2.
		return PlayerPrefs.GetInt ("SW" + secId + "_" + itemId);

	}

}
