/*
 * Drives the toolbar laid over whichever learning stage is showing (ZI, CI, JU or LIAN). The stage
 * panel calls SetInfo with itself and its stage, which redraws the four stage icons and toggles
 * the previous/next buttons. Previous and Next pick the stage to open and the one to close, then
 * open SZ_Anim and pass both names to SZ_AnimPanel.StartSkeleton. Home returns to SZ_List and
 * destroys both the toolbar and the stage panel. Each button that goes ahead calls OnOperation
 * before switching, which SZ_JUPanel uses to cancel its own automatic move to practice.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SZ_HUDPanel : MonoBehaviour
{
    public delegate void Operation();
    public Operation OnOperation;

	/// <summary>
	/// Each list holds one stage's icon sprites, indexed by state. Index 2 marks the current stage.
	/// Index 1 marks an earlier stage, or a later stage when SelectWords &lt;=
	/// GetLearn(SelectWords). Index 0 marks a later stage otherwise.
	/// </summary>
	public List<Sprite> ziList;
	public List<Sprite> ciList;
	public List<Sprite> juList;
	public List<Sprite> lianList;
	
	public Image ziImg;
	public Image ciImg;
    public Image juImg;
    public Image lianImg;
    public Button homeBtn;
    public Button previousBtn;
    public Button nextBtn;

    private string openName = string.Empty;
    private string closeName = string.Empty;
	
    private SZ_Progress progress;
    
	private GameObject openObj;
    private bool isClick;
	// Use this for initialization
	void Start ()
    {
        homeBtn.onClick.AddListener(OnClickHome);
        previousBtn.onClick.AddListener(OnClickPrevious);
        nextBtn.onClick.AddListener(OnClickNext);
    }
	
	// Update is called once per frame
	void Update ()
    {
	}
	
	/// <summary>
	/// Must run before the buttons are used, because it sets the stage that the Previous/Next
	/// handlers switch on and re-arms the Home guard. Moving to the last sibling draws the toolbar
	/// above the stage panel.
	/// </summary>
	public void SetInfo(GameObject curPanelObj, SZ_Progress sz_progress)
	{
        openObj = curPanelObj;
        transform.SetAsLastSibling();
		progress = sz_progress;
		ZIState();
		CIState();
		JUState();
        LIANState();
        isClick = false;
    }

	private void ZIState()
	{
		if (progress == SZ_Progress.ZI) {
			ziImg.sprite = ziList [2];
			previousBtn.gameObject.SetActive (false);

		} else {
			ziImg.sprite = ziList [1];
		}
		ziImg.SetNativeSize ();
	}
	
	private void CIState()
	{
		if (progress == SZ_Progress.ZI) {
            if (SZ_Util.SelectWords <= SZ_Util.GetLearn(SZ_Util.SelectWords))
            {
                ciImg.sprite = ciList[1];
            }
            else
            {
                ciImg.sprite = ciList[0];
            }
		} else if (progress == SZ_Progress.CI) {
			ciImg.sprite = ciList[2];
			// Only the CI stage re-shows the previous button; ZI hides it, and JU and LIAN leave
			// it as it was.
			previousBtn.gameObject.SetActive (true);
		} else {
			ciImg.sprite = ciList[1];
		}
		ciImg.SetNativeSize ();
	}

    private void JUState()
    {
        if (progress == SZ_Progress.ZI || progress == SZ_Progress.CI)
        {
            if (SZ_Util.SelectWords <= SZ_Util.GetLearn(SZ_Util.SelectWords))
            {
                juImg.sprite = juList[1];
            }
            else
            {
                juImg.sprite = juList[0];
            }
		} else if (progress == SZ_Progress.JU) {
			juImg.sprite = juList[2];
		} else {
			juImg.sprite = juList[1];
		}
		juImg.SetNativeSize ();
    }

    private void LIANState()
    {
        if (progress == SZ_Progress.LIAN)
        {
            lianImg.sprite = lianList[2];
            // OnClickNext has no LIAN case; the button is hidden at this stage.
            nextBtn.gameObject.SetActive(false);
        }
        else
        {
            if (SZ_Util.SelectWords <= SZ_Util.GetLearn(SZ_Util.SelectWords))
            {
                lianImg.sprite = lianList[1];
            }
            else
            {
                lianImg.sprite = lianList[0];
            }
        }
        lianImg.SetNativeSize();
    }

    private void OnClickHome()
	{
		if (isClick) {
			return;
		}
		// The flag is set before the SZZIEnd check, so a press refused while SZZIEnd is true still
		// blocks later Home presses until SetInfo resets the flag.
		isClick = true;
		if (SZ_Util.SZZIEnd) {
			return;
		}
        SoundManager.Instance.StopSceneSound();
        if (OnOperation != null)
		{
			OnOperation();
		}

		PanelManager.Instance.OpenPanel("SZ_List", (go) =>
        {
			SZ_Util.SZProgress.Clear();
            SoundManager.Instance.PlayBackSound("SZSounds", "bgm_main");
            Destroy(gameObject);
			// openObj is the stage panel passed to SetInfo, so the toolbar and the stage go away
			// together.
			Destroy(openObj);
            PanelManager.Instance.ClosePanel("SZ_AnimPanel");
		}, 0, false);
	}
	
	private void OnClickPrevious()
	{
		if(SZ_Util.SZZIEnd)
		{
			return;
		}

		if (OnOperation != null)
		{
			OnOperation();
		}
        SoundManager.Instance.StopSceneSound();

        // ZI has no case here; SetInfo hides the previous button at that stage.
        if (progress == SZ_Progress.CI)
		{
			openName = "SZ_ZI";
			closeName = "SZ_CI";
		}
		else if(progress == SZ_Progress.JU)
        {
            openName = "SZ_CI";
            closeName = "SZ_JU";
        }
        else if (progress == SZ_Progress.LIAN)
        {
            openName = "SZ_JU";
            string mode = CSVManager.Instance.GetWordsInfo(SZ_Util.SelectWords, "Mode");
            closeName = "SZ_Practice" + mode;
            // Random.Range with int bounds excludes 4, so this plays one of bgm_study01 to
            // bgm_study03.
            SoundManager.Instance.PlayBackSound("SZSounds", "bgm_study0" + Random.Range(1, 4));
        }
        // The callback reads the openName/closeName fields when SZ_Anim finishes opening, not at
        // the moment of the press.
        PanelManager.Instance.OpenPanel("SZ_Anim", (go) =>
        {
            Destroy(gameObject);
            go.GetComponent<SZ_AnimPanel>().StartSkeleton(openName, closeName);
        }, 1, true);	
	}

    private void OnClickNext()
	{
		if (OnOperation != null)
		{
			OnOperation();
		}
        SoundManager.Instance.StopSceneSound();
        if (progress == SZ_Progress.ZI)
		{
			SZ_Util.SZZIChange = true;
			openName = "SZ_CI";
			closeName = "SZ_ZI";
            NativeManager.NativeStatisticFunc("bplay_skip1", null);
        }
		else if(progress == SZ_Progress.CI)
        {
            openName = "SZ_JU";
			closeName = "SZ_CI";
            NativeManager.NativeStatisticFunc("bplay_skip2", null);
        }
        else if (progress == SZ_Progress.JU)
        {
            // The practice panel name comes from the word's Mode column; for example, Mode "2"
            // opens SZ_Practice2.
            string mode = CSVManager.Instance.GetWordsInfo(SZ_Util.SelectWords, "Mode");
            openName = "SZ_Practice" + mode;
            closeName = "SZ_JU";
            NativeManager.NativeStatisticFunc("bplay_skip3", null);
        }
        PanelManager.Instance.OpenPanel("SZ_Anim", (go) =>
        {
            Destroy(gameObject);
            go.GetComponent<SZ_AnimPanel>().StartSkeleton(openName, closeName);
        }, 1, true);
	}

    private void ChangePanel(string openName, string closeName)
    {
        previousBtn.interactable = false;
        nextBtn.interactable = false;
    }

    private void OnDestroy()
	{
		// Unloads the word's bundle and the toolbar's own bundle, found by object name.
		ResourceManager.Instance.UnloadAssetBundle(SZ_Util.SelectWords.ToString(), false);
		ResourceManager.Instance.UnloadAssetBundle(gameObject.name, false);
        Util.ClearMemory();
	}
}
