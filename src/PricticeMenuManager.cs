/*
 * Routes the practice menu buttons. sceneIndex 0 sets ScrollController.curIndex to 1 and opens the
 * group menu. 1 sets item_id to 1 and opens the write menu. Any other value sets item_id to 2 and
 * opens the card menu. ShuShuFunc sends the "bplay_prac" statistics event with sec_id and the
 * given step index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using LitJson;
using cn.sharesdk.unity3d;


public class PricticeMenuManager : MonoBehaviour
{

    public static string pra_item_id = "1_1";

    public void EnterScene(int sceneIndex)
    {
        if (sceneIndex == 0)
        {
            ScrollController.curIndex = 1;
            UnitySingleton<LoadSceneManager>.Instance.OpenScene("YYGroupMenuScene", delegate
            {
                // Only the group menu route passes false, false to ShowLRImage. The other two
                // routes pass true, true.
                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
            });
        }
        else if (sceneIndex == 1)
        {
            AppConst.item_id = 1;
            UnitySingleton<LoadSceneManager>.Instance.OpenScene("YYWriteMenuScene", delegate
            {
                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
            });
        }
        else
        {
            AppConst.item_id = 2;
            UnitySingleton<LoadSceneManager>.Instance.OpenScene("YYCardMenuScene", delegate
            {
                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
            });
        }

    }

    void ShuShuFunc(int stepIdx)
    {
        JsonData JD = new JsonData();
        JD["sec_id"] = AppConst.sec_id.ToString();
        JD["item_id"] = stepIdx;
        // item_id is sent as a number, while sec_id is sent as a string.
        NativeManager.TAStatisticFunc("bplay_prac", JD);
    }
}
