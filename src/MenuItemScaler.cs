/*
 * Shrinks this object to 0.9 when the screen's width-to-height ratio is at least the 2208x1242
 * design ratio of about 1.78, and keeps scale 1 on narrower screens.
 */
using UnityEngine;

public class MenuItemScaler : MonoBehaviour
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




        // scale stays 0 unless the screen is narrower than the design. For example, 2048x1536
        // gives 1.33, so scale is about 1.33 and localScale is 1. 2436x1125 gives 2.17, so scale
        // stays 0 and localScale is 0.9.
        if (scaleWidth < scanleHeight)
        {

            scale = scanleHeight / scaleWidth;

        }

        if (scale == 0)
        {
            transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        }
        else
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
        }

    }
}
