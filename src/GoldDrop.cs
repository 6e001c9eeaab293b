using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The box the coins are paid into (Level11 rounds 1 to 3). A coin stays where it is dropped and
/// OnPlaceGold reports its value; a coin that would pay more than the price is refused.
/// </summary>
public class GoldDrop : MonoBehaviour, IDropHandler
{
    public delegate void PlaceGold(int num);
    public PlaceGold OnPlaceGold;

    //拖动时的提示框
    public GameObject box;

    private int needGold = 0;
    private int curGold = 0;

    //已放入的金币
    private List<GameObject> goldList = new List<GameObject>();

    void Start()
    {
    }

    void Update()
    {
    }

    public void SetNeedGold(int num)
    {
        needGold = num;
    }

    public void ShowBox(bool active)
    {
        box.SetActive(active);
    }

    /// <summary>
    /// Destroys the coins paid in and empties the box.
    /// </summary>
    public void DragDestroy()
    {
        for (int i = 0; i < goldList.Count; i++)
        {
            Destroy(goldList[i]);
        }
        goldList.Clear();
        curGold = 0;
    }

    public void OnDrop(PointerEventData eventData)
    {
        GoldDrag goldDrag = eventData.pointerDrag.GetComponent<GoldDrag>();
        if (goldDrag == null || goldDrag.transform.parent == transform)
            return;

        if (curGold + goldDrag.price > needGold)
        {
            SoundManager.Instance.PlaySound("SXSounds", new string[] { "exceeding" }, SoundType.Scene, false, null);
            return;
        }

        curGold += goldDrag.price;
        goldDrag.transform.SetParent(transform);
        goldList.Add(goldDrag.gameObject);

        if (OnPlaceGold != null)
            OnPlaceGold(goldDrag.price);
    }
}
