/*
 * Menu of review games: each button opens the panel "SZ_Review" plus the number at the end of its
 * own name, and the return button opens the list panel before removing this one.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SZ_ReviewListPanel : MonoBehaviour
{
    public List<Button> btnList;
    public Button returnBtn;

    private void Start()
    {
        UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false);

        for (int i = 0; i < btnList.Count; i++)
        {
            // The name from character 6 onward must parse as an integer, or int.Parse throws; for
            // example, a button named "Review6" opens "SZ_Review6".
            var index = int.Parse(btnList[i].name.Substring(6));
            btnList[i].onClick.AddListener(() =>
            {
                OnClickReview(index);
            });
        }
        returnBtn.onClick.AddListener(OnClickReturn);
        SZ_Util.SceneId = 6;
    }

    private void Update()
    {

    }

    private void OnClickReview(int index)
    {
        UnitySingleton<ResLoadingManager>.Instance.ShowLoadingImg();
        // The loading image stays up until the opened panel's callback hides it.
        UnitySingleton<PanelManager>.Instance.OpenPanel("SZ_Review" + index, (GameObject gameObject) =>
        {
            UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true);
            UnitySingleton<ResLoadingManager>.Instance.HideLoadingImg();
        });
    }

    private void OnClickReturn()
    {

        UnitySingleton<PanelManager>.Instance.OpenPanel("SZ_List", (GameObject go) =>
        {
            // This menu is destroyed only after SZ_List has opened.
            Destroy(gameObject);
        }, 0, false);
    }

    private void OnDestroy()
    {
        UnitySingleton<ResourceManager>.Instance.UnloadAssetBundle(gameObject.name);
        Util.ClearMemory();
    }
}
