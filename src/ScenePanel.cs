/*
 * Runs the scene-selection panel, where each button opens one puzzle of the current scene. Start
 * wires the buttons and asks native code for the lock status of all items, and CallBackLock then
 * sets isBuy and the lock overlays. SetSceneId sets sceneId and the button images, and the puzzle
 * panel is initialised with that sceneId. Opening the puzzle or home panel destroys this panel.
 */
using System.Collections.Generic;
using LitJson;
using PT;
using UnityEngine;
using UnityEngine.UI;

public class ScenePanel : MonoBehaviour
{
    public List<Button> btnList;
    public List<GameObject> lockList;
    public GameObject puzzleImgObj;
    public GameObject gridObj;
    public Button homeBtn;
    List<PuzzleInfo> infoList = new List<PuzzleInfo>();
    Dictionary<int, Sprite> bgDic = new Dictionary<int, Sprite>();
    Dictionary<int, Dictionary<int, List<Sprite>>> spriteDic = new Dictionary<int, Dictionary<int, List<Sprite>>>();
    private int sceneId;
	bool isBuy = true;
	public CanvasGroup canvasGroup;

	List<Sprite> sceneSpr = new List<Sprite>();
	private int selectPuzzle = 0;
	private float progess;
	private GameObject puzzleObj;
    void Start()
    {
        for (int i = 0;i < btnList.Count;i ++)
        {
            // The loop variable is copied on each pass, because a lambda capturing i itself would
            // see its final value, btnList.Count. Button 0 therefore opens puzzle 1.
            int index = i + 1;
            btnList[i].onClick.AddListener(() =>
            {
                OnClickPuzzle(index);
            });
        }

        homeBtn.onClick.AddListener(OnClickHome);
        LockState();
    }
    private int sceneIndex = 0;

    void Update()
    {
    }

    void OnClickHome()
    {
        UnitySingleton<SoundManager>.Instance.PlaySound("PTSounds", new string[] { "btn" }, SoundType.Operate, false, null);
		UnitySingleton<PanelManager>.Instance.OpenPanel("Theme", (GameObject gameObject) =>
		{
		});
        Destroy(gameObject);
    }

	void SetLockState(bool result)
	{
		isBuy = result;
		for(int i = 0; i < lockList.Count;i ++)
        {
			lockList[i].SetActive(result == false);
        }
	}

	/// <summary>
	/// 场景状态 .......
	/// </summary>
	void LockState()
	{
		Dictionary<string, string> paraDic = new Dictionary<string, string>();
		paraDic.Add("cate_id", 10.ToString());
		// Names this object and the CallBackLock method as the target for the result.
		NativeManager.NativeFunc("get_all_lock_status", gameObject.name, "CallBackLock", paraDic);
	}

	public void CallBackLock(string content)
	{
		if(content == null)
		{
			return;
		}
		JsonData jsonData = JsonMapper.ToObject(content);
		if(jsonData != null)
		{
			// Every entry calls SetLockState, so the last entry decides the result. "success"
			// hides all lock overlays and sets isBuy; any other status shows them.
			for(int i = 0; i < jsonData["data"]["sec_list"].Count; i++)
			{
				if((string)jsonData["data"]["sec_list"][i]["status"] == "success")
				{
					SetLockState(true);
				}else{
                    SetLockState(false);
                }
			}
		}
	}

	void OnClickPuzzle(int index)
	{
        UnitySingleton<SoundManager>.Instance.PlaySound("PTSounds", new string[] { "select" }, SoundType.Operate, false, null);
		selectPuzzle = index;
		// Puzzles 1 and 2 open at once. Higher indexes stop the scene sound and wait for
		// CallbackLock, which opens the puzzle only on "success" or "trial".
		if(index > 2)
		{
            UnitySingleton<SoundManager>.Instance.StopSceneSound();

			Dictionary<string, string> dic = new Dictionary<string, string>();
			dic.Add("cate_id", 10.ToString());
			dic.Add("sec_id", PT_Util.sceneId.ToString());
			dic.Add("item_id", selectPuzzle.ToString());
			NativeManager.NativeFunc("get_one_lock_status", gameObject.name, "CallbackLock", dic);
			return;
		}

		UnitySingleton<PanelManager>.Instance.OpenPanel("Puzzle", (GameObject puzzleObj) =>
		{
			// Init receives this panel's sceneId, the 1-based puzzle index, a fixed 4 and the last
			// lock result.
			puzzleObj.GetComponent<PuzzlePanel>().Init(sceneId, index, 4, isBuy);
			Object.Destroy(gameObject);
		});
	}

    public void CallbackLock(string content)
    {
        Debug.Log("get_one_lock_status------------------------:" + content);
        // A null or empty reply, or any other status, leaves this panel open.
        if (!string.IsNullOrEmpty(content))
        {
            string status = (string)JsonMapper.ToObject(content)["data"]["status"];
            if (status.Equals("success") || status.Equals("trial"))
            {
                UnitySingleton<PanelManager>.Instance.OpenPanel("Puzzle", (GameObject puzzleObj) =>
                {
                    puzzleObj.GetComponent<PuzzlePanel>().Init(sceneId, selectPuzzle, 4, isBuy);
                    Object.Destroy(gameObject);

                });
            }
        }
    }


    void OpenPuzzle()
    {
        UnitySingleton<PanelManager>.Instance.OpenPanel("Puzzle", (GameObject puzzleObj) =>
        {
            puzzleObj.SetActive(true);
            PuzzlePanel puzzlePanel = puzzleObj.GetComponent<PuzzlePanel>();
        });
    }

    public void SetSceneId(int id)
    {
		int totalNum = PT_Util.GetSceneImgNum(id);

        // A count of 10 (scenes 2 and 3) sets the grid height to 875. Any other count, including
        // 12 and the 0 of an unknown id, sets the right offset instead.
        if (totalNum == 10)
        {
            gridObj.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 875f);
        }
        else
        {
			gridObj.GetComponent<RectTransform>().offsetMax = new Vector2(437f, 0f);
        }

        sceneIndex = 0;
        sceneId = id;

        List<Sprite> list = PT_Util.GetSceneImgList(sceneId);
        if(list != null)
        {
            // Uses the sprites cached in PT_Util for this scene, one per button, so btnList needs
            // at least as many buttons as the list has sprites.
            for(int i = 0;i < list.Count;i ++)
            {
                btnList[i].gameObject.GetComponent<Image>().sprite = list[i];
            }
        }else{
            sceneSpr.Clear();

			// Sprites named 1 to totalNum are loaded from theme{sceneId}, and each callback sets
			// the image of button index - 1.
			for(int i = 1; i <= totalNum; i++)
            {
                int index = i;
                UnitySingleton<ResourceManager>.Instance.LoadSprite($"theme{sceneId}", new string[] {i.ToString()}, (Object[] objs) =>
                {
                    btnList[index - 1].gameObject.GetComponent<Image>().sprite = objs[0] as Sprite;
                });
            }
        }
    }
}
