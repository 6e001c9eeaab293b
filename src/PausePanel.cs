/*
 * Pause overlay that freezes game time on Start by setting Time.timeScale to 0. Either button
 * restores it to 1 and destroys the overlay, then Continue runs OnContinue, while Home plays menu
 * music, runs OnHome and closes ShapePanel. Handlers are optional and skipped when null.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PausePanel : MonoBehaviour
{
    public delegate void HomeHandler();

    public delegate void ContinueHandler();

    public HomeHandler OnHome = null;

    public ContinueHandler OnContinue = null;

    public Button homeBtn;

    public Button continueBtn;

    // Use this for initialization
    void Start()
    {
        Time.timeScale = 0;
        homeBtn.onClick.AddListener(OnClickHome);
        continueBtn.onClick.AddListener(OnClickContinue);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnClickHome()
    {
        UnitySingleton<SoundManager>.Instance.PlayBackSound ("XZYYSSounds", "BGM_main");
        Time.timeScale = 1;
        if (OnHome != null)
        {
            OnHome();
        }
        Destroy(this.gameObject);
        UnitySingleton<PanelManager>.Instance.ClosePanel("ShapePanel");
    }

    void OnClickContinue()
    {
        Time.timeScale = 1;
        Destroy(this.gameObject);
        if (OnContinue != null)
        {
            OnContinue();
        }
    }

}
