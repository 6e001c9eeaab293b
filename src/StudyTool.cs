/*
 * A shop item that holds a price and a picture and shows the price as up to numImgList.Count
 * sprites. Button clicks become OnSelectTool calls, with isAdd true when the item is not placed
 * and false when it is. isClick records placement and is set by the owner through Place, and
 * isSelect gates every click.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StudyTool : MonoBehaviour
{
    public delegate void SelectTool(GameObject obj, bool isAdd);
    public SelectTool OnSelectTool;

    public Button button;
    public List<Image> numImgList;
    public Image image;
    public bool isClick = false;
    /// <summary>
    /// Set by SetInfo. ShopPanel adds these values up to price the basket.
    /// </summary>
    public int priceNum { get; set; }
    public GameObject priceObj;

    /// <summary>
    /// Start position taken in Start and restored by ResetInfo and ResetPos.
    /// </summary>
    private Vector3 pos;
    public bool isSelect = true;

    #region Initialized
    void Start()
    {
        pos = gameObject.transform.localPosition;

        button.onClick.AddListener(OnClickBtn);
    }

    void Update()
    {
    }
    #endregion

    // 替换所有物件
    public void ResetInfo()
    {
        // Unlike ResetPos, this also opens selection again.
        isClick = false;
        gameObject.transform.localPosition = pos;
        priceObj.SetActive(true);
        isSelect = true;
    }

    // 放入或取走
    public void ResetPos()
    {
        isClick = false;
        priceObj.SetActive(true);
        gameObject.transform.localPosition = pos;
    }

    private void OnClickBtn()
    {
        // Clicks are ignored while the owner has selection locked.
        if (isSelect == false)
        {
            return;
        }
        if (isClick)
        {
            if (OnSelectTool != null)
            {
                OnSelectTool(gameObject, false);
            }
        }
        else
        {
            if (OnSelectTool != null)
            {
                OnSelectTool(gameObject, true);
            }
        }
    }

    public void Place(bool isSuccess)
    {
        // false leaves the item counted as not placed, so the next click tries to add it again.
        this.isClick = isSuccess;
    }

    public void SetInfo(Sprite sprite, List<Sprite> numList, int price)
    {
        gameObject.SetActive(true);
        priceNum = price;
        image.sprite = sprite;
        image.SetNativeSize();

        // Shows one image per sprite in numList and hides the rest. For example, two sprites with
        // three images hides the third image.
        for (int i = 0; i < numImgList.Count; i++)
        {
            if (i < numList.Count)
            {
                numImgList[i].gameObject.SetActive(true);
                numImgList[i].sprite = numList[i];
                numImgList[i].SetNativeSize();
            }
            else
            {
                numImgList[i].gameObject.SetActive(false);
            }
        }
    }
}
