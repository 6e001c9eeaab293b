/*
 * Runs a four-card pick-the-letter round. addCard resets the cards, puts the target letter on one
 * random slot and fills the other three with decoy letters, each in a color not yet used by the
 * target or another decoy, then loads every card's sprite asynchronously. Each finished load bumps
 * a shared counter, and only when all sprites have arrived does CardAnimation deal the cards, play
 * the prompt and, after a pause, flip them all face down. Clicks stay locked until a flip-back
 * ends; a click flips one card up, a wrong card flips back after a delay, and the right one plays
 * its effect and sound before handing over to the letter-writing panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LetterCardManager : MonoBehaviour {

    /// <summary>
    /// Buttons are matched to cards by array position: element 0 drives Card1, element 1 drives
    /// Card2, and so on.
    /// </summary>
    public Button[] cardBtns;
    /// <summary>
    /// Its length must equal the number of sprites that load, since CardAnimation compares the load
    /// counter against it, and element i - 1 gives Card i its dealt x position.
    /// </summary>
    public GameObject[] cardPosList;
    public GameObject resetPos;
    public Text wordText;
    public int cardType;
    private string sourcePath = "";

    /// <summary>
    /// One-based slot (1 to 4) of the card showing the target letter, compared against the card
    /// number in DoComplete and cardRotate.
    /// </summary>
    private int trueIdx;
    private float rotateSpeed = 1000f;
    /// <summary>
    /// Gate for card clicks: cleared by ResetCard and by each accepted click, set again only when a
    /// flip-back completes or a rotation coroutine finishes.
    /// </summary>
    private bool clickEnabled;
    private GameObject effectCard;
    private AudioSource _audio;
    /// <summary>
    /// Number of card sprites loaded since the last ResetCard.
    /// </summary>
    private int cardInitCount;
    /// <summary>
    /// True until the first card turns face up after addCard, so the SceneStep3 statistic is sent
    /// once per round.
    /// </summary>
    private bool startClick;

    /// <summary>
    /// Colors already used this round, seeded with the target's color by ResetCard so no decoy
    /// repeats it.
    /// </summary>
    private List<string> colorList = new List<string>();
    /// <summary>
    /// Image names in card order, so cardList[n - 1] belongs to Card n.
    /// </summary>
    private List<string> cardList = new List<string>();

    void Awake() {
        _audio = GetComponent<AudioSource>();
    }

    void Start() {
        for (int i = 0; i < cardBtns.Length; i++) {
            Button tempOkBtn = cardBtns[i];
            // Copies of the loop values are taken because a lambda capturing i itself would see
            // its final value; with the copies, cardBtns[2] calls ClickCard with index 3.
            int btnIndex = i + 1;
            Debug.Log(btnIndex + "================");
            cardBtns[i].onClick.AddListener(delegate { ClickCard(tempOkBtn, btnIndex); });
        }
    }

    public void addCard() {
        ResetCard();
        // The integer overload excludes the upper bound, so this yields 1, 2, 3 or 4.
        trueIdx = UnityEngine.Random.Range(1, 5);
        Debug.Log(trueIdx);
        wordText.text = LittleEnglishFindLetterManager.goName;
        for (int i = 1; i < 5; i++) {
            GameObject tempCard =  transform.Find("Card" + i).Find("Front").gameObject;
            if (i == trueIdx)
            {
                cardList.Add(LittleEnglishFindLetterManager.goName);
                InitTrueCardImage(tempCard);
            }
            else
            {
                // The upper bounds are excluded: letterIdx is 1 to 26 and colorIdx is 1 or 2.
                int letterIdx = UnityEngine.Random.Range(1, 27);
                int colorIdx = UnityEngine.Random.Range(1, 3);
                string falseCardImageName = LetterType.getWord(letterIdx, colorIdx);
                string falseCardColor = LetterType.getCardColor(letterIdx, colorIdx);
                Debug.Log(colorList.Contains(falseCardColor));
                // Redraws until the decoy's color is unused; the accepted color is then recorded,
                // so all four cards end the round with different colors.
                while (colorList.Contains(falseCardColor))
                {
                    letterIdx = UnityEngine.Random.Range(1, 27);
                    colorIdx = UnityEngine.Random.Range(1, 3);
                    falseCardImageName = LetterType.getWord(letterIdx, colorIdx);
                    falseCardColor = LetterType.getCardColor(letterIdx, colorIdx);
                }
                colorList.Add(falseCardColor);
                // Added in loop order, so the list index equals the card number minus one.
                cardList.Add(falseCardImageName);
                InitFalseCardImage(falseCardImageName,tempCard);
            }
        }
    }

    private void InitTrueCardImage(GameObject card)
    {
        // The callback runs when loading completes; an empty result, a non-sprite or a destroyed
        // card object returns early without counting the card, and CardAnimation then never sees
        // the full count.
        ResourceManager.Instance.LoadSprite("Cards", "card_" + LittleEnglishFindLetterManager.goName, (objs) =>
        {
            if (objs.Length == 0)
            {
                return;
            }
            Sprite card_go = objs[0] as Sprite;
            if (card_go == null)
            {
                return;
            }
            if (card == null)
            {
                return;
            }
            card.GetComponent<Image>().sprite = card_go;
            card.GetComponent<Image>().SetNativeSize();
            card.transform.localScale = Vector3.one;
            // This loader and the decoy loader both count and call CardAnimation on every load, so
            // whichever sprite finishes last triggers the deal.
            cardInitCount++;
            CardAnimation();
        });
    }


    private void InitFalseCardImage(string falseCardImageName,GameObject falseCardGO)
    {
        ResourceManager.Instance.LoadSprite("Cards", "card_" + falseCardImageName, (objs) =>
        {
            if (objs.Length == 0)
            {
                return;
            }
            Sprite falseCard_go = objs[0] as Sprite;
            if (falseCard_go == null)
            {
                return;
            }
            if (falseCardGO == null)
            {
                return;
            }
            falseCardGO.GetComponent<Image>().sprite = falseCard_go;
            falseCardGO.GetComponent<Image>().SetNativeSize();
            falseCardGO.transform.localScale = Vector3.one;
            cardInitCount++;
            CardAnimation();
        });
    }

    /// <summary>
    /// Invoked by name from CardAnimation, so renaming it means changing that string too.
    /// </summary>
    void startClickFunc() {
        FirstFlipCard ();
    }

    /// <summary>
    /// Each FlipBack carries its own 2-second delay, so all four cards turn face down together and
    /// each completion sets clickEnabled again.
    /// </summary>
    void FirstFlipCard() {
        for (int i = 0; i < 4; i++) {
            FlipBack (i + 1);
        }
    }

    void ClickCard(Button button, int cardIndex) {
        Debug.Log(clickEnabled);
        // Locking here keeps a second card from flipping while this one's animation and answer
        // check are running.
        if (clickEnabled) {
            Debug.Log("Click");
            clickEnabled = false;
            FlipFront(cardIndex);
        }
		
    }

    /// <summary>
    /// Turns 90°, swaps Front and Back at the edge-on point so the swap isn't seen, then turns 90°
    /// more. That is 180° of relative local rotation in all.
    /// </summary>
    void FlipFront(int cardNum) {
        Transform btnTransform = transform.Find ("Card" + cardNum).transform;

        Sequence tempSeq = DOTween.Sequence();
        tempSeq.Append(btnTransform.DORotate (new Vector3 (0, 90, 0), 0.3f, RotateMode.LocalAxisAdd).OnComplete (() => {
            btnTransform.Find ("Front").localScale = Vector3.one;
            btnTransform.Find ("Back").localScale = Vector3.zero;
        }));
        tempSeq.Append(btnTransform.DORotate (new Vector3 (0, 90, 0), 0.3f, RotateMode.LocalAxisAdd).OnComplete (() => {
        }));
        // The ease and completion apply to the whole 0.6-second sequence, so DoComplete runs only
        // after the card is fully face up.
        tempSeq.SetLoops(1).SetEase (Ease.Linear).OnComplete (() => {
            DoComplete (cardNum, true);
        });


    }

    /// <summary>
    /// Turns 90°, swaps the sides at the edge-on point, then turns 90° more, so the card ends face
    /// on with its back showing.
    /// </summary>
    void FlipBack(int cardNum) {
		Transform btnTransform = transform.Find ("Card" + cardNum).transform;


        Sequence tempSeq = DOTween.Sequence();
        tempSeq.Append(btnTransform.DORotate (new Vector3 (0, 90, 0), 0.3f, RotateMode.LocalAxisAdd).OnComplete (() => {
            btnTransform.Find ("Front").localScale = Vector3.zero;
            btnTransform.Find ("Back").localScale = Vector3.one;
        }));
        tempSeq.Append(btnTransform.DORotate (new Vector3 (0, 90, 0), 0.3f, RotateMode.LocalAxisAdd).OnComplete (() => {
        }));
        // The 2-second delay keeps the face visible before turning: at the start it shows the
        // dealt cards, after a wrong pick it shows the wrong letter; completion unlocks clicks
        // through DoComplete.
        tempSeq.SetDelay(2f).SetLoops(1).SetEase (Ease.Linear).OnComplete (() => {
            DoComplete (cardNum, false);
        });

    }

    void CardAnimation() {
        // Runs only on the last load; dealing earlier would move cards whose faces are still
        // blank.
        if (cardInitCount == cardPosList.Length)
        {
            for (int i = 1; i < 5; i++)
            {
                // Durations grow with the card number, from 0.4 s for Card1 to 0.7 s for Card4,
                // and each arrival plays the shuffle sound; the 0.7-second Invoke below waits for
                // about the last arrival.
                transform.Find("Card" + i).DOLocalMoveX(cardPosList[i - 1].transform.localPosition.x, 0.3f + 0.1f * i).OnComplete(() =>
                {
                    PlayAudio("shuffle");
                });
            }
            LittleEnglishFindLetterManager tempLetter = GameObject.Find("RockerBefore").GetComponent<LittleEnglishFindLetterManager>();
            tempLetter.PlayAudio(tempLetter.theLetter, "audio_find_" + tempLetter.theGo);
            Invoke("startClickFunc", 0.70000005f);
        }
    }

    /// <summary>
    /// flipEnabled tells which flip just ended: true after a card turned face up, which checks the
    /// answer, false after a flip-back, which only unlocks clicks.
    /// </summary>
    void DoComplete(int cardNum, bool flipEnabled) {
        if (flipEnabled) {
            Debug.Log ("Check Answer");
            if (startClick) {
                startClick = false;
                NativeManager.StatisticFunc ("SceneStep3", GameObject.Find ("RockerBefore").GetComponent<LittleEnglishFindLetterManager> ().theLetter);
            }
            // For the right card the lock is never lifted: the effect is parented under the card,
            // the card's audio plays, and when it ends the success sound plays and showWrite runs
            // 3 seconds later.
            if (cardNum == trueIdx) {
                ResourceManager.Instance.LoadPrefab("Cards", "TrueCard", objs => {
                    if (objs.Length == 0) {
                        return;
                    }
                    GameObject cardGO = objs[0] as GameObject;
                    if (cardGO == null) {
                        return;
                    }
                    // Stops if this component was destroyed while the prefab was loading.
                    if (this == null) {
                        return;
                    }
                    effectCard = Instantiate (cardGO);
                    Transform btnTransform = transform.Find ("Card" + cardNum);
                    effectCard.transform.parent = btnTransform.transform;
                    effectCard.transform.localPosition = Vector3.zero;
                    Debug.Log (effectCard.transform.localPosition);
                    effectCard.transform.localScale = Vector3.one;
                    LittleEnglishFindLetterManager curLetter = GameObject.Find ("RockerBefore").GetComponent<LittleEnglishFindLetterManager> ();
                    SoundManager.Instance.PlaySound (curLetter.theLetter, "audio_card_" + curLetter.theGo, SoundType.Operate, false, () => {
                        PlayAudio ("sound_success");
                        Invoke ("showWrite", 3);

                    });
                });
            } else {
                // Clicks stay locked through the fail sound and the delayed flip-back, whose
                // completion unlocks them.
                PlayAudio ("sound_fail");
                FlipBack(cardNum);

            }
        } else {
            clickEnabled = true;
        }
    }

    /// <summary>
    /// Shows every card's front, starts a 180-degree local turn over 0.3 s and stacks the cards at
    /// resetPos, then clears the round's lists and counter; addCard relies on this running first.
    /// </summary>
    void ResetCard() {
        clickEnabled = false;
        colorList.Clear();
        cardList.Clear();
        colorList.Add(LittleEnglishFindLetterManager.goColor);
        startClick = true;
        cardInitCount = 0;
        for (int i = 1; i < 5; i++){
            transform.Find("Card" + i).Find("Front").localScale = Vector3.one;
            transform.Find("Card" + i).Find("Back").localScale = Vector3.zero;
            transform.Find("Card" + i).DORotate(new Vector3(0, 180, 0), 0.3f, RotateMode.LocalAxisAdd);
            transform.Find("Card" + i).localPosition = resetPos.transform.localPosition;
        }
		
    }

    void PlayAudio(string audioName) {
        Debug.Log ("Audio/English/" + audioName);
        // Keeps only the text after the last slash, so "Audio/x/shuffle" becomes "shuffle"; a name
        // without a slash stays whole because LastIndexOf returns -1.
        audioName = audioName.Substring (audioName.LastIndexOf ("/") + 1);
        SoundManager.Instance.PlaySound ("YY" + Yingyu_Const.abSound, audioName, _audio);
    }
	
    /// <summary>
    /// Frame-by-frame flip driven by rotateStep: turn to edge-on, hide BackImg, turn face up, play
    /// the card's audio once the source is idle, then either finish on the right card or turn back,
    /// show BackImg and unlock clicks. The tests read the quaternion's y component, which for a
    /// pure turn about Y is sin(angle / 2): 0.7 is about 89 degrees and 0.99 about 164 degrees,
    /// after which the angle is snapped.
    /// </summary>
    IEnumerator cardRotate(int cardNum) {
        Debug.Log ("旋转");
        int rotateStep = 1;
        Transform card = transform.Find ("Card" + cardNum);
		while (rotateStep < 9) {
            Debug.Log(rotateStep);
			if (rotateStep == 1) {
                Debug.Log(card.localRotation.y);
				if (card.rotation.y < 0.7f && card.rotation.y >= 0) {
					card.Rotate (Vector3.up * Time.deltaTime * rotateSpeed);
				} else {
					card.localRotation = Quaternion.Euler (0, 90f, 0);
					rotateStep++;
				}
			} else if (rotateStep == 2) {
				card.Find ("BackImg").localScale = Vector3.zero;
				rotateStep++;
			} else if (rotateStep == 3) {
				Debug.Log(card.localRotation.y);
				if (card.rotation.y < 0.99f && card.rotation.y >= 0) {
					card.Rotate (Vector3.up * Time.deltaTime * rotateSpeed);
				} else {
					card.rotation = Quaternion.Euler (0, 180, 0);
                    if (cardNum == trueIdx)
                    {
                        ResourceManager.Instance.LoadPrefab("Cards", "TrueCard", objs => {
                            if (objs.Length == 0) {
                                return;
                            }
                            GameObject cardGO = objs[0] as GameObject;
                            if (cardGO == null) {
                                return;
                            }
                            if (effectCard == null) {
                                return;
                            }
                            effectCard = Instantiate(cardGO);
                            effectCard.transform.parent = card.transform;
                            effectCard.transform.localPosition = Vector3.zero;
                            Debug.Log(effectCard.transform.localPosition);
                            effectCard.transform.localScale = Vector3.one;
                        });
                    }
					rotateStep++;
				}
			} else if (rotateStep == 4) {
				if (!_audio.isPlaying) {
					PlayAudio ("audio_card_" + cardList[cardNum - 1]);
					rotateStep++;
				}
			} else if (rotateStep == 5) {
                if (!_audio.isPlaying)
                {
                    if (cardNum == trueIdx)
                    {
                        // rotateStep is not advanced here; showWrite deactivates this object, and
                        // deactivation stops the coroutines it runs.
                        card.Find("BackImg").localScale = Vector3.one;
                        card.rotation = Quaternion.Euler(0, 0, 0);
                        showWrite();
                    }
                    else
                    {
                        rotateStep++;
                    }
                }
            }else if (rotateStep == 6) {
				Debug.Log(card.localRotation.y);
				if (card.rotation.y > 0.7f) {
					card.Rotate (Vector3.up * Time.deltaTime * -rotateSpeed);
				} else {
					card.localRotation = Quaternion.Euler (0, 90f, 0);
					rotateStep++;
				}
			} else if (rotateStep == 7) {
				card.Find ("BackImg").localScale = Vector3.one;
				rotateStep++;
			} else if (rotateStep == 8) {
				Debug.Log(card.localRotation.y);
				// 0.1 is roughly 11 degrees; below it the card is snapped to zero and clicks are
				// unlocked.
				if (card.rotation.y > 0.1f) {
					card.Rotate (Vector3.up * Time.deltaTime * -rotateSpeed);
				} else {
					card.rotation = Quaternion.Euler (0, 0, 0);
					clickEnabled = true;
					rotateStep++;
				}
			}
			yield return null;
		}
		yield return null;
	}

	/// <summary>
	/// Turns all four cards together but reads only Card1's rotation to end each phase, so the
	/// others follow Card1's timing; BackImg is shown on all four between the two turning phases,
	/// and clicks unlock at the end.
	/// </summary>
	IEnumerator cardRotateBack() {
		int rotateStep = 1;
        Transform card1 = transform.Find ("Card1");
        Transform card2 = transform.Find ("Card2");
        Transform card3 = transform.Find ("Card3");
        Transform card4 = transform.Find ("Card4");
		while (rotateStep < 4) {
			if (rotateStep == 1) {
				if (card1.rotation.y > 0.7f) {
					card1.Rotate (Vector3.up * Time.deltaTime * rotateSpeed);
					card2.Rotate (Vector3.up * Time.deltaTime * rotateSpeed);
					card3.Rotate (Vector3.up * Time.deltaTime * rotateSpeed);
					card4.Rotate (Vector3.up * Time.deltaTime * rotateSpeed);
				} else {
					rotateStep++;
				}
			} else if (rotateStep == 2) {
				card1.Find ("BackImg").localScale = Vector3.one;
				card2.Find ("BackImg").localScale = Vector3.one;
				card3.Find ("BackImg").localScale = Vector3.one;
				card4.Find ("BackImg").localScale = Vector3.one;
				rotateStep++;
			} else if (rotateStep == 3) {
				if (card1.rotation.y > 0.1f) {
					card1.Rotate (Vector3.up * Time.deltaTime * rotateSpeed);
					card2.Rotate (Vector3.up * Time.deltaTime * rotateSpeed);
					card3.Rotate (Vector3.up * Time.deltaTime * rotateSpeed);
					card4.Rotate (Vector3.up * Time.deltaTime * rotateSpeed);
				} else {
					card1.rotation = Quaternion.Euler (0, 0, 0);
					card2.rotation = Quaternion.Euler (0, 0, 0);
					card3.rotation = Quaternion.Euler (0, 0, 0);
					card4.rotation = Quaternion.Euler (0, 0, 0);
					clickEnabled = true;
					rotateStep++;
				}
			}
			yield return null;
		}
		yield return null;
	}

	/// <summary>
	/// Ends the round: removes the success effect, frees unused assets, opens and starts the
	/// writing panel, calls ShuShuFunc with "bplay_item_s4", then deactivates this card panel.
	/// </summary>
	void showWrite() {
		Destroy (effectCard);
        Resources.UnloadUnusedAssets();
        GC.Collect();
        GameObject.Find("RockerBefore").GetComponent<LittleEnglishFindLetterManager>().WriteLetterPannel.SetActive (true);
        GameObject.Find("RockerBefore").GetComponent<LittleEnglishFindLetterManager>().WriteLetterPannel.GetComponent<LetterWriteManager>().addLetter();
        GameObject.Find("RockerBefore").GetComponent<LittleEnglishFindLetterManager>().ShuShuFunc("bplay_item_s4");
        gameObject.SetActive(false);
	}


}
