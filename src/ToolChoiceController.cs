/*
 * Picks four required tools at random from ten and shows them in listImg. It then shuffles all ten
 * tools into boxGO's slots and marks the required ones. A required tool and its list entry share a
 * name, TrueGO1 to TrueGO4, which is how a bagged tool finds its list entry. Once four tools are
 * bagged, Update sends statistics, resets the count and plays a sound. After one second it hands
 * control back to WorkRoomController and destroys ToolCanvas.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityEngine.UI;

public class ToolChoiceController : MonoBehaviour
{
    public int toolCount;
    public GameObject bgImg;
    public GameObject listImg;
    public GameObject boxGO;
    private List<int> needList = new List<int>();
    private List<int> trueList = new List<int>();
    private List<int> allList = new List<int>();
    private string PathURL = "";
    private string sourcePath = "kaoguscene/kaogusource";

    private void Start()
    {
        // Puts IDs 1 to 10 in both lists. Each list is drawn from without replacement.
        for (int i = 0; i < 10; i++)
        {
            needList.Add(i + 1);
            allList.Add(i + 1);
        }
        showNeedList();
        showAllList();
    }

    private void Update()
    {
        if (toolCount == 4)
        {
            Debug.Log("回到博士界面");
            NativeManager.StatisticFunc("SceneStep3", "KaoguScene");
            JsonData json = new JsonData();
            json["sec_id"] = AppConst.sec_id.ToString();
            json["item_id"] = AppConst.item_id.ToString();
            json["trial"] = AppConst.trial;
            NativeManager.TAStatisticFunc("bplay_item_s2", json);
            // Resetting toolCount to 0 keeps this branch from running again on the next frame.
            toolCount = 0;
            transform.GetComponent<AudioSource>().Play();
            Invoke("destroySelf", 1f);
        }
    }

    public void showNeedList()
    {
        for (int i = 0; i < 4; i++)
        {
            // The integer Random.Range excludes its maximum, so index is always a valid position.
            // Removing the drawn value prevents duplicates.
            int index = Random.Range(0, needList.Count);
            int sort = needList[index];
            needList.Remove(sort);
            trueList.Add(sort);

            // Example: if ID 7 is drawn on the third pass, ListGO3 becomes TrueGO3 and shows
            // sprite 02sucai_7.
            Transform t = listImg.transform.Find("ListGO" + (i + 1));
            t.name = "TrueGO" + (i + 1);
            InitSprite(TownSceneNameManager.GetBundleName(), "02sucai_" + sort, t.gameObject);
        }
    }

    public void showAllList()
    {
        for (int i = 0; i < 10; i++)
        {
            int index = Random.Range(0, allList.Count);
            int sort = allList[index];
            allList.Remove(sort);
            Transform t = boxGO.transform.Find("ToolGO" + (i + 1));

            // If the drawn ID is the j-th required one, the tool is renamed TrueGO(j+1) to match
            // that list entry; other tools keep their ToolGO name.
            for (int j = 0; j < 4; j++)
            {
                if (trueList[j] == sort)
                {
                    t.GetComponent<ToolMoveController>().isTrueTool = true;
                    t.name = "TrueGO" + (j + 1);
                    break;
                }
            }

            InitSprite(TownSceneNameManager.GetBundleName(), "02sucai_" + sort, t.gameObject);
        }
    }

    void InitSprite(string abName, string assetName, GameObject go)
    {
        UnitySingleton<ResourceManager>.Instance.LoadSprite(abName, new[] { assetName }, (objs) =>
        {
            if (objs.Length == 0)
            {
                return;
            }
            Sprite sp = objs[0] as Sprite;
            if (sp == null)
            {
                return;
            }
            // The sprite arrives in a callback, so it is not applied if this component has been
            // destroyed by then.
            if (this == null)
            {
                return;
            }
            go.GetComponent<Image>().sprite = sp;
            go.GetComponent<Image>().SetNativeSize();
        });
    }

    public void destroySelf()
    {
        bgImg.GetComponent<WorkRoomController>().waitFunc();
        Destroy(GameObject.Find("ToolCanvas"));
    }
}
