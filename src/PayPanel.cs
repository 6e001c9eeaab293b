/*
 * Runs a payment minigame: coins worth 1, 2, 5 or 10 are moved onto a target until their sum
 * equals a required price shown as digit sprites. Up to level 3 coins are dropped on goldDrop, and
 * each placed coin is replaced in the tray by a fresh copy. Above level 3 a slot panel is used,
 * where coins can also be taken back. goldDrop, the tray's GoldDrag items and slotGold report
 * through delegates wired in Start. Every path updates curGold, redraws it and, on an exact match,
 * plays a success animation that then fires OnPayComplete.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PayPanel : MonoBehaviour
{
    public delegate void PayComplete();
    /// <summary>
    /// Raised when the "succes" Spine animation finishes after the paid total has matched needGold.
    /// </summary>
    public PayComplete OnPayComplete = null;

    private DOTweenAnimation tweenAnimation;

    public List<Image> tNumList;

    public List<Image> cNumList;

    public List<Sprite> numSpriteList;

    private int needGold = 0;
    private int curGold = 0;

    public GoldDrop goldDrop;


    public List<GoldDrag> goldDragList;

    public DOTweenAnimation goldAnimation;

    public GameObject goldPanel;

    public GameObject slotPanel;

    public SlotGold slotGold;

    public List<GoldSlotDrop> slotDropList;

    public Spine.Unity.SkeletonGraphic skeletonGraphic;

    /// <summary>
    /// Levels above 3 switch to the slot panel; see PayMoveComplete.
    /// </summary>
    private int curLv = 1;

    /// <summary>
    /// Prices of the coins currently in the slot panel, repeats included; HideNum1 counts the
    /// 1-coins here.
    /// </summary>
    private List<int> goldPriceList = new List<int>();

    /// <summary>
    /// Local positions inside goldPanel where a replacement coin of each value is spawned; values
    /// not listed get no replacement.
    /// </summary>
    private Dictionary<int, Vector3> dictionary = new Dictionary<int, Vector3>();

    // Use this for initialization
    void Start()
    {
        tweenAnimation = GetComponent<DOTweenAnimation>();
        goldDrop.OnPlaceGold = OnPlaceGold;

        dictionary.Add(1, new Vector3(0, 408, 0));
        dictionary.Add(2, new Vector3(0, 137, 0));
        dictionary.Add(5, new Vector3(0, -146, 0));
        dictionary.Add(10, new Vector3(0, -418, 0));

        // Tray coins and the copies spawned later share OnShowBox, so dragging any coin toggles
        // goldDrop's box.
        for (int i = 0; i < goldDragList.Count; i++)
        {
            goldDragList[i].OnShowBox = OnShowBox;
        }

        slotGold.OnShowGold = OnShowGold;
        slotGold.OnPlaceGold = OnPlaceGoldNum;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init(int lv)
    {
        curLv = lv;
        curGold = 0;
        goldPriceList.Clear();
        // Parks the panel off to the right at x 2208 and the coin tray at x 1300, out of view
        // until the Move tween plays; running-total digits stay hidden until the first coin lands.
        transform.localPosition = new Vector3(2208, 0, 0);
        goldPanel.transform.localPosition = new Vector3(1300f, 0, 0);
        goldDrop.DragDestroy();
        for (int i = 0; i < cNumList.Count; i++)
        {
            cNumList[i].gameObject.SetActive(false);
        }
    }

    public void Move()
    {
        // Resets the character to a looping "stand" and replays this object's DOTweenAnimation
        // from the start.
        skeletonGraphic.AnimationState.SetAnimation(1, "stand", true);
        tweenAnimation.DORestart(false);
    }

    public void PayMoveComplete()
    {
        goldAnimation.DORestart(false);

        // Levels 1 to 3 pay by dropping on goldDrop; level 4 and up hide it and show the slot
        // panel with its images on.
        if (curLv > 3)
        {
            goldDrop.gameObject.SetActive(false);
            slotPanel.SetActive(true);
            slotGold.ActiceImg(true);
        }
        else
        {
            goldDrop.gameObject.SetActive(true);
            slotPanel.SetActive(false);
        }
    }

    //设置收费需要的点数
    public void SetTotalPrice(int price)
    {
        needGold = price;
        goldDrop.SetNeedGold(needGold);

        // Digits come back ones first, so tNumList[0] shows the ones digit: for 15 the list is [5,
        // 1], two images show and the rest are hidden. Each sprite is picked by digit value, so
        // numSpriteList is indexed 0 to 9.
        List<int> list = GetNumList(price);

        for (int i = 0; i < tNumList.Count; i++)
        {
            if (i < list.Count)
            {
                tNumList[i].gameObject.SetActive(true);
                tNumList[i].sprite = numSpriteList[list[i]];
                tNumList[i].SetNativeSize();
            }
            else
            {
                tNumList[i].gameObject.SetActive(false);
            }
        }
    }

    public void SetCurPrice(int price)
    {
        // Same digit layout as SetTotalPrice, drawn into cNumList for the running total.
        List<int> list = GetNumList(price);

        for (int i = 0; i < cNumList.Count; i++)
        {
            if (i < list.Count)
            {
                cNumList[i].gameObject.SetActive(true);
                cNumList[i].sprite = numSpriteList[list[i]];
                cNumList[i].SetNativeSize();
            }
            else
            {
                cNumList[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Splits a value into digits, least significant first: 27 gives [7, 2] and 4 gives [4]. Only
    /// two digits are produced, so values are expected below 100.
    /// </summary>
    private List<int> GetNumList(int num)
    {
        List<int> list = new List<int>();

        if (num > 9)
        {
            Debug.Log("num1:" + num % 10);
            Debug.Log("NUM2:" + num / 10);

            list.Add(num % 10);
            list.Add(num / 10);
        }
        else
        {
            list.Add(num);
        }

        return list;
    }

    private void OnPlaceGold(int num)
    {
        SoundManager.Instance.PlaySound("SXSounds", new string[] { "Coin" }, SoundType.Operate, false, null);
        // The used coin is replaced: the current tray coin of that value is cloned, wired to
        // OnShowBox, placed at its fixed spot at 0.9 scale and made the list entry, so the next
        // drop of that value clones it.
        if (dictionary.ContainsKey(num))
        {
            GameObject goldWhite = Instantiate(GetGoldObj(num));
            GoldDrag goldDrag = goldWhite.GetComponent<GoldDrag>();
            goldDrag.OnShowBox = OnShowBox;
            goldWhite.transform.SetParent(goldPanel.transform);
            goldWhite.transform.localPosition = dictionary[num];
            goldWhite.transform.localScale = new Vector3(0.9f, 0.9f, 0);
            AddGoldObj(num, goldDrag);
        }

        curGold += num;
        SetCurPrice(curGold);

        // An exact match plays the cheer and, once "succes" completes, fires OnPayComplete and
        // hides both panels. Going over only plays a warning, since drop mode never subtracts.
        if (curGold == needGold)
        {
            SoundManager.Instance.PlaySound("SXSounds", new string[] { "Cheer" }, SoundType.Scene, false, null);
            skeletonGraphic.AnimationState.SetAnimation(1, "succes", false).Complete += (trackEntry) => {
                if (OnPayComplete != null)
                    OnPayComplete();
                slotPanel.SetActive(false);
                goldDrop.gameObject.SetActive(false);
            };
        }
        else if (curGold > needGold)
        {
            SoundManager.Instance.PlaySound("SXSounds", new string[] { "exceeding" }, SoundType.Scene, false, null);
        }
    }

    private void AddGoldObj(int index, GoldDrag goldDrag)
    {
        // Swaps in the new coin at the first entry whose price matches; with no match the list is
        // unchanged.
        for (int i = 0; i < goldDragList.Count; i++)
        {
            if (goldDragList[i].price == index)
            {
                goldDragList[i] = goldDrag;
                return;
            }
        }
    }

    private GameObject GetGoldObj(int num)
    {
        // Returns the first tray coin with that price, or null; OnPlaceGold calls this only for
        // values found in dictionary.
        for (int i = 0; i < goldDragList.Count; i++)
        {
            if (goldDragList[i].price == num)
                return goldDragList[i].gameObject;
        }

        return null;
    }

    private void OnShowBox(bool active)
    {
        goldDrop.ShowBox(active);
    }

    /// <summary>
    /// Slot-mode removal: the taken-back coin reappears in the tray, one occurrence leaves
    /// goldPriceList and its value is subtracted. Reaching needGold on the way down also counts as
    /// success.
    /// </summary>
    private void OnShowGold(int price)
    {
        for (int i = 0; i < goldDragList.Count; i++)
        {
            if (goldDragList[i].price == price)
                goldDragList[i].gameObject.SetActive(true);
        }

        if (goldPriceList.Contains(price))
        {
            goldPriceList.Remove(price);
        }

        curGold -= price;
        SetCurPrice(curGold);

        if (curGold == needGold)
        {
            SoundManager.Instance.PlaySound("SXSounds", new string[] { "Cheer" }, SoundType.Scene, false, null);
            skeletonGraphic.AnimationState.SetAnimation(1, "succes", false).Complete += (trackEntry) => {
                slotPanel.SetActive(false);
                goldDrop.gameObject.SetActive(false);
                slotGold.ActiceImg(false);
                if (OnPayComplete != null)
                    OnPayComplete();
            };
        }
    }

    private void OnPlaceGoldNum(int price)
    {
        // After each slot placement SetHideNum1 gets true when exactly two 1-coins are in the slot
        // and false otherwise; removals in OnShowGold don't recompute it.
        goldPriceList.Add(price);

        if (HideNum1())
        {
            slotGold.SetHideNum1(true);
        }
        else
        {
            slotGold.SetHideNum1(false);
        }

        SoundManager.Instance.PlaySound("SXSounds", new string[] { "Coin" }, SoundType.Operate, false, null);
        curGold += price;
        SetCurPrice(curGold);

        if (curGold == needGold)
        {
            SoundManager.Instance.PlaySound("SXSounds", new string[] { "Cheer" }, SoundType.Scene, false, null);
            skeletonGraphic.AnimationState.SetAnimation(1, "succes", false).Complete += (trackEntry) => {
                slotPanel.SetActive(false);
                goldDrop.gameObject.SetActive(false);
                slotGold.ActiceImg(false);
                if (OnPayComplete != null)
                    OnPayComplete();
            };
        }
        else if (curGold > needGold)
        {
            SoundManager.Instance.PlaySound("SXSounds", new string[] { "exceeding" }, SoundType.Scene, false, null);
        }
    }

    /// <summary>
    /// Counts 1s in goldPriceList; true only at exactly two, so three or more gives false again.
    /// </summary>
    private bool HideNum1()
    {
        int num = 0;

        for (int i = 0; i < goldPriceList.Count; i++)
        {
            if (goldPriceList[i] == 1)
                num++;
        }

        if (num == 2)
            return true;

        return false;
    }
}
