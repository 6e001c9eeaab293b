/*
 * Works out which of four activity panels the current level gets, loads that prefab under panels,
 * and then asks RSXLManager to destroy the previous panel. wordType is public and set before the
 * panel is created.
 */
using UnityEngine;

public class Pinyin_TongManager : MonoBehaviour
{
    public Transform panels;
    public int wordType;

    void Start()
    {
        int listIndex = 0;
        // Counts all words in the sections before sec_id, then adds the 1-based position of the
        // current level in its own section. Example: sections of 5 and 3 words, level at index 2
        // of section 3, gives 5+3+2+1 = 11.
        for (int i = 0; i < AppConst.sec_id - 1; i++)
        {
            listIndex = listIndex + WordListInfo.GetWordList(i + 1).Count;
        }
        listIndex = listIndex + WordListInfo.GetWordList(AppConst.sec_id).IndexOf(Pinyin_Const.levelName) + 1;
        Debug.Log(listIndex);

        // Cycles 1 to 4; multiples of four map to 4 instead of 0. Example: 11 % 4 = 3, so
        // FishPanel is loaded.
        if (listIndex % 4 == 0)
        {
            wordType = 4;
        }
        else
        {
            wordType = listIndex % 4;
        }

        switch (wordType)
        {
            case 1:
                InitPanel("FrogPanel", CloseLastPanel);
                break;
            case 2:
                InitPanel("SpiderPanel", CloseLastPanel);
                break;
            case 3:
                InitPanel("FishPanel", CloseLastPanel);
                break;
            case 4:
                InitPanel("BirdPanel", CloseLastPanel);
                break;
            default:
                InitPanel("FrogPanel", CloseLastPanel);
                break;
        }
    }

    void InitPanel(string panelName, System.Action callback = null)
    {
        UnitySingleton<ResourceManager>.Instance.LoadPrefab(panelName, panelName, objs =>
        {
            if (objs.Length == 0)
            {
                return;
            }
            GameObject panel = objs[0] as GameObject;
            if (panel == null)
            {
                return;
            }
            // Unity's null check for this object; stops the callback if the manager was destroyed
            // before the prefab loaded.
            if (this == null)
            {
                return;
            }
            GameObject go = Instantiate(panel);
            go.transform.parent = panels;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.name = panelName;
            if (callback != null)
            {
                callback();
            }
        });
    }
    /// <summary>
    /// Passed as the callback, so the old panel is removed only after the new one is in place.
    /// </summary>
    void CloseLastPanel()
    {
        GameObject.Find("RSXLManager").GetComponent<RSXLManager>().DestroyPanel();
    }

    void Update()
    {

    }
}
