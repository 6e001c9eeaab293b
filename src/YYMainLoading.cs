/*
 * Animates three loading dots. Every 0.3 s one more dot is shown, and the tick after all three are
 * visible hides them all, so a cycle lasts 1.2 s. points needs at least three entries.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class YYMainLoading : MonoBehaviour
{

	public GameObject[] points;

	private int pointIndex = -1;

	// Use this for initialization
	void Start ()
	{

		showPoint ();

	}

	private void showPoint(){
		
		// pointIndex starts at -1, so the first call shows only points[0].
		pointIndex++;
		
		if(pointIndex > 2){
			pointIndex = -1;
			for (int i = 0; i < 3; i++) {


				points[i].SetActive (false);
			}
		}else{
			for (int i = 0; i < pointIndex+1; i++) {
				

				points[i].SetActive (true);
			}
		}
		Invoke("showPoint",0.3f);

	}

}
