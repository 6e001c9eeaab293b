/*
 * Runs letter-tracing practice. It picks a letter from the scene and the egg or section state,
 * then loads that letter's prefab asynchronously. From the prefab it gathers, per letter, the
 * dashed lines, the trace objects and the path points, and shows one stroke at a time. Each
 * nextLine call moves the 1-based stroke counter and then the letter counter. When every letter is
 * done it either opens the practice panel or destroys the prefab and asks the egg manager for a
 * new egg, sending analytics events along the way.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using LitJson;

public class LetterWriteManager : MonoBehaviour
{
    private List<Transform> letterList = new List<Transform>(); //读取到的字母列表
    private List<Transform> lineList = new List<Transform>(); //字母里面的线的列表
    private List<Transform> writeList = new List<Transform>();//字母里面的write的列表
    private List<Transform> goList = new List<Transform>();//字母里面的 goodpath列表
    public List<Transform> goChildList = new List<Transform>();//字母里面的 goodpath的子节点列表

    /// <summary>
    /// 1-based index into letterList; once it exceeds letterList.Count, every letter is finished.
    /// </summary>
    private int letterCount;
    /// <summary>
    /// 1-based stroke index shared by lineList, writeList and goList, so all three must list
    /// strokes in the same order.
    /// </summary>
    private int writeCount;

    public string theLetter = "";

    private string sourcePath = "";

    public bool startWrite;

    private AudioSource _audio;

    /// <summary>
    /// Suffix choosing which LetterGO path variant is activated in YYWriteScene.
    /// </summary>
    private int gosType = 1;

    private void Awake()
    {
        _audio = GetComponent<AudioSource>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Only YYWriteScene starts on its own; in other scenes nothing is built until addLetter is
        // called.
        if (SceneManager.GetActiveScene().name.Equals("YYWriteScene"))
		{
            TAStatistic(1);
            // Integer Random.Range excludes the upper bound, so this yields 1 or 2.
            gosType = UnityEngine.Random.Range(1, 3);
            addLetter();
        }
    }

    /// <summary>
    /// 蛋出现之后 再显示蛋里面的字母
    /// </summary>
    public void addLetter()
    {
        // Resetting both counters to 1 makes the first shown stroke the first stroke of the first
        // letter.
        startWrite = true;
        letterCount = 1;
        writeCount = 1;
        if (SceneManager.GetActiveScene().name.Equals("YYWriteScene"))
        {            
            theLetter = LetterType.getLetter(WriteMenuManager.letterIndex);
        }
        else
        {
            GameObject.Find("RockerBefore").GetComponent<LittleEnglishFindLetterManager>().FindEgg(null, 17);


            if (Util.CurSelectType == "YY2")
            {
                theLetter = LetterType.getLetter(AppConst.sec_id);
                if(GameObject.Find("RockerBefore").GetComponent<LittleEnglishFindLetterManager>().sceneCount > 5)
                {
                    theLetter = LetterType.getLetter(AppConst.sec_id);
                }
            }
            else
            { 
            // Letter index is eggCount plus four per earlier scene, e.g. eggCount 2 in sceneCount
            // 3 gives 2 + 2*4 = 10.
            theLetter = LetterType.getLetter((LittleEnglishFindLetterManager.eggCount) + ((GameObject.Find("RockerBefore").GetComponent<LittleEnglishFindLetterManager>().sceneCount - 1) * 4));
            if (GameObject.Find("RockerBefore").GetComponent<LittleEnglishFindLetterManager>().sceneCount > 5)
            {
                // From scene 6 on the index shifts by one more, e.g. eggCount 2 in sceneCount 6
                // gives 2 + 20 + 1 = 23.
                theLetter = LetterType.getLetter((LittleEnglishFindLetterManager.eggCount) + ((GameObject.Find("RockerBefore").GetComponent<LittleEnglishFindLetterManager>().sceneCount - 1) * 4)+1);

            }
        }
    }

	UnitySingleton<ResourceManager>.Instance.LoadPrefab(theLetter, "WriteLetter" + theLetter,
        (objs) =>
        {
            // The callback builds nothing when the load returned no objects or the first one is
            // not a GameObject.
            if (objs.Length == 0)
            {
                return;
            }
            if (objs[0] as GameObject == null)
            {
                return;
            }
            // Unity's overloaded == reports a destroyed component as null, so a manager destroyed
            // before the load finished stops here.
            if (this == null)
            {
                return;
            }
            GameObject writeLetter = Instantiate(objs[0] as GameObject);
            // findEgg later finds the instance by this exact name to destroy it.
            writeLetter.name = "WriteLetter";
            // Parented under this manager with position and scale reset, so the prefab sits at the
            // manager's origin.
            writeLetter.transform.parent = transform;
            writeLetter.transform.localPosition = Vector3.zero;
            writeLetter.transform.localScale = Vector3.one;
            letterList.Clear();
            // Each direct child of the prefab is one letter; its LetterGO node for the chosen path
            // type is switched on before it is added.
            foreach (Transform t in writeLetter.transform)
			{
                if (SceneManager.GetActiveScene().name.Equals("YYWriteScene"))
                {                    
                    t.Find("LetterGO" + gosType).gameObject.SetActive(true);
                }
                else
                {
                    t.Find("LetterGO"+ LittleEnglishFindLetterManager.goType).gameObject.SetActive(true);
                }
                letterList.Add(t);
            }   
            Debug.Log(letterList.Count);
            // Order matters: getLetterGOChild indexes goList, so getLetterGO must run first, and
            // showLine needs all four lists filled.
            getLine();
            getWrite();
            getLetterGO();
            getLetterGOChild();
            showLine();
        });
    }

    /// <summary>
    /// 获取虚线列表
    /// </summary>
    private void getLine()
    {
        lineList.Clear();
        // letterCount - 1 turns the 1-based counter into a list index.
        foreach (Transform t in letterList[letterCount - 1].Find("Shadow"))
        {
            lineList.Add(t);
        }
        Debug.Log(lineList.Count);
    }

    /// <summary>
    /// 获取描红列表
    /// </summary>
    private void getWrite()
    {
        writeList.Clear();
        foreach (Transform t in letterList[letterCount - 1].Find("Write"))
        {
            writeList.Add(t);
        }
        Debug.Log(writeList.Count);
    }
    /// <summary>
    /// 获取轨迹列表
    /// </summary>
    private void getLetterGO()
    {
        goList.Clear();
        Scene scene = SceneManager.GetActiveScene();
        if (scene.name.Equals("YYWriteScene"))
        {           
            // Same suffix as the node activated at load time, so the collected paths are the
            // visible ones.
            foreach (Transform t in letterList[letterCount - 1].Find("LetterGO"+gosType))
            {
                goList.Add(t);
            }
        }
        else
        {          
            foreach (Transform t in letterList[letterCount - 1].Find("LetterGO" + LittleEnglishFindLetterManager.goType))
            {
                goList.Add(t);
            }
        }      
        Debug.Log(goList.Count);
    }
    /// <summary>
    /// 获取白色路径子节点列表
    /// </summary>
    private void getLetterGOChild()
    {
        goChildList.Clear();
        // Children of the current stroke's path; the list is public and is rebuilt on every stroke
        // change.
        foreach (Transform t in goList[writeCount - 1])
        {
            goChildList.Add(t);
        }
        Debug.Log(goChildList.Count);
    }

    /// <summary>
    /// 显示虚线
    /// </summary>
    private void showLine()
    {
        Debug.Log("下一笔");
        // Reveals the current stroke's dashed line, trace and path together.
        lineList[writeCount - 1].gameObject.SetActive(true);
        writeList[writeCount - 1].gameObject.SetActive(true);
        if (theLetter.Equals("S"))
        {
            // For "S" the second trace is shown alongside the first, and nextLine then treats the
            // letter as finished after one call.
            writeList[1].gameObject.SetActive(true);
        }
        goList[writeCount - 1].gameObject.SetActive(true);
        // Puts an SW_UIDepth with order 1 on the current trace's Finger child.
        writeList[writeCount - 1].Find("Finger").gameObject.AddComponent<SW_UIDepth>();
        writeList[writeCount - 1].Find("Finger").gameObject.GetComponent<SW_UIDepth>().order = 1;
    }

    /// <summary>
    /// 执行下一笔
    /// </summary>
    public void nextLine()
    {
        // Example with three strokes: writeCount goes 1, 2, 3, and the call made at 3 moves on to
        // the next letter.
        if (writeCount >= writeList.Count || theLetter.Equals("S"))
        {
            writeCount = 1;
            letterCount++;
            // After the last letter, letterCount is Count + 1, and the check below then skips
            // showLine.
            if (letterCount > letterList.Count)
            {
                Debug.Log("全都写完了");
                if (SceneManager.GetActiveScene().name.Equals("YYWriteScene"))
                {
                    Debug.Log("--------------------书写场景");
                    // Invoke looks the method up by its name string, so renaming pricticeSceneFunc
                    // stops this call without any compile error.
                    Invoke("pricticeSceneFunc", 0.5f);
                }
                else
                {
                    Invoke("findEgg", 1f);
                }
            }
            else
            {
                // The next letter's lists are rebuilt in the same order used after loading.
                getLine();
                getWrite();
                getLetterGO();
                getLetterGOChild();
            }
        }
        else
        {
            writeCount++;
            Debug.Log(writeCount);
            getLetterGOChild();
        }

        if (letterCount > letterList.Count)
        {
            Debug.Log("寻找下一个字母蛋");
        }
        else
        {
            showLine();
        }
        Debug.Log(writeCount + "," + letterCount);
    }


    /// <summary>
    /// 练习场景共用的方法
    /// </summary>
    private void pricticeSceneFunc()
    {
        // Step 5 marks practice completion, followed by a bplay_write event carrying the practice
        // item id.
        TAStatistic(5);
        JsonData content = new JsonData();
        content["sec_id"] = AppConst.sec_id.ToString();
        content["item_id"] = PricticeMenuManager.pra_item_id.ToString();
        NativeManager.TAStatisticFunc("bplay_write", content);
        UnitySingleton<PanelManager>.Instance.OpenPanel("commonpanel", "PricticePanel");
    }

    private void findEgg()
    {
        Debug.Log("删除面板字母");
        JsonData content = new JsonData();
        content["sec_id"] = AppConst.sec_id.ToString();
        // Unlike the practice path, this event reports AppConst.item_id.
        content["item_id"] = AppConst.item_id.ToString();
        NativeManager.TAStatisticFunc("bplay_write", content);
        // Removes the letter instance so the next addLetter starts from an empty parent.
        Destroy(transform.Find("WriteLetter").gameObject);
        // Unloads assets left unused by the destroyed prefab, then forces a GC pass before the
        // next egg is spawned.
        Resources.UnloadUnusedAssets();
        GC.Collect();
        Debug.Log("刷新蛋");
        GameObject.Find("RockerBefore").GetComponent<LittleEnglishFindLetterManager>().addEgg();
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    public void PlayAudio(string abName ,string audioName)
    {        
        // Keeps only the text after the last slash, e.g. "sfx/tap" becomes "tap"; with no slash
        // LastIndexOf gives -1, so the whole name is kept.
        audioName = audioName.Substring(audioName.LastIndexOf("/")+1);              
        UnitySingleton<SoundManager>.Instance.PlaySound(abName,audioName, _audio);
    }

    /// <summary>
    /// 返回上一级
    /// </summary>
    public void BackFunc()
    {
        // Returns to the write menu scene; the callback shows the loading image.
        UnitySingleton<LoadSceneManager>.Instance.OpenScene("YYWriteMenuScene",
                () => {
                    UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);                   
                });

    }

    private void TAStatistic(int step)
    {
        JsonData content = new JsonData();
        content["sec_id"] = AppConst.sec_id.ToString();
        content["item_id"] = PricticeMenuManager.pra_item_id.ToString();
        content["trial"] = AppConst.trial;
        // The event name includes the step, e.g. step 1 sends "bplay_item_s1" when YYWriteScene
        // starts.
        NativeManager.TAStatisticFunc("bplay_item_s" + step, content);
    }

}
