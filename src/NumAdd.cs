/*
 * Shows either one number or a three-slot sum with unknown slots, using sprites where
 * spriteList[n-1] pictures the number n.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NumAdd : MonoBehaviour
{
    public Image numImg;
    public GameObject addPanel;
    public Image num1Img;
    public Image num2Img;
    public Image num3Img;
    public Sprite unKnown;
    
    public List<Sprite> spriteList;

    void Start () {
		
	}
	
	void Update () {
		
	}

    public void HideNum()
    {
        numImg.gameObject.SetActive(false);
        addPanel.SetActive(false);
    }
    
    /// <summary>
    /// Type0 shows numList[0] alone; Type1 shows the first two numbers and puts unKnown in the
    /// third slot; Type2 hides the first two and shows numList[2], so it needs at least three
    /// entries. A value of 3 picks spriteList[2]; 0 or a value past the list throws.
    /// </summary>
    public void SetNumInfo(List<int> numList,NumType type)
    {
        switch (type)
        {
            case NumType.Type0:
                numImg.gameObject.SetActive(true);
                numImg.sprite = spriteList[numList[0] - 1];
                break;
            case NumType.Type1:
                num1Img.sprite = spriteList[numList[0] - 1];
                num2Img.sprite = spriteList[numList[1] - 1];
                num3Img.sprite = unKnown;
                addPanel.SetActive(true);
                break;
            case NumType.Type2:
                num1Img.sprite = unKnown;
                num2Img.sprite = unKnown;
                num3Img.sprite = spriteList[numList[2] - 1];
                addPanel.SetActive(true);
                break;
        }

        num1Img.SetNativeSize();
        num2Img.SetNativeSize();
        num3Img.SetNativeSize();
    }
}
