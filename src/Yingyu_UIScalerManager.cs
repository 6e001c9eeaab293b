/*
 * Sets the CanvasScaler on this object to match height (1) when the screen's aspect ratio is at
 * least the 2208x1242 design ratio. When the screen is narrower, it matches width (0).
 */
using UnityEngine;
using UnityEngine.UI;

public class Yingyu_UIScalerManager : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

        float width = 2208f;
        float height = 1242f;
        float xishu = 0f;
        float scale = 0;

        float screenWidth = Screen.width;
        float screenHeight = 0;
        screenHeight = Screen.height;



        float scanleHeight = width / height;

        float scaleWidth = screenWidth / screenHeight;




        // scale stays 0 unless the screen is narrower than the design. For example, 1024x768
        // (1.33) gives match 0, and 2436x1125 (2.17) gives match 1.
        if (scaleWidth < scanleHeight)
        {

            scale = scanleHeight / scaleWidth;

        }


        // The CanvasScaler must be on this same GameObject.
        CanvasScaler cs = transform.GetComponent<CanvasScaler>();

        if (scale == 0)
        {
            cs.matchWidthOrHeight = 1;
        }
        else
        {
            cs.matchWidthOrHeight = 0;
        }



    }

}
