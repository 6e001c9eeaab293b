/*
 * Runs a card-picking game in rounds: a target word is shown and spoken, four cards are dealt face
 * up, turned face down, and the player taps one to reveal it. Start wires the buttons and calls
 * InitCard, which picks the words and starts the sprite loads. Each finished load calls
 * CardAnimation, which deals the cards once all sprites are in and schedules the flip back. When a
 * flip-back ends, clicks are enabled; a click flips one card up, and DoComplete scores it and then
 * either starts the next round or opens the results panel. clickEnabled, trueIdx, cardList and the
 * counters are the state shared along that path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using Object = UnityEngine.Object;

public class CardPracticeManager : MonoBehaviour {

	private string sourcePath = "";

	public Text trueScore;
	public Text falseScore;
	/// <summary>
	/// Static and shared by every instance; it picks the block of letter indexes that InitCard
	/// draws from, and Start uses it to set cardCount.
	/// </summary>
	public static int sceneId=1;

	public Button[] cardBtns;

	public GameObject[] cardPosList;
	public GameObject resetPos;

	public Text wordText;

	private AudioSource _audio;

	/// <summary>
	/// 1-based slot (Card1 to Card4) that holds the correct word this round; DoComplete compares
	/// the revealed card number against it.
	/// </summary>
	private int trueIdx = 0;
	/// <summary>
	/// Width of the letter range for the target word; doubled, it is the number of rounds before
	/// the session ends.
	/// </summary>
	private int cardCount = 0;

	private int trueCount=0;
	private int falseCount=0;

	private bool clickEnabled=false;
	/// <summary>
	/// Count of card sprites loaded this round; CardAnimation waits until it equals
	/// cardPosList.Length.
	/// </summary>
	private int cardInitCount=0;

	private float moveSpeed = 1500;

	private string currentName="";
	private string currentLetter="";

	private GameObject effectCard;

	/// <summary>
	/// Colors already used this round, so each of the four faces has a different color.
	/// </summary>
	private List<string> colorList=new List<string> ();
	/// <summary>
	/// Target words already asked this session; it stops repeats, and its Count decides when the
	/// session ends.
	/// </summary>
	private List<string> cardList=new List<string>();

	void Awake() {
		_audio = gameObject.GetComponent<AudioSource> ();
	}

	// Use this for initialization
	void Start () {
		TAStatistic (1);
		for (int i = 0; i < cardBtns.Length; i++) {
			Button btn = cardBtns [i];
			// Copied into a local so each lambda captures its own 1-based number, which matches
			// the Card1..Card4 object names.
			int btnIndex = i + 1;
			Debug.Log(btnIndex+"================");
			cardBtns [i].onClick.AddListener (() => {
				ClickCard (btn, btnIndex);
			});
		}
		if (sceneId < 5) {
			cardCount=4;
		} else {
			cardCount=5;
		}
		SetScore ();
		InitCard ();
	}

	public void InitCard() {

		ResetCard ();

		colorList.Clear ();
		
		// Random.Range with ints excludes the upper bound, so this gives 1 to 4.
		trueIdx = UnityEngine.Random.Range (1, 5);
		// Letter index from the sceneId block: sceneId 2 with cardCount 4 gives 5 to 8, and
		// sceneId 5 with cardCount 5 gives 17 to 21. Each letter has two words, chosen by index 1
		// or 2.
		int currentLetterIndex = UnityEngine.Random.Range (sceneId*4-3,sceneId*4-3+cardCount);
		int trueWordIndex = UnityEngine.Random.Range (1, 3);
		string trueWord = LetterType.getWord (currentLetterIndex, trueWordIndex);
		string color = LetterType.getCardColor (currentLetterIndex, trueWordIndex);
		// Draws again until the word has not already been a target in this session.
		while (cardList.Contains (trueWord)) {
			currentLetterIndex = UnityEngine.Random.Range (sceneId*4-3,sceneId*4-3+cardCount);
			trueWordIndex = UnityEngine.Random.Range (1, 3);
			trueWord = LetterType.getWord (currentLetterIndex, trueWordIndex);
			color = LetterType.getCardColor (currentLetterIndex, trueWordIndex);
		}
		currentName = trueWord;
		currentLetter = LetterType.getLetter (currentLetterIndex);

		// The target's color is registered first, so no distractor can share it.
		colorList.Add (color);
		cardList.Add (trueWord);
		wordText.text = trueWord;

		for (int i = 1; i < 5; i++) {
			GameObject cardGO = transform.Find ("Card" + i).Find ("Front").gameObject;
			if (i == trueIdx) {
				InitCardImage(trueWord,cardGO);
			} else {
				// Distractors come from letters 1 to 26 and are drawn again until their color is
				// unused this round.
				int randIndex = UnityEngine.Random.Range (1, 27);
				int wordIndex = UnityEngine.Random.Range (1, 3);
				string cardWord= LetterType.getWord (randIndex, wordIndex);
				string cardColor = LetterType.getCardColor (randIndex, wordIndex);
				while (colorList.Contains(cardColor)) {
					randIndex = UnityEngine.Random.Range (1, 27);
					wordIndex = UnityEngine.Random.Range (1, 3);
					cardWord= LetterType.getWord (randIndex, wordIndex);
					cardColor = LetterType.getCardColor (randIndex, wordIndex);
				}
				colorList.Add (cardColor);
				InitCardImage(cardWord,cardGO);
			}
		}

	}

	private void ResetCard() {
		clickEnabled=false;
		colorList.Clear ();
		cardInitCount = 0;
		for (int i = 1; i < 5; i++) {
			transform.Find ("Card"+i).Find("Front").localScale = Vector3.one;
			transform.Find ("Card"+i).Find("Back").localScale = Vector3.zero;
			// Cards start face up (Front shown, Back scaled to zero), turned to 180 degrees and
			// stacked at resetPos before dealing.
			transform.Find ("Card"+i).transform.DORotate (new Vector3 (0, 180, 0), 0.3f,RotateMode.FastBeyond360);
			transform.Find ("Card"+i).localPosition = resetPos.transform.localPosition;
		}
	}

	/// <summary>
	/// The load is asynchronous. The callback ignores an empty result, a non-sprite or a missing
	/// target, and only a successful load counts toward cardInitCount.
	/// </summary>
	private void InitCardImage(string cardImageName,GameObject cardGO) {
		UnitySingleton<ResourceManager>.Instance.LoadSprite("Cards",new string[]{"card_"+cardImageName},(Object[] objs)=>{
			if(objs.Length == 0)
			{
				return;
			}

			Sprite sp = objs[0] as Sprite;

			if(sp == null)
			{
				return;
			}


			if(cardGO == null)
			{
				return;
			}

			cardGO.GetComponent<Image>().sprite = sp;
			cardGO.GetComponent<Image>().SetNativeSize();
			cardGO.transform.localScale = Vector3.one;

			cardInitCount++;
			CardAnimation();
		});
	}

	private void StartClickFunc() {

		FirstFlipCard ();
	}

	private void FirstFlipCard() {
		for (int i = 0; i < 4; i++) {
			FlipBack (i+1);
		}
	}

	/// <summary>
	/// Turns to 90 degrees, where the card is edge-on, and swaps the visible side there so the
	/// change can't be seen. It then turns to 180, and on completion reports the card as revealed.
	/// </summary>
	private void FlipFront(int cardNum) {

		Transform btnTransform=transform.Find ("Card"+cardNum).transform;

		Sequence mySequence = DOTween.Sequence ();
		mySequence.Append(btnTransform.DORotate (new Vector3 (0, 90, 0), 0.3f,RotateMode.FastBeyond360).OnComplete(()=>{
			btnTransform.Find("Front").localScale = Vector3.one;
			btnTransform.Find("Back").localScale = Vector3.zero;
		}));
		mySequence.Append(btnTransform.DORotate (new Vector3 (0, 180, 0), 0.3f,RotateMode.FastBeyond360).OnComplete(()=>{
		}));
		mySequence.SetLoops (1).SetEase(Ease.Linear).OnComplete (()=>{
			DoComplete(cardNum,true);
		});
	}

	/// <summary>
	/// Mirror of FlipFront that ends at 0 degrees with the back showing. The 2 second delay keeps
	/// the faces visible before they hide, and completion enables clicking.
	/// </summary>
	private void FlipBack(int cardNum) {

		Transform btnTransform=transform.Find ("Card"+cardNum).transform;

		Sequence mySequence = DOTween.Sequence ();
		mySequence.Append(btnTransform.DORotate (new Vector3 (0, 90, 0), 0.3f,RotateMode.FastBeyond360).OnComplete(()=>{
			btnTransform.Find("Front").localScale = Vector3.zero;
			btnTransform.Find("Back").localScale = Vector3.one;
		}));
		mySequence.Append(btnTransform.DORotate (new Vector3 (0, 0, 0), 0.3f,RotateMode.FastBeyond360).OnComplete(()=>{
		}));
		mySequence.SetLoops (1).SetDelay (2).SetEase(Ease.Linear).OnComplete (()=>{
			DoComplete(cardNum,false);
		});
	}

	private void CardAnimation() {
		// Acts only on the load that completes the set. Card i slides in over 0.3 + 0.1*i seconds,
		// so Card1 lands at 0.4 s and Card4 at 0.7 s.
		if (cardInitCount == cardPosList.Length) {
			for (int i = 1; i < 5; i++) {
				transform.Find ("Card"+i).DOLocalMoveX (cardPosList[i-1].transform.localPosition.x,0.3f+0.1f*i,false).OnComplete(()=>{      
						PlayAudio("shuffle");      
					});
			}
			UnitySingleton<SoundManager>.Instance.PlaySound("YY"+ Yingyu_Const.abSound,new string[]{"find_the" },SoundType.Operate, false, ()=>{
				UnitySingleton<SoundManager>.Instance.PlaySound(currentLetter,new string[]{"audio_card_"+currentName }, SoundType.Operate, false, null);
			});
			// The 0.7 s wait matches the slowest card move before the flip-back begins.
			Invoke ("StartClickFunc", 0.70f);
		}
	}

	private void PlayAudio(string audioName){
		Debug.Log ("Audio/English/" + audioName);
		// Keeps only the text after the last slash, so "SoundEffect/sound_fail" becomes
		// "sound_fail". With no slash, LastIndexOf returns -1 and the whole name is kept.
		audioName=audioName.Substring(audioName.LastIndexOf("/")+1);
		UnitySingleton<SoundManager>.Instance.PlaySound("YY"+ Yingyu_Const.abSound,audioName,_audio);
	}

	/// <summary>
	/// true means a card was just revealed and must be judged. false means a flip-back ended, which
	/// only enables clicks; each of the four flip-backs sets the flag.
	/// </summary>
	private void DoComplete(int cardNum,bool flipEnabled) {
		if (flipEnabled) {
			Debug.Log ("Check Answer");
			if (cardNum == trueIdx) {
				UnitySingleton<ResourceManager>.Instance.LoadPrefab ("Cards", "TrueCard", (Object[] objs) => {
					if (objs.Length == 0)
					{
						return;
					}

					GameObject ef = objs[0] as GameObject;

					if (ef == null)
					{
						return;
					}

					// Unity's overloaded null check: it stops if this component was destroyed
					// before the prefab finished loading.
					if(this == null)
					{
						return;
					}

					effectCard=GameObject.Instantiate(ef);
					Transform tr=transform.Find("Card"+cardNum);
					effectCard.transform.parent = tr.transform;
					effectCard.transform.localPosition=Vector3.zero;
					Debug.Log(effectCard.transform.localPosition);
					effectCard.transform.localScale=Vector3.one;

					trueCount++;
					SetScore();

					UnitySingleton<SoundManager>.Instance.PlaySound(currentLetter,new string[]{"audio_card_"+currentName }, SoundType.Operate, false, ()=>{
						PlayAudio("sound_success");
						// cardList gains one word per round, so the session ends after cardCount*2
						// rounds: 8 when cardCount is 4, 10 when it is 5. A correct pick waits for
						// the word and success audio before moving on.
						if(cardList.Count>= cardCount*2){
							cardList.Clear();
							TAStatistic(5);
							UnitySingleton<PanelManager>.Instance.OpenPanel("commonpanel","PricticePanel");
						}else{
							Invoke("InitCard",1);
						}
					});
				});
			} else {
				// A wrong pick skips the effect and ends or advances at once, with the same round
				// limit.
				PlayAudio("sound_fail");
				falseCount++;
				SetScore();

				if(cardList.Count>= cardCount*2){
					cardList.Clear();
					TAStatistic(5);
					UnitySingleton<PanelManager>.Instance.OpenPanel("commonpanel","PricticePanel");
				}else{
					Invoke("InitCard",1);
				}
			}
		} else {
			clickEnabled = true;
		}
	}

	public void RePlayAudio() {
		UnitySingleton<SoundManager>.Instance.PlaySound("YY"+ Yingyu_Const.abSound,new string[]{"find_the" },SoundType.Operate, false, ()=>{
			UnitySingleton<SoundManager>.Instance.PlaySound(currentLetter,new string[]{"audio_card_"+currentName }, SoundType.Operate, false, null);
		});
	}

	public void PlayAudio(string abName,string audioName) {
		audioName=audioName.Substring(audioName.LastIndexOf("/")+1);
		UnitySingleton<SoundManager>.Instance.PlaySound(abName,audioName,_audio);
	}

	private void ClickCard(Button button, int cardIndex) {

		Debug.Log (clickEnabled);

		// Allows one click per round: the flag is cleared here and set again only by the next
		// flip-back.
		if (clickEnabled) {
			clickEnabled = false;

			Transform btnTransform = button.transform;

			FlipFront (cardIndex);
		}

	}

	public void BackFunc() {
		UnitySingleton<LoadSceneManager>.Instance.OpenScene("YYCardMenuScene",()=>{
			UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true,true);
		});
	}

	private void SetScore() {
		// Pads to two digits, so 7 shows as "07" and 12 as "12".
		if (trueCount > 9) {
			trueScore.text = "" + trueCount;
		} else {
			trueScore.text = "0" + trueCount;
		}

		if (falseCount > 9) {
			falseScore.text = "" + falseCount;
		} else {
			falseScore.text = "0" + falseCount;
		}
	}

	/// <summary>
	/// Sends an analytics event named bplay_item_s plus step, carrying section, item and trial.
	/// Start sends step 1 and the session end sends step 5.
	/// </summary>
	private void TAStatistic(int step) {
		JsonData jd = new JsonData (); 

		jd["sec_id"] = AppConst.sec_id.ToString ();
		jd["item_id"] = PricticeMenuManager.pra_item_id.ToString ();
		jd["trial"] = AppConst.trial;

		NativeManager.TAStatisticFunc ("bplay_item_s" + step, jd);
	}
}
