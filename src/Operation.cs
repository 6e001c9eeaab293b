/*
 * Shows a two-operand expression as images. Each operand is split into digit sprites that fill a
 * row of Image slots, and the operator image is set from the same sprite list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Operation : MonoBehaviour
{
    public Image symbolImg;
    public List<Image> num1List;
    public List<Image> num2List;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// spriteList must hold the digits 0 to 9 at their own indices, plus two operator sprites at 10
    /// and 11.
    /// </summary>
    public void SetOperationInfo(int num1, string symbol, int num2,List<Sprite>spriteList)
    {
        var list = GetNumSprite(num1, spriteList);
        // Fills a slot for each digit sprite and hides the rest, so 7 uses one slot and 23 uses
        // two.
        for (int i = 0; i < num1List.Count; i++)
        {
            if (i < list.Count)
            {
                num1List[i].gameObject.SetActive(true);
                num1List[i].sprite = list[i];
                num1List[i].SetNativeSize();
            }
            else
            {
                num1List[i].gameObject.SetActive(false);
            }
        }

        var list1 = GetNumSprite(num2, spriteList);
        for (int i = 0; i < num2List.Count; i++)
        {
            if (i < list1.Count)
            {
                num2List[i].gameObject.SetActive(true); ;
                num2List[i].sprite = list1[i];
                num2List[i].SetNativeSize();
            }
            else
            {
                num2List[i].gameObject.SetActive(false);
            }
        }

        // Only "+" picks index 10; any other symbol string shows index 11.
        if (symbol == "+")
        {
            symbolImg.sprite = spriteList[10];
        }
        else
        {
            symbolImg.sprite = spriteList[11];
        }
        symbolImg.SetNativeSize();

    }

    /// <summary>
    /// 获取数字图片列表
    /// </summary>
    /// <param name="num"></param>
    /// <param name="numList"></param>
    /// <returns></returns>
    private List<Sprite> GetNumSprite(int num,List<Sprite> numList)
    {
        List<Sprite> list = new List<Sprite>();
        if (num > 9)
        {
            // Above 9, the result is tens then units, so 23 gives [2, 3].
            list.Add(numList[num / 10]);
            list.Add(numList[num % 10]);
        }
        else
        {
            list.Add(numList[num % 10]);
        }

        return list;
    }
}
