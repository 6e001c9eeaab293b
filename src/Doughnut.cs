using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The doughnut plates of the feeding game (odd rounds of Level3); a sibling of Fries.
/// </summary>
public class Doughnut : Food {

    public List<Plate> plateList;

	void Start () {
	}

	void Update () {
		
	}

    public override void SetNum(List<int> numList, int needNum)
    {
        base.SetNum(numList, needNum);

        // One plate a number, in order; numList must not be longer than plateList.
        for (int i = 0; i < numList.Count; i++)
        {
            plateList[i].gameObject.SetActive(true);
            plateList[i].SetNum(numList[i]);
        }
    }
}
