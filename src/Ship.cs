/*
 * Drives one boarding round: a ship rolls in with five ducks, the ducks are dropped into DuckDrop
 * slots, and once enough are aboard the ship leaves and OnComplete fires. SetInfo resets the slots
 * and starts the round, and InitDuck, EndMove and ShipMove(float) then bring the ducks and ship on
 * screen in sequence. Each drop calls OnDropComplete. When the count reaches needNum, it either
 * plays praise and departs or, in balloon mode, first counts the boarded ducks off through
 * DuckScale. EndShip moves everything off screen, destroys the ducks and reports.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class Ship : MonoBehaviour
{
	public delegate void Complete(GameObject obj);

	public Complete OnComplete;

	public delegate void ShipMoveComplete();

	public ShipMoveComplete OnShipMoveComplete;

	public delegate void DuckOperation();

	public DuckOperation OnDuckOperation;

	public List<DuckDrop> dropList = new List<DuckDrop>();

	public List<Sprite> numList = new List<Sprite>();

	public List<Image> windowList = new List<Image>();

	public Image numImg;

	private List<Duck> duckList = new List<Duck>();

	public Duck duck;

	public GameObject duckPanel;

	public GameObject shipImg;

	public GameObject shipDuckPanel;

	public SkeletonGraphic skeleton;

	public SkeletonGraphic handSkeleton;

	public Image topImg;
	public Image downImg;

	/// <summary>
	/// Ducks counted as aboard, including slots pre-filled by SetInfo; OnDropComplete compares it
	/// with needNum.
	/// </summary>
	public int aboardNum;

	private int needNum;

	private bool ballon;

	private int duckIndex;

	/// <summary>
	/// Window fill, running from 1 to 0. While openWindow is set, Update lowers it by the elapsed
	/// seconds, so the windows empty in about one second.
	/// </summary>
	private float windowValue = 1;

	private bool openWindow;

	// Use this for initialization
	void Start () {
		Shaking();
	}
	
	// Update is called once per frame
	void Update () {
		if (openWindow)
		{
			windowValue -= Time.deltaTime;

			for (int i = 0; i < windowList.Count; i++)
			{
				windowList[i].fillAmount = windowValue;
			}

			// This resets the value but not fillAmount, which leaves the windows empty until
			// SetInfo refills them.
			if (windowValue <= 0)
			{
				openWindow = false;
				windowValue = 1;
			}
		}
	}
	
	//颠簸效果
	private void Shaking()
	{
		// Tilts between +2 and -2 degrees, two seconds each way, and restarts itself endlessly
		// once Start begins it.
		shipImg.transform.DOLocalRotate(new Vector3(0, 0, 2), 2).OnComplete(() =>
		{
			shipImg.transform.DOLocalRotate(new Vector3(0, 0, -2),2).OnComplete(() =>
			{
				
				Shaking();
			});
		});
	}

	public void SetInfo(int num,List<int> haveNum,bool isBalloon)
	{
		aboardNum = 0;
		// The ducks required are num + 1. For example, without balloons, num 4 with haveNum {1,3}
		// starts at 3 aboard and needs 2 more to reach 5.
		needNum = num + 1;
		if (!isBalloon)
		{
			// Without balloons the count starts with the five slots minus those listed in haveNum,
			// so fewer ducks have to board; an empty haveNum marks no slot, so the count starts at zero.
			aboardNum = haveNum.Count > 0 ? 5 - haveNum.Count : 0;
			numImg.gameObject.SetActive(false);
			handSkeleton.gameObject.SetActive(false);
		}

		// Both are hidden in every mode; in balloon mode they reappear after the ship arrives.
		numImg.gameObject.SetActive(false);
		handSkeleton.gameObject.SetActive(false);
		ballon = isBalloon;
		if (numList.Count > num)
		{
			numImg.sprite = numList[num];
		}

		for (int i = 0; i < windowList.Count; i++)
		{
			windowList[i].gameObject.SetActive(true);
			windowList[i].fillAmount = windowValue;
		}

		for (int i = 0; i < dropList.Count; i++)
		{
			dropList[i].duckImg.SetActive(false);
			dropList[i].balloonImg.SetActive(false);
			dropList[i].isIn = false;
			dropList[i].result = false;
			dropList[i].isArbitrarily = isBalloon;
				dropList[i].OnDropComplete = OnDropComplete;
				// A non-empty haveNum lists the open slots, and every other slot is marked as
				// already occupied.
				if (haveNum.Count > 0 && !haveNum.Contains(i))
				{
					dropList[i].isAboard = true;
					dropList[i].SetAboard();
				}
		}
		duckPanel.transform.localPosition = new Vector3(0,0,0);
		// Places the ship off to the right so ShipMove(float) can slide it in.
		shipImg.transform.localPosition = new Vector3(2300,-64,0);
		InitDuck();
	}

	private void ShipMove()
	{
		gameObject.transform.DOLocalMoveX(-50,3);
	}

	//生成鸭子
	private void InitDuck()
	{
		duckIndex = 0;
		duckList.Clear();
		for (int i = 0; i < 5; i++)
		{
			// Clones are added under duckPanel. duckList.Clear does not destroy them; EndShip
			// does.
			var obj = Instantiate(duck.gameObject);
			obj.SetActive(true);
			obj.transform.parent = duckPanel.transform;
			var rectTransform = obj.GetComponent<RectTransform>();
			obj.transform.localPosition = new Vector3(2210,-400,0);
			obj.transform.localScale = new Vector3(1,1,1);
			var duckItem = obj.GetComponent<Duck>();
			duckItem.isDrag = true;
			duckItem.SetNum(i);
			duckItem.ShowBalloon(!ballon);
			duckItem.OnOperation = OnOperation;
			duckItem.OnShowSelect = OnShowSelect;
			duckList.Add(duckItem);
		}
		StartCoroutine(EndMove(0.5f));
	}

	private IEnumerator EndMove(float time)
	{
		yield return new WaitForSeconds(time);
		// Ducks walk in one every half second, to x -500, -250, 0, 250 and 500.
		duckList[duckIndex].StartMove(-500 + duckIndex * 250,5);
		duckIndex ++;
		if (duckList.Count > duckIndex)
		{
			StartCoroutine(EndMove(0.5f));
		}
		else
		{
			// After the last duck, the clock animation loops and the ship arrives one second
			// later.
			skeleton.AnimationState.SetAnimation(1,"clock_move",true);
			StartCoroutine(ShipMove(1));
			UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds",new string[]{"shipBegin"},SoundType.Effect);
		}
	}

	private IEnumerator ShipMove(float time)
	{
		yield return new WaitForSeconds(time);
		shipDuckPanel.transform.DOLocalMoveX(0, 3);
		// When the ship stops, the windows start emptying. In balloon mode, the hand animation
		// runs before the number is shown.
		shipImg.gameObject.transform.DOLocalMoveX(-50,3).OnComplete(() =>
		{
			openWindow = true;
			if (ballon)
			{
				handSkeleton.gameObject.SetActive(true);
				handSkeleton.AnimationState.SetAnimation(1,"hand_up",false).Complete += trackEntry =>
				{
					numImg.gameObject.SetActive(true);
				};
			}

			if (OnShipMoveComplete != null)
			{
				OnShipMoveComplete();
			}
			
			
			skeleton.AnimationState.SetAnimation(1,"clock_stand",true);
		});
	}

	private IEnumerator ShowNumImg()
	{
		yield return new WaitForSeconds(1.5f);
		numImg.gameObject.SetActive(true);
	}

	private void OnDropComplete()
	{
		OnShowSelect(false);
		aboardNum ++;
		// Checked with == on every drop, so the departure starts once, when the count first
		// reaches needNum.
		if (aboardNum == needNum)
		{
			Debug.Log("船开走");
			for (int i = 0; i < dropList.Count; i++)
			{
				dropList[i].result = true;
			}

			if (!ballon)
			{
				var voice = new string[] {"clever","Awesome"};

				// Int Random.Range excludes the top value, so index is 0 or 1.
				var index = Random.Range(0, voice.Length);
				UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds",new string[]{voice[index]},SoundType.Scene);
				UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds",new string[]{"shipMove"},SoundType.Operate);
				skeleton.AnimationState.SetAnimation(1,"clock_undo",false).Complete += trackEntry =>
				{
					StartCoroutine(EndShip());
				};
			}
			else
			{
				StartCoroutine(Dalyed());
			}
		}
	}

	private IEnumerator Dalyed()
	{
		yield return new WaitForSeconds(1f);
		scaleIndex = 0;
		numberOff = 0;
		DuckScale(scaleIndex);
	}

	private int scaleIndex;

	private int numberOff;
	
	/// <summary>
	/// Walks dropList one slot at a time through tween callbacks. Each occupied slot plays the next
	/// count sound ("1", "2", ...) and pulses to double size and back over one second, while empty
	/// slots are skipped at once. After the last slot, the ship departs as in the non-balloon path.
	/// </summary>
	private void DuckScale(int index)
	{
		if (index < dropList.Count)
		{
			if (dropList[index].isIn)
			{
				UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds",new string[] {(numberOff + 1).ToString()},SoundType.Scene);
				numberOff ++;
				OnOperation();
				dropList[index].duckImg.transform.DOScale(new Vector2(2,2), 0.5f).OnComplete(() =>
				{
					dropList[index].duckImg.transform.DOScale(new Vector2(1,1), 0.5f).OnComplete(() =>
					{
						scaleIndex ++;
						DuckScale(scaleIndex);
					});
				});
			}
			else
			{
				scaleIndex ++;
				DuckScale(scaleIndex);
			}
		}
		else
		{
			UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds",new string[]{"shipMove"},SoundType.Operate);
			skeleton.AnimationState.SetAnimation(1,"clock_undo",false).Complete += trackEntry =>
			{
				StartCoroutine(EndShip());
			};
		}
	}

	

	private void ClockComplete (TrackEntry trackEntry)
	{
		// Unsubscribes itself, so it handles one Complete event per subscription.
		skeleton.AnimationState.Complete -= ClockComplete;
	}

	private IEnumerator EndShip()
	{
		yield return new WaitForSeconds(1);
		skeleton.AnimationState.SetAnimation(1,"clock_move",true);
		duckPanel.transform.DOLocalMoveX(-2300,3);
		shipImg.gameObject.transform.DOLocalMoveX(-2300,4).OnComplete(() =>
		{
			// childCount is read once. Destroy takes effect after the frame, so the children stay
			// in place while the loop indexes them.
			for (int i = 0, j = duckPanel.transform.childCount; i < j; i++)
			{
				Destroy(duckPanel.transform.GetChild(i).gameObject);
			}
			if (OnComplete != null)
			{
				OnComplete(this.gameObject);
			}
		});
	}

	/// <summary>
	/// Shows or hides the target circles on every slot; OnDropComplete hides them after each drop.
	/// </summary>
	private void OnShowSelect(bool active)
	{
		for (int i = 0; i < dropList.Count; i++)
		{
			dropList[i].ShowCircular(active);
		}
	}

	private void OnOperation()
	{
		if (OnDuckOperation != null)
		{
			OnDuckOperation();
		}
	}
	
	private void StartAnim()
	{
		// Places the top and bottom images at ±600; StartMove then slides them to ±1800 after half
		// a second.
		topImg.transform.localPosition = new Vector3(0,600,0);
		downImg.transform.localPosition = new Vector3(0,-600,0);
		StartCoroutine(StartMove());
	}
	
	private IEnumerator StartMove()
	{
		yield return new WaitForSeconds(0.5f);
		topImg.transform.DOLocalMoveY(1800, 1);
		downImg.transform.DOLocalMoveY(-1800, 1);
	}
}
