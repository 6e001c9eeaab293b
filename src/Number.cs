/*
 * Shows an integer as one, two or three digit images, choosing by range and hiding the slots it
 * doesn't use.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Number : MonoBehaviour
{
    public List<Image> list;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetNumInfo(List<Sprite> numImgList, int num)
    {
        // For 10 to 99 the tens digit goes in list[0] and the units in list[1], so 47 shows 4 and
        // 7.
        if (num > 9 && num < 100)
        {
            list[0].sprite = numImgList[num / 10];
            list[1].sprite = numImgList[num % 10];
            list[0].SetNativeSize();
            list[1].SetNativeSize();
            list[0].gameObject.SetActive(true);
            list[1].gameObject.SetActive(true);

            if (list.Count > 2)
            {
                list[2].gameObject.SetActive(false);
            }
        }
        else if (num > 99)
        {
            // Splits hundreds, tens and units, so 305 gives 3, 0 and 5. This branch writes list[2]
            // without checking the count, so it needs three images.
            list[0].sprite = numImgList[num / 100];
            list[1].sprite = numImgList[num % 100/10];
            list[2].sprite = numImgList[num % 100%10];
            list[0].SetNativeSize();
            list[1].SetNativeSize();
            list[2].SetNativeSize();
            list[0].gameObject.SetActive(true);
            list[1].gameObject.SetActive(true);
            list[2].gameObject.SetActive(true);
        }
        else
        {
            // Below 10, only list[0] is set, and num % 10 picks the digit.
            list[0].sprite = numImgList[num % 10];
            list[0].SetNativeSize();
            list[1].gameObject.SetActive(false);

            if (list.Count > 2)
            {
                list[2].gameObject.SetActive(false);
            }

        }
    }
}
