/*
 * Shows a loading screen: frees unused assets and runs garbage collection, animates up to three
 * dots every 0.3 s, and after one second opens the YYScene numbered by
 * LetterType.getLetterSceneIndex(AppConst.sec_id).
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using BoardGame;

public class LoadingManager : MonoBehaviour
{
    public GameObject[] points;     //界面显示的点

    int pointIndex = -1;            //点的下标
    // Use this for initialization
    void Start()
    {
        //资源销毁
        Resources.UnloadUnusedAssets();

        System.GC.Collect();
        showPoint();

        Invoke("enterScene", 1);
    }

    /// <summary>
    /// Cycles pointIndex through 0, 1 and 2, showing one to three dots, then hides all three and
    /// starts over; points needs at least three entries.
    /// </summary>
    void showPoint()
    {
        pointIndex += 1;
        if (pointIndex > 2)
        {
            pointIndex = -1;
            for (int i = 0; i < 3; i++)
            {
                points[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < pointIndex + 1; i++)
            {
                points[i].SetActive(true);
            }
        }

        Invoke("showPoint", 0.3f);
    }


    void enterScene()
    {
        LoadSceneManager.Instance.OpenScene("YYScene" + LetterType.getLetterSceneIndex(AppConst.sec_id),
                         () =>
                         {
                             ResLoadingManager.Instance.ShowLRImage(true, true);

                         }
                     );
    }


}
