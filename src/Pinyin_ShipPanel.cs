/*
 * Runs a four-round pinyin game in which a ship shoots insects: each round a spoken prompt names a
 * tone variant, and tapping the button whose text matches fires a bullet clone at the next insect.
 * Init picks the round's answer from "1" to "4" without repeats, so the four rounds use each value
 * once. Clicks stay disabled from a tap until its whole animation chain finishes, which keeps
 * level fixed while the callbacks read insectList[level - 1]. After the fourth insect, EndVoice
 * plays a cheer and EnterScene calls EndPanel on Pinyin_PracticeManager.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using DG.Tweening;

public class Pinyin_ShipPanel : Pinyin_Pra_Click {
	//战机飞行预制体
	public GameObject bullet;
	/// <summary>
	/// Targets in the order they are destroyed; this needs at least four entries because level
	/// reaches 4.
	/// </summary>
	public List<GameObject> insectList = new List<GameObject> ();
	public SkeletonGraphic ship;
	/// <summary>
	/// Answers already used in this panel; Init redraws until it finds one not listed, so it must
	/// not run once all four are present.
	/// </summary>
	List<string> answerList = new List<string> ();
	void Start () {
		answerList.Clear (); 
		wordList.Clear ();
		wordList = WordListInfo.GetWordList (AppConst.sec_id);
		answer = WordListInfo.GetLevelList (AppConst.sec_id) [AppConst.item_id - 1];
		for (int i = 0; i < selectBtns.Length; i++) {
			// A copy of i, so each listener passes its own button index rather than the final loop
			// value.
			int index = i;
			selectBtns [i].onClick.AddListener (delegate {
				CheckAnswer (index);
			});
		}
		bullet.SetActive (false);	
		Init ();
		this.gameObject.AddComponent<Pinyin_GuideManager> ();
		this.gameObject.GetComponent<Pinyin_GuideManager> ().Init (true, PlayAudio);
	}

	void PlayAudio(){
		UnitySingleton<SoundManager>.Instance.PlaySound ("PY"+Pinyin_Const.abSound, new string[]{"find_pinyin"}, SoundType.Operate,false, () => {
			// The clip name joins the section's level-list entry with the tone number held in
			// answer.
			UnitySingleton<SoundManager>.Instance.PlaySound ("PY" + Pinyin_Const.levelName, new string[]{ "tong_"+WordListInfo.GetLevelList(AppConst.sec_id)[AppConst.item_id-1]+answer }, SoundType.Operate, false,()=>{
				clickEnabled = true;
			});
		});
	}
	protected override void Init(){
		selectList.Clear ();
		int rd = Random.Range(0,4);
		answer = (rd+1).ToString();
		while(answerList.Contains(answer)){
			rd = Random.Range(0,4);
			answer = (rd+1).ToString();
		}
		selectList.Add (answer);
		answerList.Add (answer);
		// Init plays the prompt itself, so the round transition below only has to schedule Init.
		PlayAudio ();
		InitSelectBtn ();
	}
	public override void CheckAnswer (int index)
	{
		if (!clickEnabled)
			return;
		this.gameObject.GetComponent<Pinyin_GuideManager> ().Reset ();
		clickEnabled = false;
		// The tapped button's own tone clip plays first, and the answer is judged only when that
		// clip ends.
		UnitySingleton<SoundManager>.Instance.PlaySound ("PY"+Pinyin_Const.levelName, new string[]{ "tong_"+WordListInfo.GetLevelList(AppConst.sec_id)[AppConst.item_id-1]+ selectBtns[index].transform.Find("Text").GetComponent<Text>().text}, SoundType.Effect,false,()=>{
			if(answer.Equals(selectBtns[index].transform.Find("Text").GetComponent<Text>().text)){
				Debug.Log ("选择正确:"+"ship");
				UnitySingleton<SoundManager>.Instance.PlaySound ("PY"+Pinyin_Const.abSound, new string[]{ "sound_success"+Random.Range(2,4)} ,SoundType.Effect,false,()=>{
					level++;			
					ship.AnimationState.SetAnimation(0, "attack", false).Complete += delegate (Spine.TrackEntry trackEntry)
						{					
						ship.AnimationState.SetAnimation(0, "stand", true);
						};					
					GameObject bu = Instantiate (bullet, ship.transform);
					bu.SetActive (true);
					bu.transform.position = bullet.transform.position;						
					// The clone starts at the template bullet's position and flies linearly for
					// half a second to the current insect.
					bu.transform.DOMove (insectList [level-1].transform.position, 0.5f).SetEase(Ease.Linear).OnComplete (() => {
						bu.SetActive (false);
						UnitySingleton<SoundManager>.Instance.PlaySound ("PY"+Pinyin_Const.abSound, new string[]{ "airship_success"} ,SoundType.Effect,false);
						insectList [level - 1].GetComponent<SkeletonGraphic> ().AnimationState.SetAnimation (0, "bomn",false).Complete += delegate (Spine.TrackEntry trackEntry) {								
								insectList [level - 1].SetActive (false);						
								if (level == 4) {
									Debug.Log ("GameOver");
									Destroy (this.gameObject.GetComponent<Pinyin_GuideManager> ());
									Invoke ("EndVoice",2);
								} else {										
									this.gameObject.GetComponent<Pinyin_GuideManager> ().Reset ();
									LoadingAnimation (Vector3.zero);
									Invoke ("Init", 1);
								}	
							};
						});	
				});
				TrueEffectFunc(selectBtns[index].transform.position);
			}else{
				UnitySingleton<SoundManager>.Instance.PlaySound ("PY"+Pinyin_Const.abSound, new string[]{ "sound_wrong" + Random.Range (1, 3)} ,SoundType.Effect,false,()=>{
					UnitySingleton<SoundManager>.Instance.PlaySound ("PY"+Pinyin_Const.abSound, new string[]{ "airship_failure"} ,SoundType.Effect,false);
					ship.AnimationState.SetAnimation(0, "attacked", false).Complete += delegate (Spine.TrackEntry trackEntry)
						{					
						ship.AnimationState.SetAnimation(0, "stand", true);
						clickEnabled = true;
						};					
				});
			}
		});
	}
	void EndVoice(){
		UnitySingleton<SoundManager>.Instance.PlaySound ("PY"+Pinyin_Const.abSound, new string[]{ "cheers_bomb" }, SoundType.Operate,false, EnterScene);
	}
	void EnterScene(){
		GameObject.Find("PracticeManager").GetComponent<Pinyin_PracticeManager>().EndPanel ();
	}
}
