/*
 * Runs a picture-card round: a word is shown and spoken, the cards turn face-down, and the player
 * must tap the card carrying that word's picture. Start picks a deck from the level name, then
 * InitCard puts an unused word on one random slot and fills every other slot with a word of a
 * different color. The sprite loads finish asynchronously, and CardAnimation deals only once all
 * of them have arrived. Speak then schedules StartClick, and the face-down flip re-enables clicks;
 * ClickCard flips the tapped card and hands it to DoComplete. A correct pick deals a new round
 * until five words have been used, then saves progress and opens the result panel; a wrong pick
 * turns that card back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CardClickManager : MonoBehaviour
{
    /// <summary>
    /// Colors already placed this round, with the answer's color first. A distractor is accepted
    /// only if its color is not in here, so the visible cards all differ in color and therefore in
    /// word.
    /// </summary>
    private List<string> colorList = new List<string>();

    /// <summary>
    /// Indices into cardInfo.cardInfoList already used as answers across rounds. It is cleared only
    /// in Start, and its Count also serves as the round number for the progress bar and the end
    /// check.
    /// </summary>
    private List<int> selectList = new List<int>();

    /// <summary>
    /// Slot targets matched to cardPickers by index. It must be at least as long as cardPickers,
    /// because CardAnimation reads cardPosList[i] for each card.
    /// </summary>
    public GameObject[] cardPosList;

    public GameObject resetPos;

    public AudioSource audioSource;

    public AudioSource audioEffect;

    public GameObject progressBar;

    public Button[] cardPickers;

    public Text wordText;

    /// <summary>
    /// Gate for ClickCard. Only DoComplete sets it true, when a face-down flip ends; ResetCard and
    /// each accepted click clear it, so taps during animations are ignored.
    /// </summary>
    private bool clickEnabled = false;

    /// <summary>
    /// Slot of the last accepted tap, compared with currentIndex in DoComplete.
    /// </summary>
    private int clickIndex = 0;

    /// <summary>
    /// Slot that holds the correct picture this round.
    /// </summary>
    private int currentIndex = 0;

    private string currentColor = "";

    private string currentName = "";

    // 卡片配置信息
    private SightWordsCardInfo cardInfo;

    private int cardType = 0;

    private string cardPath = "Card/card_";

    /// <summary>
    /// Counts Speak calls since the deal. The first call plays the prompt, and later calls play the
    /// word.
    /// </summary>
    private int audioStep = 0;

    /// <summary>
    /// World position of the tapped card, where the success effect is placed.
    /// </summary>
    private Vector3 trueEffectPos = Vector3.zero;

    private GameObject trueEffect;

    private GameObject loadGO;

    /// <summary>
    /// Number of card sprites loaded this round; CardAnimation deals only when it equals
    /// cardPickers.Length.
    /// </summary>
    private int cardInitCount;

    private void Awake()
    {
        clickEnabled = false;
        for (int i = 0; i < cardPickers.Length; i++)
        {
            Button btn = cardPickers[i];
            if (btn != null)
            {
                // Copied into a local so each listener captures its own slot number. Capturing i
                // would give every lambda the loop's final value.
                int cardIndex = i;
                btn.onClick.AddListener(() => {
                    ClickCard(btn, cardIndex);
                });
            }
        }
    }

    private void Start()
    {
        // 统计点
        NativeManager.StatisticFunc("Step4Start", YY_Util.levelName);

        // Maps the level name to the deck number used by SightWordsCardInfo.InitInfo. A name not
        // listed leaves cardType at 0, which InitInfo's final branch treats like Profession.
        if (YY_Util.levelName.Equals("Number"))
        {
            cardType = 1;
        }
        else if (YY_Util.levelName.Equals("Fruit"))
        {
            cardType = 2;
        }
        else if (YY_Util.levelName.Equals("Animal"))
        {
            cardType = 3;
        }
        else if (YY_Util.levelName.Equals("Family"))
        {
            cardType = 4;
        }
        else if (YY_Util.levelName.Equals("Color"))
        {
            cardType = 5;
        }
        else if (YY_Util.levelName.Equals("Body"))
        {
            cardType = 6;
        }
        else if (YY_Util.levelName.Equals("Cloth"))
        {
            cardType = 7;
        }
        else if (YY_Util.levelName.Equals("Profession"))
        {
            cardType = 8;
        }

        selectList.Clear();

        cardInfo = transform.GetComponent<SightWordsCardInfo>();

        cardInfo.InitInfo(cardType);

        InitCard();
    }

    private void InitCard()
    {

        // Removes the previous round's success effect before new cards are dealt.
        if (trueEffect != null)
        {
            Destroy(trueEffect);
        }

        colorList.Clear();

        // Restarted so that this round's sprite loads count from zero.
        cardInitCount = 0;

        // Besides placing the cards, this also clears clickEnabled for the whole deal.
        ResetCard();

        // 随机选择正确的卡牌
        currentIndex = Random.Range(0, cardPickers.Length);

        int cardList = cardInfo.cardInfoList.Count;

        int index = Random.Range(0, cardList);

        // Rerolls until an unused word comes up. This needs fewer used words than the deck holds,
        // which five rounds against decks of at least seven words satisfy.
        while (selectList.Contains(index))
        {
            index = Random.Range(0, cardList);
        }
        selectList.Add(index);

        currentName = cardInfo.cardInfoList[index];
        currentColor = cardInfo.cardInfoDic[cardInfo.cardInfoList[index]];

        Debug.Log(currentColor);
        Debug.Log(currentName);

        // Seeding with the answer's color keeps every distractor a different color, which also
        // rules out a distractor repeating the answer word.
        colorList.Add(currentColor);

        wordText.text = currentName;

        // 初始化卡片上的Icon
        for (int i = 0; i < cardPickers.Length; i++)
        {
            Transform spImage = cardPickers[i].transform.Find("Front");
            if (i == currentIndex)
            {
                // 正确的卡片
                ResetSprite("SW" + YY_Util.levelName, "study_card" + currentName, spImage.gameObject);
            }
            else
            {
                // 错误的卡片
                index = Random.Range(0, cardList);
                string tempName = cardInfo.cardInfoList[index];
                string tempColor = cardInfo.cardInfoDic[cardInfo.cardInfoList[index]];

                // Rerolls until the color is new this round. A deck therefore needs at least
                // cardPickers.Length distinct colors, and each deck in SightWordsCardInfo has five
                // or more.
                while (colorList.Contains(tempColor))
                {
                    index = Random.Range(0, cardList);
                    tempName = cardInfo.cardInfoList[index];
                    tempColor = cardInfo.cardInfoDic[cardInfo.cardInfoList[index]];
                }
                colorList.Add(tempColor);
                ResetSprite("SW" + YY_Util.levelName, "study_card" + tempName, spImage.gameObject);
            }
        }
    }

    /// <summary>
    /// 还原卡片到初始位置
    /// </summary>
    private void ResetCard()
    {
        clickEnabled = false;

        for (int i = 0; i < cardPickers.Length; i++)
        {
            // Stacks every card at resetPos, shrunk to 0.72, with Front showing so pictures are
            // visible while dealt. The 180-degree Y turn over 0.3 s adds to the current rotation.
            cardPickers[i].transform.localPosition = resetPos.transform.localPosition;
            cardPickers[i].transform.localScale = new Vector3(0.72f, 0.72f, 0.72f);
            cardPickers[i].transform.DORotate(new Vector3(0f, 180, 0), 0.3f, RotateMode.WorldAxisAdd);
            cardPickers[i].transform.Find("Back").localScale = Vector3.zero;
            cardPickers[i].transform.Find("Front").localScale = Vector3.one;
        }
    }

    /// <summary>
    /// 卡片移动动画
    /// </summary>
    private void CardAnimation()
    {
        // Called after each sprite load; only the call made when every card has loaded gets past
        // this check and deals.
        if (cardInitCount == cardPickers.Length)
        {
            for (int i = 0; i < cardPickers.Length; i++)
            {
                // Durations grow 0.1 s per slot (0.3, 0.4 and 0.5 s for slots 0 to 2), so the
                // cards land one after another, each with its shuffle sound.
                cardPickers[i].transform.DOLocalMoveX(cardPosList[i].transform.localPosition.x, 0.3f + 0.1f * i).OnComplete(() => {
                    UnitySingleton<SoundManager>.Instance.PlaySound(SW_Const.abSound, "shuffle", audioEffect);
                });
            }

            // Reset so that the next Speak call plays the prompt first.
            audioStep = 0;

            Speak();
        }
    }

    private void ResetSprite(string abName, string resName, GameObject go)
    {
        UnitySingleton<ResourceManager>.Instance.LoadSprite(abName, new string[] { resName }, (objs) => {
            // If any early return below is taken, cardInitCount is not raised for this card, and
            // the round's deal never happens.
            if (objs.Length == 0)
            {
                return;
            }

            Sprite par = (objs[0] as Sprite);
            if (par == null)
            {
                return;
            }

            // Unity reports a destroyed component as equal to null, so a load that finishes after
            // this object is gone stops here.
            if (this == null)
            {
                return;
            }

            go.GetComponent<Image>().sprite = par;
            go.GetComponent<Image>().SetNativeSize();

            // 控制图片显示
            // 物体大小为1 1 1
            go.transform.localScale = Vector3.one;

            cardInitCount ++;

            CardAnimation();
        });
    }

    private void Speak()
    {
        if (this == null)
        {
            return;
        }

        // The first call, from CardAnimation, schedules the flip 1 s later and passes Speak to
        // PlaySound with the prompt. A later call, with audioStep at 2 or more, plays the word's
        // own clip from the level's bundle.
        audioStep ++;

        if (audioStep == 1)
        {
            Invoke("StartClick", 1f);
            UnitySingleton<SoundManager>.Instance.PlaySound(SW_Const.abSound, "findthe", audioSource, Speak);
        }
        else
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("SW" + YY_Util.levelName, "card_" + currentName, audioSource);
        }
    }

    /// <summary>
    /// 开始点击卡片
    /// </summary>
    private void StartClick()
    {
        if (this == null)
        {
            return;
        }
        
        FirstFlipCard();
    }

    /// <summary>
    /// 翻转卡片
    /// </summary>
    private void FirstFlipCard()
    {
        for (int i = 0; i < cardPickers.Length; i++)
        {
            // FlipBack's 2 s delay keeps the faces visible for that long before they turn.
            FlipBack(cardPickers[i].transform);
        }
    }

    private void ClickCard(Button button, int cardIndex)
    {
        Debug.Log(clickEnabled);
        // Only one tap is accepted per face-down phase; the flag is cleared before the flip
        // starts.
        if (clickEnabled)
        {
            Debug.Log("Click");
            clickEnabled = false;
            clickIndex = cardIndex;
            Transform selectTransform = button.transform;
            trueEffectPos = selectTransform.position;
            FlipFront(selectTransform);
        }
    }

    /// <summary>
    /// 翻正面
    /// </summary>
    /// <param name="btnTransform"></param>
    private void FlipFront(Transform btnTransform)
    {
        Sequence s = DOTween.Sequence();
        // Turns 90 degrees, swaps faces while edge-on so the swap can't be seen, then turns the
        // remaining 90.
        s.Append(btnTransform.DORotate(new Vector3(0f, 90, 0), 0.3f, RotateMode.LocalAxisAdd)
            .OnComplete(() => {
                btnTransform.Find("Back").localScale = Vector3.zero;
                btnTransform.Find("Front").localScale = Vector3.one;

            }));

        s.Append(btnTransform.DORotate(new Vector3(0, 90, 0), 0.3f, RotateMode.LocalAxisAdd)
            .OnComplete(() => {
            }));

        s.SetLoops(1)
            .SetEase(Ease.InOutSine)
            .OnComplete(() => {
                DoComplete(btnTransform, true);
            });
    }

    /// <summary>
    /// 翻背面
    /// </summary>
    /// <param name="btnTransform"></param>
    private void FlipBack(Transform btnTransform)
    {
        Sequence s = DOTween.Sequence();
        // This mirrors FlipFront, but at the 90-degree point it shows Back and hides Front.
        s.Append(btnTransform.DORotate(new Vector3(0f, 90, 0), 0.3f, RotateMode.LocalAxisAdd)
            .OnComplete(() => {
                btnTransform.Find("Back").localScale = Vector3.one;
                btnTransform.Find("Front").localScale = Vector3.zero;
            }));

        s.Append(btnTransform.DORotate(new Vector3(0, 90, 0), 0.3f, RotateMode.LocalAxisAdd)
            .OnComplete(() => {
            }));

        // The whole sequence waits 2 s before turning, both after the deal and after a wrong pick.
        s.SetLoops(1)
            .SetDelay(2f)
            .SetEase(Ease.InOutSine)
            .OnComplete(() => {
                // Passing false makes DoComplete re-enable clicks rather than check an answer.
                DoComplete(btnTransform, false);
            });
    }

    private void DoComplete(Transform btnTransform, bool flipEnabled)
    {
        // 开始翻牌
        if (flipEnabled)
        {
            Debug.Log("Check Answer");
            // Compares the tapped slot with the answer slot chosen in InitCard.
            if (currentIndex == clickIndex)
            {
                // 正确
                UnitySingleton<SoundManager>.Instance.PlaySound(SW_Const.abSound, "sound_great", audioEffect);

                UnitySingleton<ResourceManager>.Instance.LoadPrefab("SWEffects", "TrueCard", (objs) => {
                    if (objs.Length == 0)
                    {
                        return;
                    }

                    GameObject par = (objs[0] as GameObject);
                    if (par == null)
                    {
                        return;
                    }

                    if (this == null)
                    {
                        return;
                    }

                    trueEffect = GameObject.Instantiate(par);
                    // The new effect has no parent, so its localPosition is the tapped card's
                    // world position, with z set to 0.
                    trueEffect.transform.localPosition = new Vector3(trueEffectPos.x, trueEffectPos.y, 0);
                    trueEffect.transform.localScale = Vector3.one;

                });


                // selectList.Count includes this round. Rounds 1 to 4 set the bar to 0 to 3 and
                // deal again after 2 s. Round 5 sets it to 4, saves progress and opens the result
                // panel after 2 s.
                if (selectList.Count < 5)
                {
                    progressBar.GetComponent<ProgressBarManager>().SetProgress(selectList.Count - 1);
                    Invoke("LoadingAnimation", 2f);
                }
                else
                {
                    SW_ProgressDataManager.SetProgressData(); 
                    progressBar.GetComponent<ProgressBarManager>().SetProgress(selectList.Count - 1);
                    Invoke("BalanceFunc", 2f);
                }
            }
            else
            {
                // 错误
                UnitySingleton<SoundManager>.Instance.PlaySound(SW_Const.abSound, "sound_wrong", audioEffect);
                // Turns the wrong card face-down again after the 2 s delay. Its completion
                // re-enables clicks, so the round continues with the same answer.
                FlipBack(btnTransform);
            }
        }
        // 结束翻牌
        else
        {
            clickEnabled = true;
        }
    }

    /// <summary>
    /// 加载动画
    /// </summary>
    private void LoadingAnimation()
    {
        for (int i = 0; i < cardPickers.Length; i++)
        {
            // Shrinks every card over 0.5 s. InitCard runs at 0.6 s, after the shrink ends, and
            // ResetCard restores the 0.72 scale.
            cardPickers[i].transform.DOScale(Vector3.zero, 0.5f);
        }

        Invoke("InitCard", 0.6f);
    }

    private void DestroyLoading()
    {
        Destroy(loadGO);
    }

    /// <summary>
    /// 结算
    /// </summary>
    private void BalanceFunc()
    {
        // 统计点
        NativeManager.StatisticFunc("Step4End", YY_Util.levelName);

        // Opens the result panel and passes "pictureBook" to its manager once the panel is loaded.
        UnitySingleton<PanelManager>.Instance.OpenPanel("SWMenu", "BalancePanel", (obj) => {
            obj.GetComponent<SW_BalanceManager>().Init("pictureBook");
        });
    }
}
