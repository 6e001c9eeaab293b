/*
 * Declares a MonoBehaviour whose Start, Update and SetPrice bodies are empty.
 */
using UnityEngine;

public class BuyPanel : MonoBehaviour {
	void Start () {
		
	}

	void Update () {
		
	}

	void SetPrice (int num) {
		
	}
}
