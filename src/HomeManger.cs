/*
 * Handles the back button. It plays the AudioSource on this object, then picks the next scene from
 * the name of the active scene. From PYLianxiMenu it goes to PYMenu. From any of the six listed
 * practice scenes it returns to PYLianxiMenu. From anything else it opens PYLevelMenu.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
public class HomeManger : MonoBehaviour
{

    public void Back()
    {
        transform.GetComponent<AudioSource>().Play();
        if (SceneManager.GetActiveScene().name.Equals("PYLianxiMenu"))
        {
            UnitySingleton<LoadSceneManager>.Instance.OpenScene("PYMenu", () =>
            {
                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
            });
        }
        else
        {
            if (SceneManager.GetActiveScene().name.Equals("PYLianxiTrain") || SceneManager.GetActiveScene().name.Equals("PYLianxiCandy") || SceneManager.GetActiveScene().name.Equals("PYLianxiSea") || SceneManager.GetActiveScene().name.Equals("PYShoot") || SceneManager.GetActiveScene().name.Equals("PYWhacAMole") || SceneManager.GetActiveScene().name.Equals("PYPracticeScene"))
            {
                UnitySingleton<LoadSceneManager>.Instance.OpenScene("PYLianxiMenu", () =>
                {
                    UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
                });
            }
            else
            {
                // In this branch the LR image is hidden and the loading image shown before loading
                // starts; the other two branches hide the LR image only in the completion
                // callback.
                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
                UnitySingleton<ResLoadingManager>.Instance.ShowLoadingImg();
                UnitySingleton<LoadSceneManager>.Instance.OpenScene("PYLevelMenu", () =>
                {
                });
            }

        }
    }
}
