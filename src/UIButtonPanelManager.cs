/*
 * Centres this image at a 2208x1242 design size, resizes it to the screen's aspect ratio, and
 * stops it from catching raycasts.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIButtonPanelManager : MonoBehaviour {

	void Start () {
		GetComponent<Image>().raycastTarget = false;
		RectTransform rect = GetComponent<RectTransform>();
		if (rect == null)
			return;

		rect.sizeDelta = new Vector2(2208, 1242);
		rect.anchorMax = new Vector2(0.5f, 0.5f);
		rect.anchorMin = new Vector2(0.5f, 0.5f);

        float scale = (float)Screen.width / Screen.height;
        float changeScale = 16f / 9f;
		// On screens wider than 16:9 the width becomes twice the height (2484). Otherwise the
		// width stays 2208, so a 4:3 screen gives a height of 1656.
		if(scale > changeScale)
		{
			float height = rect.rect.height;
			rect.sizeDelta = new Vector2(height * 2, height);
		}else{
			float width = rect.rect.width;
			rect.sizeDelta = new Vector2(width, width * Screen.height / Screen.width);
		}
	}


}
