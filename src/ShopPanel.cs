/*
 * Runs a shopping round: Init gives each StudyTool a distinct random picture and a price from 1 to
 * 12, and clicking a tool asks this panel to move it onto the next free conveyor slot or take it
 * back off. placeDictionary maps each slot position from tragetList to the tool object in it, or
 * to null, and every count and price sum is read from it. From level 4 on, a tool is refused if
 * the basket total would pass 20. Once three slots are filled, selection is locked, and one second
 * later OnShopComplete receives the summed price. ResStart starts a new round, since it returns
 * placed tools and clears the slots before calling Init.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShopPanel : MonoBehaviour
{
    private DOTweenAnimation tweenAnimation;
    public GameObject conveyerBelt;
    public delegate void ShopComplete(int totalPrice);
    public ShopComplete OnShopComplete;
    public List<StudyTool> toolList;
    public List<Sprite> numSpriteList;
    public List<Sprite> imgSpriteList;
    /// <summary>
    /// Keys are slot positions and a null value means the slot is free. Start fills it from
    /// tragetList, and Dictionary.Add throws if two listed positions are equal.
    /// </summary>
    private Dictionary<Vector3, GameObject> placeDictionary = new Dictionary<Vector3, GameObject>();
    public List<Vector3> tragetList;
    /// <summary>
    /// Levels below 4 skip the price limit in OnSelectTool.
    /// </summary>
    private int curLv = 1;

    #region Initialized
    void Start ()
    {
        tweenAnimation = GetComponent<DOTweenAnimation>();
        for (int i = 0; i < tragetList.Count; i++)
        {
            placeDictionary.Add(tragetList[i], null);
        }

        for (int i = 0; i < toolList.Count; i++)
        {
            // Every tool reports its clicks here, so this panel does all of the placing and
            // removing.
            toolList[i].OnSelectTool = OnSelectTool;
        }
    }
    
    void Update ()
    {
    }
    #endregion

    public void Move()
    {
        // Replays the DOTween animation on this object from its start.
        tweenAnimation.DORestart();
    }

    public void ResStart(int lv)
    {
        this.curLv = lv;
        transform.localPosition = Vector3.zero;   
        // Children are gathered into a list first because SetParent takes each one off
        // conveyerBelt, which would shift the child indices inside a single loop.
        int count = conveyerBelt.transform.childCount;
        List<StudyTool> list = new List<StudyTool>();
        for (int i = 0; i < count; i++)
        {
            list.Add(conveyerBelt.transform.GetChild(i).GetComponent<StudyTool>());
        }
        for (int i = 0; i < list.Count; i++)
        {
            list[i].transform.SetParent(transform);
        }
        for (int i = 0; i < toolList.Count; i++)
        {
            toolList[i].ResetInfo();
        }
        for (int i = 0; i < tragetList.Count; i++)
        {
            if (placeDictionary.ContainsKey(tragetList[i]))
            {
                placeDictionary[tragetList[i]] = null;
            }
        }

        Init();
    }

    public void Init()
    {
        List<int> randList = new List<int>();
        for (int i = 0; i < toolList.Count; i++)
        {
            // Random.Range with ints excludes 12, so indices run from 0 to 11 and no two tools
            // share one. The price is index + 1, so index 4 gives price 5.
            int index = GetNum(randList, 0, 12);
            randList.Add(index);
            toolList[i].SetInfo(imgSpriteList[index], GetNumSprite(index), index + 1);
        }
    }

    private List<Sprite> GetNumSprite(int priceIndex)
    {
        List<Sprite> spriteList = new List<Sprite>();
        // Index 9 to 11 (price 10 to 12) returns two sprites, numSpriteList[index - 9] and then
        // numSpriteList[1], so index 11 gives entries 2 and 1. A lower index returns the one entry
        // at index + 1, so index 4 gives entry 5.
        if (priceIndex > 8)
        {
            spriteList.Add(numSpriteList[priceIndex - 9]);
            spriteList.Add(numSpriteList[1]);
        }
        else
        {
            spriteList.Add(numSpriteList[priceIndex + 1]);
        }
        return spriteList;
    }

    /// <summary>
    /// StudyTool calls this with isAdd true when an unplaced tool is clicked and false when a
    /// placed one is clicked.
    /// </summary>
    private void OnSelectTool(GameObject obj, bool isAdd)
    {
        StudyTool studyTool = obj.GetComponent<StudyTool>();
        if (isAdd)
        {
            Vector3 pos = new Vector3();
            // Takes the first free slot the enumeration yields. If no slot is free, the tool is
            // not moved.
            foreach (var kv in placeDictionary)
            {
                if (kv.Value == null)
                {
                    if (curLv < 4)
                    {
                        obj.transform.SetParent(conveyerBelt.transform);
                        obj.transform.localPosition = kv.Key;
                        pos = kv.Key;
                        studyTool.Place(true);
                        SoundManager.Instance.PlaySound("SXSounds", new string[] { "eliminate" }, SoundType.Scene, false, null);
                        break;
                    }

                    // Worked case at level 4 with tools priced 12 and 7 already placed:
                    // GetCurPrice(5) gives 24, which is over 20, so Place(false) refuses the tool
                    // and it stays where it is.
                    if (GetCurPrice(studyTool.priceNum) > 20)
                    {
                        studyTool.Place(false);
                        SoundManager.Instance.PlaySound("SXSounds", new string[] { "No_way" }, SoundType.Scene, false, null);
                        break;
                    }
                    else
                    {
                        obj.transform.SetParent(conveyerBelt.transform);
                        obj.transform.localPosition = kv.Key;
                        pos = kv.Key;
                        studyTool.Place(true);
                        SoundManager.Instance.PlaySound("SXSounds", new string[] { "eliminate" }, SoundType.Scene, false, null);
                        break;
                    }
                }
            }
            if (placeDictionary.ContainsKey(pos))
            {
                placeDictionary[pos] = obj;
            }
            // Once the third tool is in, isSelect is cleared on every tool, so later clicks are
            // ignored until ResStart resets them.
            if (GetToolNum() == 3)
            {
                for (int i = 0; i < toolList.Count; i++)
                {
                    toolList[i].isSelect = false;
                }
                StartCoroutine(Wait());
            }
        }
        else
        {
            SoundManager.Instance.PlaySound("SXSounds", new string[] { "eliminate" }, SoundType.Scene, false, null);
            // Taking a tool out leaves fewer than three placed, so selection is opened again on
            // every tool.
            for (int i = 0; i < toolList.Count; i++)
            {
                toolList[i].isSelect = true;
            }
            Vector3 pos = new Vector3();
            foreach (var kv in placeDictionary)
            {
                if (kv.Value != null)
                {
                    // The slot is matched by GameObject name, so tool objects need distinct names.
                    if (kv.Value.name == obj.name)
                    {
                        pos = kv.Key;
                    }
                }
            }
            placeDictionary[pos] = null;
            // The tool goes back under the panel before ResetPos restores its own start position.
            obj.transform.SetParent(transform);
            studyTool.ResetPos();
        }
    }

    IEnumerator Wait()
    {
        // Waits one second before reporting the total.
        yield return new WaitForSeconds(1f);
        if (OnShopComplete != null)
        {
            OnShopComplete(GetTotalPrice());
        }
    }

    /// <summary>
    /// Returns addPrice plus the prices of all placed tools, which is the total the basket would
    /// reach with the candidate added.
    /// </summary>
    private int GetCurPrice(int addPrice)
    {
        int price = addPrice;
        foreach (var kv in placeDictionary)
        {
            if (kv.Value != null)
            {
                StudyTool studyTool = kv.Value.GetComponent<StudyTool>();
                price += studyTool.priceNum;
            }
        }
        return price;
    }

    private int GetTotalPrice()
    {
        int price = 0;
        foreach (var kv in placeDictionary)
        {
            if (kv.Value != null)
            {
                StudyTool studyTool = kv.Value.GetComponent<StudyTool>();
                price += studyTool.priceNum;
            }
        }
        return price;
    }

    private bool IsPay(int totalPrice)
    {
        int price = 0;
        int index = 0;
        foreach (var kv in placeDictionary)
        {
            if (kv.Value != null)
            {
                StudyTool studyTool = kv.Value.GetComponent<StudyTool>();
                price += studyTool.priceNum;
                index++;
            }
        }
        return price <= totalPrice ? true : false;
    }

    private int GetToolNum()
    {
        int num = 0;
        foreach (var kv in placeDictionary)
        {
            if (kv.Value != null)
            {
                num += 1;
            }
        }
        return num;
    }

    /// <summary>
    /// Draws again until the value is not in list. min is inclusive and max is exclusive.
    /// </summary>
    private int GetNum(List<int> list, int min, int max)
    {
        int i = Random.Range(min, max);
        while (list.Contains(i))
        {
            i = Random.Range(min, max);
        }
        return i;
    }
}
