/*
 * Spins the object about its z axis at speed degrees per second, each frame from startAnimation
 * until rotateEnabled is cleared.
 */
using System.Collections;
using UnityEngine;

public class GORotateManager : MonoBehaviour {

    public float speed = 1000f;
    public bool rotateEnabled;

	void Start () {
        
	}

	public void startAnimation()
    {
        rotateEnabled = true;
        StartCoroutine(RotateAnimation());
    }

    IEnumerator RotateAnimation()
    {
        while (rotateEnabled)
        {
            transform.Rotate(Vector3.forward * Time.deltaTime * speed);//z轴旋转
            yield return null;
        }
        

        yield return null;
    }
}
