/*
 * Sets the CanvasScaler match mode once at start by comparing the screen's aspect ratio with the
 * 2208x1242 design ratio.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIScalerManager : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        float baseWidth = 2208f;
        float baseHeight = 1242f;
        float scaleRatio = 0;
        float width;
        float height;
        width = Screen.width;
        height = Screen.height;
        float targetratio = baseWidth / baseHeight;
        float appratio = width / height;
        // Screens narrower than about 1.778, such as 4:3 at 1.333, get a scaleRatio above 0 and
        // match width (0). All others match height (1).
        if (appratio < targetratio)
        {
            scaleRatio = targetratio / appratio;
        }
        CanvasScaler canvasScaler = this.GetComponent<CanvasScaler>();
        if (scaleRatio == 0)
        {
            canvasScaler.matchWidthOrHeight = 1;
        }
        else
        {
            canvasScaler.matchWidthOrHeight = 0;
        }
    }

}
