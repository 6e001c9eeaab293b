using UnityEngine;

public class CutUpController : MonoBehaviour
{
	
	// Start is called before the first frame update
	void Start()
	{
		
	}

	// Update is called once per frame
	void Update()
	{
		
	}
	
	/// <summary>
	/// A knife hit counts once per knife pass: collFlag is cleared here, and only Cai1_1, Cai2_1
	/// and Cai2_2 set the cut count.
	/// </summary>
	public void OnTriggerEnter2D(Collider2D coll)
    {
		if(KnifeRayController.collFlag){
			Debug.Log("is hit"+coll.gameObject.name);
			KnifeRayController.cutFlag = true;
			KnifeRayController.collFlag = false;
			if(this.transform.name == "Cai1_1"){
				KnifeRayController.cutCount = 1;
			}else if(this.transform.name == "Cai2_1"){
				KnifeRayController.cutCount = 2;
			}else if(this.transform.name == "Cai2_2"){
				KnifeRayController.cutCount = 3;
			}
		}
			
    }
}
