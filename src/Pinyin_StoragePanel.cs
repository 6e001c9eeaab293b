/*
 * Runs a three-round pinyin sorting game: a prompt names a letter, the buttons show boxes with
 * hidden text, and tapping the one whose text matches sends its item along a path onto the next
 * storage slot. Start loads the word list and answer, wires each button to CheckAnswer with its
 * own index, and attaches a Pinyin_GuideManager that replays the prompt. Every tap first plays
 * that button's letter clip and then judges it; a wrong box hops and re-enables clicks, while a
 * correct one fills endPosGOs[level - 1]. After the third fill the box slides away and EnterScene
 * calls Init on Pinyin_PracticeManager.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Pinyin_StoragePanel : Pinyin_Pra_Click {
	//车辆路标
	public GameObject midPosGO,box;
	/// <summary>
	/// Storage slots are filled in order; this needs at least three entries because level reaches
	/// 3.
	/// </summary>
	public GameObject[] endPosGOs;
	public SkeletonGraphic laugh,lunzi1,lunzi2;
	int itemIndex = 2;
	// Start is called before the first frame update
	void Start () {
		wordList.Clear ();
		wordList = WordListInfo.GetWordList (AppConst.sec_id);
		answer = WordListInfo.GetLevelList (AppConst.sec_id) [AppConst.item_id - 1];
		PlayAudio ();
		for (int i = 0; i < selectBtns.Length; i++) {
			int index = i;
			selectBtns [i].onClick.AddListener (delegate {
				CheckAnswer (index);
			});
		}
		Init ();
		this.gameObject.AddComponent<Pinyin_GuideManager> ();
		this.gameObject.GetComponent<Pinyin_GuideManager> ().Init (true, PlayAudio);
	}
	void PlayAudio(){
		UnitySingleton<SoundManager>.Instance.PlaySound ("PY"+Pinyin_Const.abSound, new string[]{"find_pinyin"}, SoundType.Operate,false, () => {
			UnitySingleton<SoundManager>.Instance.PlaySound ("PY" + Pinyin_Const.levelName, new string[]{ "letter_"+answer }, SoundType.Operate, false,()=>{
				clickEnabled = true;
			});
		});
	}
	protected override void InitSelectBtn ()
	{
		initCount = 0;
		// The slot that receives the answer; every other slot gets a distractor.
		int rd = UnityEngine.Random.Range(0,selectBtns.Length);
		selectList.Add (answer);
		for (int i = 0; i < selectBtns.Length; i++) {
			// Alpha 0 keeps the letter invisible, while the text still serves as the key that
			// CheckAnswer compares.
			selectBtns [i].transform.Find ("Text").GetComponent<Text> ().color = new Color32 (50,50,50,0);
			selectBtns [i].transform.localScale = Vector3.zero;
			if (rd == i) {
				// Only the answer's item sprite alternates between variants 1 and 2 across rounds;
				// distractors pick 1 or 2 at random.
				itemIndex = itemIndex == 1 ? 2 : 1;
				selectBtns [i].transform.Find ("Text").GetComponent<Text> ().text = answer;
				selectBtns [i].transform.Find ("Item").localScale = Vector3.zero;
				selectBtns [i].transform.Find ("Image").localScale = Vector3.zero;
				InitSprite ("PYlevel"+AppConst.sec_id,"storage_"+answer+itemIndex,selectBtns[i].transform.Find("Item").gameObject);

				InitSprite ("PYlevel"+AppConst.sec_id,"box_"+answer,selectBtns[i].transform.Find("Image").gameObject,InitEnd);
			} else {
				string item = wordList [UnityEngine.Random.Range (0, wordList.Count)];
				// Redraws until the word is not already on a button, so wordList needs at least as
				// many distinct words as there are buttons.
				while (selectList.Contains (item)) {
					item=wordList [UnityEngine.Random.Range (0, wordList.Count)];
				}
				selectList.Add (item);
				selectBtns [i].transform.Find ("Text").GetComponent<Text> ().text = item;


				InitSprite ("PYlevel"+AppConst.sec_id,"storage_"+item+UnityEngine.Random.Range(1,3),selectBtns[i].transform.Find("Item").gameObject);

				InitSprite ("PYlevel"+AppConst.sec_id,"box_"+item,selectBtns[i].transform.Find("Image").gameObject,InitEnd);
			}
		}
					
	}
	public override void CheckAnswer (int index)
	{
		if (!clickEnabled)
			return;
		this.gameObject.GetComponent<Pinyin_GuideManager> ().Reset ();
		clickEnabled = false;
		UnitySingleton<SoundManager>.Instance.PlaySound ("PY"+selectBtns [index].transform.Find ("Text").GetComponent<Text> ().text, new string[]{ "letter_"+selectBtns [index].transform.Find ("Text").GetComponent<Text> ().text }, SoundType.Effect, false, () => {
			if(answer.Equals(selectBtns[index].transform.Find("Text").GetComponent<Text>().text)){
				Debug.Log ("选择正确:"+"storage");
				UnitySingleton<SoundManager>.Instance.PlaySound ("PY"+Pinyin_Const.abSound, new string[]{ "sound_success"+Random.Range(2,4)} ,SoundType.Effect,false);
				level++;
				GameObject trueGO = Instantiate (selectBtns [index].transform.Find ("Item").gameObject, endPosGOs[level-1].transform.parent);
				selectBtns [index].transform.localScale = Vector3.zero;
				trueGO.transform.position = selectBtns [index].transform.Find("Item").position;
				// The copy flies for one second from the button through midPosGO to the slot, and
				// the slot then takes the item's sprite at native size.
				trueGO.transform.DOPath(new Vector3[]{trueGO.transform.position,midPosGO.transform.position,endPosGOs[level-1].transform.position},1).OnComplete(()=>{
					trueGO.SetActive(false);
				endPosGOs[level-1].GetComponent<Image>().sprite=selectBtns [index].transform.Find ("Item").GetComponent<Image>().sprite;
					endPosGOs[level-1].GetComponent<Image>().SetNativeSize();
					endPosGOs[level-1].transform.localScale = Vector3.one;
					if (level == 3) {
						Debug.Log ("GameOver");
						Destroy (this.gameObject.GetComponent<Pinyin_GuideManager> ());
						laugh.AnimationState.SetAnimation(0, "success", false).Complete += delegate (Spine.TrackEntry trackEntry)
						{					
						laugh.AnimationState.SetAnimation(0, "stand", true);
						lunzi1.AnimationState.SetAnimation(0, "stand", true);
						lunzi2.AnimationState.SetAnimation(0, "stand", true);
							// The box slides to local x 1200 over two seconds before the closing
							// cheers play.
							box.transform.DOLocalMoveX(1200,2).OnComplete(EndVoice);
						};
					} else {										
						this.gameObject.GetComponent<Pinyin_GuideManager> ().Reset ();
						LoadingAnimation (Vector3.zero);
						// Both run after a one-second delay, which lets the loading animation show
						// before the next prompt and buttons appear.
						Invoke ("PlayAudio",1);
						Invoke ("Init",1);
					}				
				});
			}else{
				UnitySingleton<SoundManager>.Instance.PlaySound ("PY"+Pinyin_Const.abSound, new string[]{ "sound_wrong" + Random.Range (1, 3) } ,SoundType.Effect,false);
				// A wrong pick hops in place with height 10, two jumps, over one second; clicks
				// return only when the hop ends.
				selectBtns[index].transform.DOLocalJump(selectBtns[index].transform.localPosition,10,2,1).OnComplete(()=>{
					clickEnabled = true;
				});
			}
		});
	}
	void EndVoice(){
		UnitySingleton<SoundManager>.Instance.PlaySound ("PY"+Pinyin_Const.abSound, new string[]{ "cheers_toy1","cheers_toy2" }, SoundType.Operate,false, () => {
			Invoke ("EnterScene", 2);
		});
	}
	void EnterScene(){
		GameObject.Find("PracticeManager").GetComponent<Pinyin_PracticeManager>().Init ();
	}



}
