/*
 * Builds the level menu for the current section: it loads the "PYLevelList"+sec_id prefab, places
 * it under menuList and hides the loading image. Home returns to the PYMenu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

public class Pinyin_LevelMenu : MonoBehaviour {
    public Transform menuList;

    // Use this for initialization
    private void Start()
    {
        SetLevel();
    }

    private void SetLevel()
    {
        UnitySingleton<ResourceManager>.Instance.LoadPrefab("PYLevelList" + AppConst.sec_id, "PYLevelList" + AppConst.sec_id, (objs) =>
        {
            if (objs.Length == 0)
            {
                return;
            }

            GameObject prefab = objs[0] as GameObject;
            if (prefab == null)
            {
                return;
            }

            // Skips instantiation if this menu was destroyed before the load returned.
            if (this == null)
            {
                return;
            }
            GameObject go = Instantiate(prefab);
            // Assigning parent keeps the world transform, so local position and scale are reset
            // right after.
            go.transform.parent = menuList;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            UnitySingleton<ResLoadingManager>.Instance.HideLoadingImg();
        });
    }

    //返回主界面
    public void Home()
    {
        gameObject.transform.GetComponent<AudioSource>().Play();
        UnitySingleton<LoadSceneManager>.Instance.OpenScene("PYMenu", () =>
        {
            UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
        });
    }
}
