/*
 * A base for the level panels. It plays background music, handles the return button and the end
 * panel, and drives the progress bar. Each progress update also sends a statistics event keyed by
 * a type string, along with the category, SceneId and ItemId from SX_Util. Subclasses override
 * Start and OnRestart and call the base versions, as MiddleLevel8Panel does.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SUIFW;

public class SXBasePanel : MonoBehaviour {

    public Button returnBtn;
    public Image progressImg;

    //当前关
    public int curLv;
    //总关卡
    public int totalLv;

    /// <summary>
    /// Guards against repeated taps on return until the list panel has opened.
    /// </summary>
    private bool isClick = false;

    // Use this for initialization
   public virtual void Start ()
    {
        // bgm is a field that subclasses or the inspector can change before the base Start runs.
        SoundManager.Instance.PlayBackSound("SXSounds", bgm);
        returnBtn.onClick.AddListener(OnClickReturn);
    }

    // Update is called once per frame
    void Update ()
    {
    }

    public virtual void OnClickReturn()
    {
        if (isClick)
            return;

        isClick = true;
        SoundManager.Instance.StopSceneSound();

        // Once the list panel is open, this panel closes itself under its GameObject name and the
        // guard is cleared.
        PanelManager.Instance.OpenPanel("SmallList", go =>
        {
             ResLoadingManager.Instance.ShowLRImage(false, false);
             SoundManager.Instance.PlayBackSound("SXSounds", "BGM");
             PanelManager.Instance.ClosePanel(this.gameObject.name);
             isClick = false;
        }, 0, false);

    }


    /// <summary>
    /// 显示结束界面
    /// </summary>
    /// <param name="panelType">结束类型</param>
    /// <param name="panelNum">贴图编号</param>
    public void ShowEndPanel(string panelType, int panelNum, string returnName)
    {
        PanelManager.Instance.OpenPanel("End", obj =>
        {
            var endPanel = obj.GetComponent<EndPanel>();
            endPanel.SetInfo(panelType, panelNum, returnName);
            // Connects the end panel's restart action to this panel's OnRestart, so a subclass
            // override runs.
            endPanel.OnRestart = OnRestart;
        }, 0, true);
    }

    /// <summary>
    /// 设置进度条
    /// </summary>
    /// <param name="value"></param>
    public void SetProgress(float value)
    {
        // The value is used as a fill fraction, so it is expected to be between 0 and 1.
        progressImg.fillAmount = value;
        Statistic(this.GetItemType(value));
    }

    /// <summary>
    /// 设置进度条
    /// </summary>
    /// <param name="curValue"></param>
    public void SetFillAmount(float curValue)
    {
        // With totalLv 5 and curValue 2, the fill is 0.4.
        var amount = curValue / totalLv;
        progressImg.fillAmount = amount;
        Statistic(this.GetItemType(amount));
    }

    private void Statistic(string type) {
        string itemType = type;
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("cate_id", "4");
        dict.Add("sec_id", SX_Util.SceneId.ToString());
        dict.Add("item_id", SX_Util.ItemId.ToString());
        // Sends the event even when the type string is empty.
        NativeManager.NativeStatisticFunc(itemType, dict);
    }

    private string GetItemType(float value) {
        string itemType = string.Empty;
        // Truncates a tenth-scaled progress value: 0.2 maps to case 2 and 0.4 to case 4. With five
        // steps, 3/5 gives 6, 4/5 gives 8 and 1 gives 10. Values with no case, including 0, return
        // an empty string.
        switch (((int)(value*10))) {
            case 2:
                itemType = "bplay_item_s2";
                break;
            case 4:
                itemType = "bplay_item_s3";
                break;
            case 5:
                // At 5 a second event is sent directly, before the type for this step is returned.
                string itemType51 = "bplay_item_s2";
                Dictionary<string, string> dict51 = new Dictionary<string, string>();
                dict51.Add("cate_id", "4");
                dict51.Add("sec_id", SX_Util.SceneId.ToString());
                dict51.Add("item_id", SX_Util.ItemId.ToString());
                NativeManager.NativeStatisticFunc(itemType51, dict51);
                itemType = "bplay_item_s3";
                break;
            case 6:
                // At 6 the extra event is sent only from a panel that has a LogicLevelPanel
                // component.
                if (gameObject.GetComponent<LogicLevelPanel>() != null) {
                    string itemType61 = "bplay_item_s3";
                    Dictionary<string, string> dict61 = new Dictionary<string, string>();
                    dict61.Add("cate_id", "4");
                    dict61.Add("sec_id", SX_Util.SceneId.ToString());
                    dict61.Add("item_id", SX_Util.ItemId.ToString());
                    NativeManager.NativeStatisticFunc(itemType61, dict61);
                }
                itemType = "bplay_item_s4";
                break;
            case 10:
                // At 10 the extra event is sent only from the panel named BigLevel7Panel.
                if (this.gameObject.name == "BigLevel7Panel") {
                    string itemType101 = "bplay_item_s4";
                    Dictionary<string, string> dict101 = new Dictionary<string, string>();
                    dict101.Add("cate_id", "4");
                    dict101.Add("sec_id", SX_Util.SceneId.ToString());
                    dict101.Add("item_id", SX_Util.ItemId.ToString());
                    NativeManager.NativeStatisticFunc(itemType101, dict101);
                }
                itemType = "bplay_item_s5";
                break;
        }
        return itemType;
    }

    public virtual void OnRestart()
    {
        SoundManager.Instance.PlayBackSound("SXSounds", bgm);
        // Resetting to 0 also goes through Statistic, with an empty type.
        SetProgress(0);
    }

    //初始化开始动画完成
    public virtual void StartAnimComplete() {
        
    }

    /// <summary>
    /// Hides the moved object and parks it at y 500 if it is named "Up" and at y -500 otherwise.
    /// </summary>
    public void BeginMoveComplete(GameObject obj)
    {
        obj.SetActive(false);
        if (obj.name == "Up")
        {
            obj.transform.localPosition = new Vector3(0, 500);
        }
        else
        {
            obj.transform.localPosition = new Vector3(0, -500);
        }
    }

    private void OnDestroy()
    {
        Util.ClearMemory();
        // The asset bundle is unloaded under the panel's GameObject name.
        ResourceManager.Instance.UnloadAssetBundle(this.gameObject.name, false);
    }

    public string bgm = "bgm_s01";
    public string begin = "s01_begin";
}
