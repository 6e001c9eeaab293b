/*
 * Base for food displays whose SetNum does nothing unless a subclass overrides it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Food : MonoBehaviour {

	void Start () {
	}

	void Update () {
		
	}

    public virtual void SetNum(List<int> numList,int needNum)
    {

    }
}
