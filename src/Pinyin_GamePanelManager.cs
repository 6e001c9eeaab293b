/*
 * Centres the panel at a 2208×1242 design size. On screens no wider than 16:9 it keeps the width
 * and stretches the height to the screen's aspect ratio.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class Pinyin_GamePanelManager : MonoBehaviour 
{
	void Start()
	{
        RectTransform rts = transform.GetComponent<RectTransform>();
        if (rts == null)
        {
            return;
        }
        rts.sizeDelta = new Vector2(2208, 1242);
        rts.anchorMax = new Vector2(0.5f, 0.5f);
        rts.anchorMin = new Vector2(0.5f, 0.5f);

        if ((float)Screen.width / Screen.height <= 1.7777778f)
        {
            // Example: on a 1024×768 screen the width stays 2208 and the height becomes 2208 × 768
            // / 1024 = 1656.
            rts.sizeDelta = new Vector2(rts.rect.width, rts.rect.width * Screen.height / Screen.width);
        }
        
	}
}
