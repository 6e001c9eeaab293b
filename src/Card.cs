/*
 * Shows a card that flips from back to face by scaling the back image to zero width and then the
 * face image to full width. It fires OnClickCard when the flip starts and OnSelectCard with itself
 * once the face is shown. isFlop gates tapping the back, and FontFlop turns the card face down
 * again, optionally shaking it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Card : MonoBehaviour {

	public delegate void SelectCard (Card card);

	public delegate void ClickCard ();

	public SelectCard OnSelectCard;

	public ClickCard OnClickCard;

	public Button back;
	public Image font;

	public Image effect;

	public bool isFlop = true;

	public int index {
		get; 
		set;
	}

	void Start () {
		back.onClick.AddListener(BackFlop);
	}

	void Update () {
		
	}

	public void SetSprite (Sprite sprite) {
		font.sprite = sprite;
	}

	public void BackFlop () {
		if (!isFlop) {
			return;
		}
		if (OnClickCard != null) {
			OnClickCard ();
		}
		back.transform.DOScaleX (0, 0.25f).OnComplete (delegate {
			
			font.rectTransform.DOScaleX (1, 0.25f).OnComplete (delegate {
				if (OnSelectCard != null) {
					OnSelectCard (this);
				}
			});
		});
		UnitySingleton<SoundManager>.Instance.ResetTime ();
	}

	public void Sacle () {
		
	}
		
	public void FontFlop (bool shake) {	
		font.transform.DOScaleX (0, 0.25f).OnComplete (delegate {
			back.transform.DOScaleX (1, 0.25f);
		});
		if (shake) {
			gameObject.transform.DOShakePosition (1f, new Vector3(10, 10, 10), 10, 90, false, true);
		}
	}

	void FontComplete () {
		back.transform.DOScaleX (1, 0.25f);
	}
}
