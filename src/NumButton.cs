/*
 * Has only empty Start and Update methods and adds no behaviour.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class NumButton : MonoBehaviour
{
    void Start () {
		
	}
	
	void Update () {
		
	}
}
