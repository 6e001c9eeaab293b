/*
 * Shared base for practice panels: it reports start and end statistics to the native side and
 * opens the HUD and end panels, with SZ_Util supplying the section id and word number.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Spine.Unity;
public class SZ_Practice : MonoBehaviour
{
    public virtual void Start()
    {
        // The key in SZ_Util.SZProgress limits the start event to one send until the list panel
        // clears the set.
        if (!SZ_Util.SZProgress.Contains("bplay_item_s4"))
        {
            SZ_Util.SZProgress.Add("bplay_item_s4");
            string funcName = "bplay_item_s4";
            Dictionary<string, string> dic = new Dictionary<string, string> { { "cate_id", "3" },
                { "sec_id", (SZ_Util.SceneId).ToString() },
                { "item_id", SZ_Util.SelectWords.ToString() } };
            NativeManager.NativeStatisticFunc(funcName, dic);
        }
        UnitySingleton<PanelManager>.Instance.OpenPanel("SZ_HUD", go =>
        {
            go.GetComponent<SZ_HUDPanel>().SetInfo(gameObject, SZ_Progress.LIAN);
        });
    }

    void Update()
    {

    }
    /// <summary>
    /// Unlike the start event, the end event is sent on every call; the end panel receives this
    /// panel's name.
    /// </summary>
    public void ShowEndPanel()
    {
        string funcName = "bplay_item_s5";
        Dictionary<string, string> dic = new Dictionary<string, string> { { "cate_id", "3" }, {
                "sec_id", (SZ_Util.SceneId).ToString() },
            { "item_id", SZ_Util.SelectWords.ToString() } };
        NativeManager.NativeStatisticFunc(funcName, dic);
        UnitySingleton<PanelManager>.Instance.OpenPanel("SZ_End", go =>
        {
            go.GetComponent<SZ_EndPanel>().SetInfo(gameObject.name);
        });
    }
    /// <summary>
    /// Frees the asset bundle named after this panel's GameObject.
    /// </summary>
    private void OnDestroy()
    {
        UnitySingleton<ResourceManager>.Instance.UnloadAssetBundle(gameObject.name, false);
        Util.ClearMemory();
    }
}
