/*
 * Shows one fries box per entry in numList, activating boxes in order and passing each box its
 * count. friesBoxList must be at least as long as numList.
 */
using System.Collections.Generic;
using UnityEngine;

public class Fries : Food {

    public List<FriesBox> friesBoxList;
   
	void Start () {
	}

	void Update () {
		
	}

    public override void SetNum(List<int> numList, int needNum)
    {
        base.SetNum(numList, needNum);

        for (int i = 0; i < numList.Count; i++)
        {
            friesBoxList[i].gameObject.SetActive(true);
            friesBoxList[i].SetNum(numList[i]);
        }
    }
}
