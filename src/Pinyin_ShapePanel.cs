/*
 * Runs a shape-matching practice: a spoken prompt names the target letter, the learner picks the
 * matching button, and after three correct answers a closing sequence hands control back to
 * Pinyin_PracticeManager. Start loads the section word list and takes the answer from the level
 * list at item_id - 1. It then attaches a Pinyin_GuideManager that can replay the prompt.
 * CheckAnswer does nothing while clickEnabled is false, and only the prompt's final clip sets it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pinyin_ShapePanel : Pinyin_Pra_Drag {
	public GameObject Target, targetImage, targetText,electric;
	public Image progressBar;
	int itemIndex = 2;
	void Start () {
		wordList.Clear ();
		wordList = WordListInfo.GetWordList (AppConst.sec_id);
		answer = WordListInfo.GetLevelList (AppConst.sec_id) [AppConst.item_id - 1];
		PlayAudio ();
		Init ();
		this.gameObject.AddComponent<Pinyin_GuideManager> ();
		this.gameObject.GetComponent<Pinyin_GuideManager> ().Init (true, PlayAudio);
	}
	protected override void Init(){
		base.Init ();
		// itemIndex flips between 1 and 2 on every call, starting at 1, so consecutive rounds
		// alternate between the picture variants shape_<answer>1 and shape_<answer>2.
		itemIndex = itemIndex == 1 ? 2 : 1;
		Debug.Log ("shape_"+answer+itemIndex);
		targetImage.transform.localScale = Vector3.zero;
		InitSprite ("PY"+Pinyin_Const.levelName,"shape_"+answer+itemIndex,targetImage);
		targetWord.transform.localScale = Vector3.zero;
		InitSprite ("PY" + Pinyin_Const.levelName, "shape_gray" + answer + itemIndex, targetWord);
	}
	void PlayAudio(){
		UnitySingleton<SoundManager>.Instance.PlaySound ("PY"+Pinyin_Const.abSound, new string[]{"find_pinyin"}, SoundType.Operate,false, () => {
			UnitySingleton<SoundManager>.Instance.PlaySound ("PY" + Pinyin_Const.levelName, new string[]{ "letter_"+answer }, SoundType.Operate, false,()=>{
				clickEnabled = true;
			});
		});
	}
	protected override void CheckAnswer (string checkName)
	{
		if (!clickEnabled)
			return;
		this.gameObject.GetComponent<Pinyin_GuideManager> ().Reset ();
		clickEnabled = false;

		if (answer.Equals (checkName)) {
			Debug.Log ("选择正确:"+"shape");
			foreach(GameObject go in selectBtns){
				if(go.name.Equals(checkName))
					go.transform.localScale = Vector3.zero;
			}
			// Random.Range with ints excludes the upper bound, so this picks sound_success2 or
			// sound_success3.
			UnitySingleton<SoundManager>.Instance.PlaySound ("PY"+Pinyin_Const.abSound, new string[]{ "sound_success"+Random.Range(2,4) },SoundType.Operate,false,()=>{
				level++;
				// Progress moves in thirds; the third success ends the game instead of scheduling
				// another prompt and Init one second later.
				progressBar.fillAmount = level/ 3.0f;
				if (level == 3) {
					Debug.Log ("GameOver");
					Destroy (this.gameObject.GetComponent<Pinyin_GuideManager> ());
					Invoke ("EndVoice", 1);
				} else {										
					this.gameObject.GetComponent<Pinyin_GuideManager> ().Reset ();
					LoadingAnimation (Vector3.zero);
					Invoke ("PlayAudio",1);
					Invoke ("Init",1);
				}				
			});					
			// Runs at once, before the success sound ends, and swaps the gray outline for the
			// filled picture of the same variant.
			InitSprite("PY"+Pinyin_Const.levelName, "shape_w"+answer+itemIndex, targetWord);
		} else {
			UnitySingleton<SoundManager>.Instance.PlaySound ("PY"+Pinyin_Const.abSound, new string[]{ "sound_wrong" + Random.Range (1, 3) });
			clickEnabled = true;
		}
		
	}
	void EndVoice(){
		electric.SetActive (true);
		UnitySingleton<SoundManager>.Instance.PlaySound ("PY"+Pinyin_Const.abSound, new string[]{ "match_success" }, SoundType.Operate, false, () => {
			UnitySingleton<SoundManager>.Instance.PlaySound ("PY" + Pinyin_Const.abSound, new string[]{ "thanks_normal"+ Random.Range (1, 3) }, SoundType.Operate, false, () => {
				Invoke ("EnterScene", 2);
			});
		});
	}
	void EnterScene(){
		GameObject.Find("PracticeManager").GetComponent<Pinyin_PracticeManager>().Init ();
	}
}
