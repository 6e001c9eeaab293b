/*
 * Steps through panels one at a time and reports progress events. Start sends the entry statistics
 * and the step 1 event and plays the card sound. Each NextStep hides the previous panel and shows
 * the next. After the last panel it schedules EndPanel, which logs the end and opens BalancePanel.
 */
using LitJson;
using UnityEngine;

public class CardManager : MonoBehaviour
{
    public GameObject[] panels;
    int step = 0;
    void Start()
    {
        NativeManager.StatisticFunc("CardEnter", AppConst.sec_id.ToString());
        ShuShuFunc("bplay_item_s1");
        PlayAudio();
    }
    void ShuShuFunc(string stepName)
    {
        JsonData jd = new JsonData();
        jd["sec_id"] = AppConst.sec_id.ToString();
        jd["item_id"] = AppConst.item_id.ToString();
        NativeManager.TAStatisticFunc(stepName, jd);
    }
    public void NextStep()
    {
        step++;
        // The event number is step + 1, so the first NextStep sends bplay_item_s2.
        ShuShuFunc("bplay_item_s" + (step + 1));
        if (step < panels.Length)
        {
            panels[step - 1].SetActive(false);
            panels[step].SetActive(true);
        }
        else
        {
            Invoke("EndPanel", 1f);
        }
    }

    public void EnterScene()
    {
        EndPanel();
    }
    void PlayAudio()
    {
        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "card", GameObject.Find("AudioClip").GetComponent<AudioSource>(), null);
    }

    public void EndPanel()
    {
        NativeManager.StatisticFunc("CardEnd", AppConst.sec_id.ToString());
        UnitySingleton<PanelManager>.Instance.OpenPanel("BalancePanel", null, 0, true);
    }
}
