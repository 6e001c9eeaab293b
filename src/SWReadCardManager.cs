/*
 * Runs a flash-card round for the current YY_Util.levelName. Start maps the level name to a card
 * type and has SightWordsCardInfo fill its name list, then InitCard starts a chain that repeats
 * once per card. Each pass loads an unused random card, slides it in, plays its word twice with
 * one-second pauses, slides it back and advances the progress bar. The steps hand off through
 * tween callbacks and Invoke by method name, so renaming InitCard, SecondRead, EndMove or
 * BalanceFunc breaks the chain.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SWReadCardManager : MonoBehaviour
{
    public GameObject card;
	
	public GameObject cardStartPos;

	public GameObject cardEndPos;

	public SightWordsCardInfo cardInfo;
	public GameObject progressBar;
	
	private int cardStep = 0;//已完成的卡片的数量
	private int currentIndex;//当前需要展示的卡片的索引
	private int cardType;
	private string currentName;
	/// <summary>
	/// Indexes already shown this round; InitCard redraws until it hits one not in here, so each
	/// card appears once.
	/// </summary>
	private List<int> selectList = new List<int>();
	
	void Start()
	{
		selectList.Clear();
		// Any level name not listed leaves cardType at its default 0.
		if(YY_Util.levelName.Equals("Number"))
		{
			cardType = 1;
		}
		else if(YY_Util.levelName.Equals("Fruit"))
		{
			cardType = 2;
		}
		else if(YY_Util.levelName.Equals("Animal"))
		{
			cardType = 3;
		}
		else if(YY_Util.levelName.Equals("Family"))
		{
			cardType = 4;
		}
		else if(YY_Util.levelName.Equals("Color"))
		{
			cardType = 5;
		}
		else if(YY_Util.levelName.Equals("Body"))
		{
			cardType = 6;
		}
		else if(YY_Util.levelName.Equals("Cloth"))
		{
			cardType = 7;
		}
		else if(YY_Util.levelName.Equals("Profession"))
		{
			cardType = 8;
		}

		cardInfo = transform.GetComponent<SightWordsCardInfo>();

		cardInfo.InitInfo(cardType);

		InitCard();
	}
	//初始化卡片信息
	private void InitCard()
	{
		// Unity reports a destroyed component as equal to null, so this and the later checks stop
		// the chain if the scene goes away while a delayed call is pending.
		if(this == null)
		{
			return;
		}
		int count = cardInfo.cardInfoList.Count;
		int currentIndex = Random.Range(0, count);
		while(selectList.Contains(currentIndex))
		{
			currentIndex = Random.Range(0, count);
		}
		selectList.Add(currentIndex);
		currentName = cardInfo.cardInfoList[currentIndex];
		Debug.Log("需要加载的图片的名字：" + currentName + ">>>>>>>>>>>>>>>>");

		card.transform.localPosition = cardStartPos.transform.localPosition;
		// StartMove runs only after the sprite arrives; if loading yields nothing, the card
		// sequence stops here.
		ResetSprite("SW" + YY_Util.levelName, "study_card" + currentName, card, StartMove);
	}
	//开始移动卡片
	private void StartMove()
	{	
		if(this == null)
		{
			return;
		}
		card.transform.DOLocalMove(cardEndPos.transform.localPosition, 0.5f).OnComplete(() => {
			if(this == null)
			{
				return;
			}
			// A card counts as done once it has arrived, before its sounds play; EndMove's
			// progress and end checks read this value.
			cardStep = cardStep + 1;
			card.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.5f).OnComplete(() =>{
				card.transform.DOScale(Vector3.one, 0.5f);
			});
			//第一次播放声音,这个模块的声音全部按照一下格式 卡片_单词语音 
			UnitySingleton<SoundManager>.Instance.PlaySound("SW" + YY_Util.levelName, "card_" + currentName, () => {
				Invoke("SecondRead", 1.0f);
			});

		});
	} 

	private void SecondRead()
	{
		if(this == null)
		{
			return;
		}
		card.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.5f).OnComplete(() =>{
			card.transform.DOScale(Vector3.one, 0.5f);
		});
		//第二次播放声音,这个模块的声音全部按照一下格式 卡片_单词语音 
		UnitySingleton<SoundManager>.Instance.PlaySound("SW" + YY_Util.levelName, "card_" + currentName, CardDelay);
	}

	private void CardDelay()
	{
		if(this == null)
		{
			return;
		}
		Invoke("EndMove", 1.0f);
	}

	//结束移动卡片
	private void EndMove()
	{
		if(this == null){
			return;
		}
		card.transform.DOLocalMove(cardStartPos.transform.localPosition, 0.5f).OnComplete(() => {
			if(this == null)
			{
				return;
			}
			//进度条设置
			int k = cardInfo.cardInfoList.Count % 5;
			int m = cardInfo.cardInfoList.Count / 5;
			Debug.Log(k);
			// Spreads the cards over five bar segments, 0 to 4: the first k segments take m+1
			// cards and the rest take m. For 12 cards k=2 and m=2, so the bar moves at steps 3 and
			// 6 (segments 0 and 1), then at 8, 10 and 12, where (8-2)/2-1=2 up to (12-2)/2-1=4.
			if(k == 0)
			{
				if(cardStep % m == 0)
				{
					progressBar.GetComponent<ProgressBarManager>().SetProgress((int)(cardStep / m) - 1);
				}
			}
			else 
			{
				if(cardStep <= k * (m + 1))
				{
					if(cardStep % (m + 1) == 0)
					{
						progressBar.GetComponent<ProgressBarManager>().SetProgress((int)(cardStep / (m + 1)) - 1);
					}
				}
				else 
				{
					if((cardStep - k * (m + 1)) % m == 0)
					{	
						progressBar.GetComponent<ProgressBarManager>().SetProgress((int)((cardStep - k) / m) - 1);
					}
				}
			}
			Debug.Log(cardInfo.cardInfoList.Count);
			//最后一张卡片已经展示完
			if(cardStep >= cardInfo.cardInfoList.Count)
			{
				// Reached once cardStep equals the list count, after each card has been shown
				// once, so InitCard's redraw loop never runs with no unused index left.
				SW_ProgressDataManager.SetProgressData();
				Invoke("BalanceFunc", 1.0f);
			}
			else 
			{
				//继续下一张卡片
				Invoke("InitCard", 1.0f);
			}
		});

	}
	
	/// <summary>
	/// Loads resName from bundle abName onto go's Image at native size, then runs action; an empty
	/// result, a non-Sprite object or a destroyed manager returns without calling action.
	/// </summary>
	private void ResetSprite(string abName, string resName, GameObject go, System.Action action)
	{
		Debug.Log("ResetSprite:" + abName);
		UnitySingleton<ResourceManager>.Instance.LoadSprite(abName, new string[1] { resName }, delegate (Object[] objs)
        {
            if (objs.Length == 0)
            {
                return;
            }
            Sprite sprite = objs[0] as Sprite;
            if (sprite == null)
            {
                return;
            }
			if(this == null)
			{
				return;
			}
            go.GetComponent<Image>().sprite = sprite;
            go.GetComponent<Image>().SetNativeSize();
            go.transform.localScale = Vector3.one;
            if (action != null)
            {
                action();
            }
        });
	}
	//游戏结束之后的调用
	private void BalanceFunc()
	{
		//教学统计
		NativeManager.StatisticFunc("Step2End", YY_Util.levelName);
		// Family, Body, Profession and any other level name fall through to ProfessionSkinScene.
		string nextSceneName = "";
		if(YY_Util.levelName.Equals("Number"))
		{
			nextSceneName = "MonsterScene";
		}
		else if(YY_Util.levelName.Equals("Color"))
		{
			nextSceneName = "BridgeScene";
		}
		else if(YY_Util.levelName.Equals("Fruit"))
		{
			nextSceneName = "MonsterScene";
		}
		else if(YY_Util.levelName.Equals("Animal"))
		{
			nextSceneName = "RunnerScene";
		}
		else if(YY_Util.levelName.Equals("Cloth"))
		{
			nextSceneName = "ChangeSkinScene";
		}
		else 
		{
			nextSceneName = "ProfessionSkinScene";
		}
		UnitySingleton<PanelManager>.Instance.OpenPanel("SWMenu", "BalancePanel", delegate (GameObject obj)
		{
		    obj.GetComponent<SW_BalanceManager>().Init(nextSceneName);
		});
	}
}
