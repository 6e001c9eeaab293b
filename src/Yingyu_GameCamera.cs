/*
 * Widens the orthographic camera so the visible width is at least 22.08 units. Narrower screens
 * get a larger size, and wider screens keep the scene's value.
 */
using UnityEngine;

public class Yingyu_GameCamera : MonoBehaviour {

    private float devHeight = 12.42f;
    private float devWidth = 22.08f;

	// Use this for initialization
	void Start () {

        int realHeight = Screen.height;

        float nowSize = GetComponent<Camera>().orthographicSize;

        float ws = (float) Screen.width / Screen.height;

        // The visible width is 2 × size × aspect. For example, size 6.21 on a 4:3 screen gives
        // 16.56, which is below 22.08, so the size becomes 22.08 / 2.667 = 8.28.
        if (nowSize * 2 * ws < devWidth) {

            nowSize = devWidth/(2*ws);

            GetComponent<Camera>().orthographicSize = nowSize;

        }



	}

}
