/*
 * Routes the app into one of several subject modules for a native host. Start registers this
 * object as GameManager's return handler and asks the host, through NativeManager, for init and
 * entry data. The host answers through the CallBack methods with JSON carrying a category id.
 * CallBackEnter maps that id to an Enter_ method, and on iPhone first checks that every file in
 * the subject's manifest exists. CallBackRouteEnter jumps straight to an item through
 * Enter_External. Each Enter_ method opens the project through GameManager and then a panel or
 * scene in its callback, while the Return methods stop sound, close panels or reload MainScene,
 * and ask the host to quit with get_unity_quit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Singleton that both starts subjects and handles coming back from them; the route taken is kept
/// in statics such as Util.CurSelectPName, which Enter_External compares against to tell whether a
/// subject's project is already open.
/// </summary>
public class Launch : UnitySingleton<Launch>, IReturnInterface
{
    /// <summary>
    /// CSV data passed to CSVManager.LoadCSV, only when Enter_External opens the SZ project fresh.
    /// </summary>
    public TextAsset textAsset = null;
    public List<Button> btnList = new List<Button>();
    public List<InputField> inputList = new List<InputField>();
    /// <summary>
    /// Hidden when Enter_External starts and shown again by both Return paths; SetActive is called
    /// on it directly, so it has to be assigned in the Inspector.
    /// </summary>
    public GameObject Panel = null;
    /// <summary>
    /// Lines of the manifest last read by GetFilesInfo; it is null until that coroutine has run,
    /// which is why VerificationFile reads it only inside the coroutine's callback.
    /// </summary>
    private string[] localFiles;
    /// <summary>
    /// One-argument back handler. On Android it stops background and all sounds, then per category
    /// either reloads MainScene, which sends the quit request once loading completes, or closes
    /// that subject's list panel and sends the quit request at once. cate_bbty and cate_klg stop
    /// sound and do nothing more. On other platforms it only sends the quit request, leaving sound
    /// and panels untouched.
    /// </summary>
    void IReturnInterface.Return(int cate)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            UnitySingleton<SoundManager>.Instance.StopBackSound();
            UnitySingleton<SoundManager>.Instance.StopAllSound();
            switch (cate)
            {
                case AppConst.cate_yy:
                    ReturnMainLevel();
                    break;
                case AppConst.cate_sz:
                    // List-based subjects stay in the current scene, so only their list panel is
                    // closed before quitting.
                    UnitySingleton<PanelManager>.Instance.ClosePanel("SZ_ListPanel");
                    NativeManager.NativeFunc("get_unity_quit", gameObject.name, "CallBackUnityQuit");
                    break;
                case AppConst.cate_sx:
                    UnitySingleton<PanelManager>.Instance.ClosePanel("SmallListPanel");
                    NativeManager.NativeFunc("get_unity_quit", gameObject.name, "CallBackUnityQuit");
                    break;
                case AppConst.cate_py:
                    ReturnMainLevel();
                    break;
                case AppConst.cate_xzyys:
                    UnitySingleton<PanelManager>.Instance.ClosePanel("ShapeListPanel");
                    NativeManager.NativeFunc("get_unity_quit", gameObject.name, "CallBackUnityQuit");
                    break;
                // No panel is closed and no quit request is sent here, so control stays in Unity.
                case AppConst.cate_bbty:
                    break;
                case AppConst.cate_blhxz:
                    ReturnMainLevel();
                    break;
                case AppConst.cate_klg:
                    break;
                case AppConst.cate_pt:
                    UnitySingleton<PanelManager>.Instance.ClosePanel("ThemePanel");
                    NativeManager.NativeFunc("get_unity_quit", gameObject.name, "CallBackUnityQuit");
                    break;
                case AppConst.cate_rzk:
                    ReturnMainLevel();
                    break;
            }
        }
        else
        {
            NativeManager.NativeFunc("get_unity_quit", gameObject.name, "CallBackUnityQuit");
        }
    }

    /// <summary>
    /// The quit request is sent from the completed event, so the host is asked to leave Unity only
    /// after MainScene has replaced the subject scene; the LR image is hidden at the same point.
    /// </summary>
    private void ReturnMainLevel()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync("MainScene");
        async.completed += asyncOperation =>
        {
            NativeManager.NativeFunc("get_unity_quit", gameObject.name, "CallBackUnityQuit");
            UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
        };
    }

    /// <summary>
    /// Registering with GameManager first lets back presses reach the Return methods. The host
    /// replies by calling CallBackInit and CallBackEnter on the GameObject named here; name and
    /// gameObject.name give the same string for a component.
    /// </summary>
    void Start()
    {
        UnitySingleton<GameManager>.Instance.returnInterface = this;
        NativeManager.NativeFunc("start_init",gameObject.name, "CallBackInit");
        NativeManager.NativeFunc("get_app_enter_type",name, "CallBackEnter");
    }

    /// <summary>
    /// Button entry points: each pairs an Enter_ call with the same SceneChange flag and
    /// CurSelectPName that EnterSubject sets for that subject, false for SZ and SX and true for PY
    /// and YY.
    /// </summary>
    public void SZ()
    {
        Enter_SZ("SZ");
        SX_Util.SceneChange = false;
        Util.CurSelectPName = "SZ";
    }
    public void SX()
    {
        Enter_SX("SX");
        SX_Util.SceneChange = false;
        Util.CurSelectPName = "SX";
    }
    public void PY()
    {
        Enter_PY("PY");
        SX_Util.SceneChange = true;
        Util.CurSelectPName = "PY";
    }
    public void YY()
    {
        Enter_YY("YY");
        SX_Util.SceneChange = true;
        Util.CurSelectPName = "YY";
    }
    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 路由模式
    /// </summary>
    /// <param name="content"></param>
    public void CallBackRouteEnter(string content)
    {
        // Expects JSON such as {"data":{"cate_id":"4","item_id":"9",...}} with ids stored as
        // strings; the string casts and int.Parse throw if a field is absent, not a string or not
        // numeric. That example calls Enter_External(4, 9), which opens middlelevel2.
        if (content != null)
        {
            JsonData jsonData = JsonMapper.ToObject(content);
            if (jsonData != null)
            {
                string cateId = (string) jsonData["data"]["cate_id"];
                string sceId = (string) jsonData["data"]["sce_id"];
                string unitId = (string) jsonData["data"]["unit_id"];
                string itemId = (string) jsonData["data"]["item_id"];
                Enter_External(int.Parse(cateId),int.Parse(itemId));
            }
        }
    }

    /// <summary>
    /// 原来模式
    /// </summary>
    /// <param name="content"></param>
    public void CallBackEnter(string content)
    {
        // Reads data.cate_id as a string; on iPhone the subject's files are verified on disk
        // before entering, elsewhere EnterSubject runs at once.
        if (content != null)
        {
            JsonData jsonData = JsonMapper.ToObject(content);
            if (jsonData != null)
            {
                string cateId = (string)jsonData["data"]["cate_id"];
                Debug.LogError("CatedId:"+cateId);
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    VerificationFile(cateId);
                }
                else
                {
                    EnterSubject(cateId);
                }
            }
        }
    }

    /// <summary>
    /// Maps a cate_id string to an Enter_ method, the SceneChange flag and CurSelectPName; ids "1"
    /// and "2" both enter YY. BLHXZ and RZK leave SX_Util.SceneChange as it was. An id not listed
    /// enters nothing, but ResType and ResourceManager.Init after the switch still run.
    /// </summary>
    private void EnterSubject(string cateId)
    {
        switch (cateId)
        {
            case "1":
                Enter_YY("YY");
                SX_Util.SceneChange = true;
                Util.CurSelectPName = "YY";
                break;
            case "2":
                Enter_YY("YY");
                SX_Util.SceneChange = true;
                Util.CurSelectPName = "YY";
                break;
            case "3":
                Enter_SZ("SZ");
                SX_Util.SceneChange = false;
                Util.CurSelectPName = "SZ";
                break;
            case "4":
                Enter_SX("SX");
                SX_Util.SceneChange = false;
                Util.CurSelectPName = "SX";
                break;
            case "5":
                Enter_PY("PY");
                SX_Util.SceneChange = true;
                Util.CurSelectPName = "PY";
                break;
            case "6":
                Enter_XZYYS("XZYYS");
                SX_Util.SceneChange = true;
                Util.CurSelectPName = "XZYYS";
                break;
            case "8":
                Enter_BLHXZ("BLHXZ");
                Util.CurSelectPName = "BLHXZ";
                break;
            case "10":
                Enter_PT("PT");
                SX_Util.SceneChange = true;
                Util.CurSelectPName = "PT";
                break;
            case "11":
                Enter_RZK("RZK");
                Util.CurSelectPName = "RZK";
                break;
        }
        Util.ResType = Util.GetSubjectResName();
        UnitySingleton<ResourceManager>.Instance.Init();
    }

    /// <summary>
    /// Loads the subject's manifest, then checks that the first '|' field of each non-empty line
    /// names a file under Util.DataPath plus the subject folder. At the first absent file it shows
    /// the loading image, reports file_missing to the host with an empty callback name and stops,
    /// so EnterSubject runs only when every file exists. Example: index "4" gives SX and reads
    /// SX_Files.txt, and a line "x.ab|rest" is checked as DataPath + "SX/x.ab".
    /// </summary>
    private void VerificationFile(string index)
    {
        string fileName = GetSubjectNameByIndex(index);

        StartCoroutine(GetFilesInfo(Util.AppContentPath(),fileName,()=>
        {
            // Empty entries, such as the one a trailing newline leaves after Split, are skipped.
            for (int i = 0; i < localFiles.Length; i++)
            {
                if (!string.IsNullOrEmpty(localFiles[i]))
                {
                    string[] temp = localFiles[i].Split('|');
                    string filePath = Util.DataPath + fileName + "/" + temp[0];
                    
                    if (!File.Exists(filePath))
                    {
                        Debug.LogError(filePath);
                        UnitySingleton<ResLoadingManager>.Instance.ShowLoadingImg();
                        NativeManager.NativeFunc("file_missing", gameObject.name, "");
                        return;
                    }
                }
            }
            EnterSubject(index);
        }));
    }
    
    /// <summary>
    /// Fetches path + pName + "_Files.txt" with WWW, splits the text on '\n' into localFiles and
    /// then invokes the callback. An index unknown to GetSubjectNameByIndex gives an empty pName,
    /// so the file requested is "_Files.txt".
    /// </summary>
    private IEnumerator GetFilesInfo(string path,string pName,Action action)
    {
        WWW www = new WWW(path + pName + "_Files.txt");
        yield return www;
        if (www.isDone)
        {
            string text = www.text;
            localFiles = text.Split('\n');
            if (action != null)
            {
                action();
            }
        }
    }

    /// <summary>
    /// Same id-to-name table as EnterSubject; an id outside it returns an empty string.
    /// </summary>
    private string GetSubjectNameByIndex(string index)
    {
        string pName = string.Empty;
        switch (index)
        {
            case "1":
                pName = "YY";
                break;
            case "2":
                pName = "YY";
                break;
            case "3":
                pName = "SZ";
                break;
            case "4":
                pName = "SX";
                break;
            case "5":
                pName = "PY";
                break;
            case "6":
                pName = "XZYYS";
                break;
            case "8":
                pName = "BLHXZ";
                break;
            case "10":
                pName = "PT";
                break;
            case "11":
                pName = "RZK";
                break;
        }

        return pName;
    }

    /// <summary>
    /// Each Enter_ method asks GameManager to open the project and does its follow-up only inside
    /// the callback GameManager invokes; SZ and SX open their list panels there.
    /// </summary>
    private void Enter_SZ(string pName)
    {
        UnitySingleton<GameManager>.Instance.OpenProject(pName, () =>
        {
            UnitySingleton<PanelManager>.Instance.OpenPanel("SZ_List", (go) =>
            {
            },0,false);
        });
    }

    private void Enter_SX(string pName)
    {
        UnitySingleton<GameManager>.Instance.OpenProject(pName, () =>
        {
            UnitySingleton<PanelManager>.Instance.OpenPanel("SmallList", (go) =>
            {
            },0,false);
        });
    }

    /// <summary>
    /// Opens the PT project, then the Theme panel, hiding the loading image once the panel has
    /// opened.
    /// </summary>
    private void Enter_PT(string pName)
    {
        UnitySingleton<GameManager>.Instance.OpenProject("PT", () =>
        {
            UnitySingleton<PanelManager>.Instance.OpenPanel("Theme",(gameObject =>
            {
                UnitySingleton<ResLoadingManager>.Instance.HideLoadingImg();
            }));
        });
    }

    /// <summary>
    /// Hides the loading image once ShapeList opens, as Enter_PT does for Theme.
    /// </summary>
    private void Enter_XZYYS(string pName)
    {
        UnitySingleton<GameManager>.Instance.OpenProject("XZYYS", () =>
        {
            UnitySingleton<PanelManager>.Instance.OpenPanel("ShapeList", (go) =>
            {
                UnitySingleton<ResLoadingManager>.Instance.HideLoadingImg();
            },0,true);
        });
    }

    /// <summary>
    /// AppConst.cate_id is set to the PY category inside the callback, once the project is open,
    /// before the PYMenu scene loads.
    /// </summary>
    private void Enter_PY(string pName)
    {
        UnitySingleton<GameManager>.Instance.OpenProject(pName, () =>
        {
            AppConst.cate_id = AppConst.cate_py;
            UnitySingleton<LoadSceneManager>.Instance.OpenScene("PYMenu", () =>
            {

            });
        });
    }

    /// <summary>
    /// Sets letterClassCount to 7 and CurSelectType to YY for the menu route; Enter_External sets
    /// 27 and YY2 instead, so whichever route ran last decides those statics.
    /// </summary>
    private void Enter_YY(string pName)
    {
        UnitySingleton<GameManager>.Instance.OpenProject(pName, () =>
        {
            AppConst.cate_id = 1;
            YY_Util.letterClassCount = 7;
            Util.CurSelectType = "YY";
            UnitySingleton<LoadSceneManager>.Instance.OpenScene("YYGroupMenuScene", () =>
            {

            });
        });
    }

    /// <summary>
    /// Starts the looping scene music before TownMenu loads, and hides the loading and LR images
    /// only after the scene is open.
    /// </summary>
    private void Enter_BLHXZ(string pName)
    {
        UnitySingleton<GameManager>.Instance.OpenProject("BLHXZ", () =>
        {
            UnitySingleton<SoundManager>.Instance.PlaySceneSound("restownaudio", "i_homme_bkg", 1.0f,true);
            UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownMenu", () =>
            {
                UnitySingleton<ResLoadingManager>.Instance.HideLoadingImg();
                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false,false);
            });
        });
    }

    /// <summary>
    /// Plays the btn effect from RZKSounds, then loads CardCongMenu and hides the LR image once it
    /// is open.
    /// </summary>
    private void Enter_RZK(string pName)
    {
        UnitySingleton<GameManager>.Instance.OpenProject("RZK",()=>
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("RZKSounds", new string[] { "btn" }, SoundType.Effect, false, null);
            UnitySingleton<LoadSceneManager>.Instance.OpenScene("CardCongMenu", () =>
            {
                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
            });
        });
    }

    /// <summary>
    /// Deep-link entry. It hides Panel, then for each category sets the subject statics. If
    /// Util.CurSelectPName already names that subject, it downloads the needed bundles straight
    /// away. Otherwise it first records the subject, sets ResVersion and opens the project, then
    /// downloads. In both branches the step that opens the item is stored in
    /// ResLoadingManager.complete from within the progress callback. Categories other than 1 to 5
    /// only hide Panel.
    /// </summary>
    public void Enter_External(int cate_id,int item_id)
    {
        Panel.SetActive(false);
        switch (cate_id)
        {
            case 1:
                Util.SubjectType = Util.Subject.YY;
                AppConst.sec_id = item_id;
                AppConst.cate_id = 1;
                YY_Util.letterClassCount = 27;
                Util.CurSelectType = "YY2";
                // The project is already open on this branch, so only the YY bundles are
                // downloaded.
                if (Util.CurSelectPName == "YY")
                {
                    UnitySingleton<DownloadManager>.Instance.Download("YY", GetYYDownloadBundleList.GetBundleList1(), (cur, total) =>
                    {
                        Debug.Log("Enter_External_YY2");
                        UnitySingleton<ResLoadingManager>.Instance.ShowProgress(cur, total, ResLoadingManager.ProgressType.Download);
                        // complete is reassigned on every progress report with the same closure,
                        // so what it does does not depend on how many reports arrive.
                        UnitySingleton<ResLoadingManager>.Instance.complete = () =>
                        {
                            // item_id picks the scene: below 27, e.g. 5, opens scene 1; 27 or
                            // more, e.g. 30, opens scene 2.
                            if (item_id < 27)
                            {
                                UnitySingleton<YY_Util>.Instance.OpenScene(1);
                            }
                            else
                            {
                                UnitySingleton<YY_Util>.Instance.OpenScene(2);
                            }
                        };
                    });
                }
                else
                {
                    // Recorded before OpenProject, so a later deep link into YY takes the
                    // download-only branch.
                    Util.CurSelectPName = "YY";
                    Util.ResVersion = "3_2";
                    UnitySingleton<GameManager>.Instance.OpenProject("YY", () =>
                    {
                        UnitySingleton<DownloadManager>.Instance.Download("YY", GetYYDownloadBundleList.GetBundleList1(), (cur, total) =>
                        {
                            Debug.Log("Enter_External_YY2");
                            UnitySingleton<ResLoadingManager>.Instance.ShowProgress(cur, total, ResLoadingManager.ProgressType.Download);
                            UnitySingleton<ResLoadingManager>.Instance.complete = () =>
                            {
                                if (item_id < 27)
                                {
                                    UnitySingleton<YY_Util>.Instance.OpenScene(1);
                                }
                                else
                                {
                                    UnitySingleton<YY_Util>.Instance.OpenScene(2);
                                }
                            };
                        });
                    });
                }
                break;
            case 2:
                // CurSelectType is written as YY and then as YY2 below, so case 2 ends in the same
                // state as case 1.
                Util.CurSelectType = "YY";
                Util.SubjectType = Util.Subject.YY;
                AppConst.sec_id = item_id;
                AppConst.cate_id = 1;
                YY_Util.letterClassCount = 27;
                Util.CurSelectType = "YY2";
                if (Util.CurSelectPName == "YY")
                {
                    UnitySingleton<DownloadManager>.Instance.Download("YY", GetYYDownloadBundleList.GetBundleList1(), (cur, total) =>
                    {
                        Debug.Log("Enter_External_YY2");
                        UnitySingleton<ResLoadingManager>.Instance.ShowProgress(cur, total, ResLoadingManager.ProgressType.Download);
                        UnitySingleton<ResLoadingManager>.Instance.complete = () =>
                        {
                            if (item_id < 27)
                            {
                                UnitySingleton<YY_Util>.Instance.OpenScene(1);
                            }
                            else
                            {
                                UnitySingleton<YY_Util>.Instance.OpenScene(2);
                            }
                        };
                    });
                }
                else
                {
                    Util.CurSelectPName = "YY";
                    Util.ResVersion = "3_2";
                    UnitySingleton<GameManager>.Instance.OpenProject("YY", () =>
                    {
                        UnitySingleton<DownloadManager>.Instance.Download("YY", GetYYDownloadBundleList.GetBundleList1(), (cur, total) =>
                        {
                            Debug.Log("Enter_External_YY2");
                            UnitySingleton<ResLoadingManager>.Instance.ShowProgress(cur, total, ResLoadingManager.ProgressType.Download);
                            UnitySingleton<ResLoadingManager>.Instance.complete = () =>
                            {
                                if (item_id < 27)
                                {
                                    UnitySingleton<YY_Util>.Instance.OpenScene(1);
                                }
                                else
                                {
                                    UnitySingleton<YY_Util>.Instance.OpenScene(2);
                                }
                            };
                        });
                    });
                }
                break;
            case 3://识字
                // ResVersion is set for both branches here, whereas the YY and PY cases set it
                // only on the fresh-open branch.
                Util.ResVersion = "3_2";
                if (Util.CurSelectPName == "SZ")
                {
                    // The item id becomes SelectWords, and its string form is the single bundle
                    // downloaded; e.g. item 12 downloads bundle "12" and then opens SZ_ZI.
                    SZ_Util.SelectWords = item_id;
                    UnitySingleton<DownloadManager>.Instance.Download("SZ", new List<string>() { SZ_Util.SelectWords.ToString() }, (cur, total) =>
                    {
                        UnitySingleton<ResLoadingManager>.Instance.ShowProgress(cur, total, ResLoadingManager.ProgressType.Download);
                        UnitySingleton<ResLoadingManager>.Instance.complete = () =>
                        {
                            UnitySingleton<PanelManager>.Instance.OpenPanel("SZ_ZI", (go) =>
                            {
                            },0,true);
                        };
                    });
                }
                else
                {
                    Util.CurSelectPName = "SZ";
                    // The words CSV is loaded only on this fresh-open branch, before the project
                    // opens.
                    UnitySingleton<CSVManager>.Instance.LoadCSV(textAsset);
                    SZ_Util.SelectWords = item_id;
                    UnitySingleton<GameManager>.Instance.OpenProject("SZ", () =>
                    {
                        UnitySingleton<DownloadManager>.Instance.Download("SZ", new List<string>() { SZ_Util.SelectWords.ToString() }, (cur, total) =>
                        {
                            UnitySingleton<ResLoadingManager>.Instance.ShowProgress(cur, total, ResLoadingManager.ProgressType.Download);
                            UnitySingleton<ResLoadingManager>.Instance.complete = () =>
                            {
                                UnitySingleton<PanelManager>.Instance.OpenPanel("SZ_ZI", (go) =>
                                {
                                },0,true);
                            };
                        });
                    });
                }
                break;
            case 4://数学
                Util.ResVersion = "2_2";
                if (Util.CurSelectPName == "SX")
                {
                    string panelName = "";
                    // item_id maps to a level panel in bands of seven: 1 to 7 give smalllevel1 to
                    // smalllevel7, 8 to 14 give middlelevel1 to middlelevel7, 15 to 21 give
                    // biglevel1 to biglevel7, and 22 or more give levelN with N = item_id − 21.
                    // For example, 9 gives middlelevel2 and 25 gives level4. Values of 0 or below
                    // fall into the first band, e.g. 0 gives smalllevel0.
                    if (item_id <= 7)
                    {
                        panelName = "smalllevel" + item_id;
                    }
                    else if (item_id <= 14)
                    {
                        panelName = "middlelevel" + (item_id - 7);
                    }
                    else if (item_id <= 21)
                    {
                        panelName = "biglevel" + (item_id - 14);
                    }
                    else
                    {
                        panelName = "level" + (item_id - 21);
                    }
                    // The bundle downloaded is the panel name plus "panel", e.g.
                    // middlelevel2panel, while OpenPanel gets the bare name.
                    UnitySingleton<DownloadManager>.Instance.Download("SX", new List<string>() { panelName + "panel" }, (cur, total) =>
                    {
                        UnitySingleton<ResLoadingManager>.Instance.ShowProgress(cur, total, ResLoadingManager.ProgressType.Download);
                        UnitySingleton<ResLoadingManager>.Instance.complete = () =>
                        {
                            UnitySingleton<PanelManager>.Instance.OpenPanel(panelName, (go) =>
                            {
                                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
                            },0,true);
                        };
                    });
                }
                else
                {
                    Util.CurSelectPName = "SX";
                    UnitySingleton<GameManager>.Instance.OpenProject("SX", () =>
                    {
                        // Same banding as the already-open branch, computed only after the SX
                        // project has opened.
                        string panelName = "";
                        if (item_id <= 7)
                        {
                            panelName = "smalllevel" + item_id;
                        }
                        else if (item_id <= 14)
                        {
                            panelName = "middlelevel" + (item_id - 7);
                        }
                        else if (item_id <= 21)
                        {
                            panelName = "biglevel" + (item_id - 14);
                        }
                        else
                        {
                            panelName = "level" + (item_id - 21);
                        }
                        UnitySingleton<DownloadManager>.Instance.Download("SX", new List<string>() { panelName + "panel" }, (cur, total) =>
                        {
                            UnitySingleton<ResLoadingManager>.Instance.ShowProgress(cur, total, ResLoadingManager.ProgressType.Download);
                            UnitySingleton<ResLoadingManager>.Instance.complete = () =>
                            {
                                UnitySingleton<PanelManager>.Instance.OpenPanel(panelName, (go) =>
                                {
                                    UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
                                },0,true);
                            };
                        });
                    });
                }
                break;
            case 5://拼音
                AppConst.cate_id = AppConst.cate_py;
                Util.CurSelectType = "PY";
                Util.SubjectType = Util.Subject.PY;
                // Here the item id goes to PYGetValue.SetPYClassValue instead of AppConst.sec_id;
                // the completion step then reads AppConst.sec_id and AppConst.item_id to choose
                // the level.
                PYGetValue.SetPYClassValue(item_id);
                if (Util.CurSelectPName == "PY")
                {
                    UnitySingleton<DownloadManager>.Instance.Download("PY", GetYYDownloadBundleList.GetBundleList(), (cur, total) =>
                    {
                        Debug.Log("Enter_External_PY2");
                        UnitySingleton<ResLoadingManager>.Instance.ShowProgress(cur, total, ResLoadingManager.ProgressType.Download);
                        UnitySingleton<ResLoadingManager>.Instance.complete = () =>
                        {
                            // Picks the level name at position AppConst.item_id − 1 in the list
                            // for AppConst.sec_id, e.g. item 3 uses list[2]; an item_id of 0 or
                            // beyond the list's end throws. Doll, Puzzle, Line and Candy each have
                            // their own scene, named PY plus the level such as PYDoll, and any
                            // other level opens PYRSXL.
                            var list = WordListInfo.GetLevelList(AppConst.sec_id);
                            Pinyin_Const.levelName = list[AppConst.item_id - 1];
                            UnitySingleton<ResLoadingManager>.Instance.ShowLoadingImg();
                            if (list[AppConst.item_id - 1].Equals("Doll") || list[AppConst.item_id - 1].Equals("Puzzle") ||
                                list[AppConst.item_id - 1].Equals("Line") || list[AppConst.item_id - 1].Equals("Candy"))
                            {
                                UnitySingleton<LoadSceneManager>.Instance.OpenScene("PY" + list[AppConst.item_id - 1], () =>
                                {
                                });
                            }
                            else
                            {
                                UnitySingleton<LoadSceneManager>.Instance.OpenScene("PYRSXL", () =>
                                {
                                });
                            }
                        };
                    });
                }
                else
                {
                    // Fresh-open branch: the subject and ResVersion are recorded before the
                    // project opens, and the same download and scene choice follow.
                    Util.CurSelectPName = "PY";
                    Util.ResVersion = "3_2";
                    UnitySingleton<GameManager>.Instance.OpenProject("PY", () =>
                    {
                        UnitySingleton<DownloadManager>.Instance.Download("PY", GetYYDownloadBundleList.GetBundleList(), (cur, total) =>
                        {
                            Debug.Log("Enter_External_PY2");
                            UnitySingleton<ResLoadingManager>.Instance.ShowProgress(cur, total, ResLoadingManager.ProgressType.Download);
                            UnitySingleton<ResLoadingManager>.Instance.complete = () =>
                            {
                                var list = WordListInfo.GetLevelList(AppConst.sec_id);
                                Pinyin_Const.levelName = list[AppConst.item_id - 1];
                                UnitySingleton<ResLoadingManager>.Instance.ShowLoadingImg();
                                if (list[AppConst.item_id - 1].Equals("Doll") || list[AppConst.item_id - 1].Equals("Puzzle") ||
                                    list[AppConst.item_id - 1].Equals("Line") || list[AppConst.item_id - 1].Equals("Candy"))
                                {
                                    UnitySingleton<LoadSceneManager>.Instance.OpenScene("PY" + list[AppConst.item_id - 1], () =>
                                    {
                                    });
                                }
                                else
                                {
                                    UnitySingleton<LoadSceneManager>.Instance.OpenScene("PYRSXL", () =>
                                    {
                                    });
                                }
                            };
                        });
                    });
                }
                break;
        }

    }
    /// <summary>
    /// Sends only the quit request, without stopping sound or touching panels.
    /// </summary>
    public void OnQuit()
    {
        NativeManager.NativeFunc("get_unity_quit",gameObject.name, "CallBackUnityQuit");
    }

    // c#中interface中定义的方法必须实现
    void IReturnInterface.Return(int cate, string close, string open)
    {

        // Three-argument back handler. Categories 1, 2 and 5 reload MainScene and stop sounds.
        // Categories 3 and 4 stay in the scene, hide the LR image and close their fixed panels
        // plus the one named by close. For every category, listed or not, Panel is then shown and
        // Return runs, so the quit request is sent immediately and, for 1, 2 and 5, again once
        // MainScene finishes loading.
        switch (cate)
        {
            case 1:
                ReturnMainLevel();
                UnitySingleton<SoundManager>.Instance.StopSceneSound();
                UnitySingleton<SoundManager>.Instance.StopAllSound();
                break;
            case 2:
                ReturnMainLevel();
                UnitySingleton<SoundManager>.Instance.StopSceneSound();
                UnitySingleton<SoundManager>.Instance.StopAllSound();
                break;
            case 3:
                UnitySingleton<SoundManager>.Instance.StopSceneSound();
                UnitySingleton<SoundManager>.Instance.StopAllSound();
                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false,false);
                UnitySingleton<PanelManager>.Instance.ClosePanel("SZ_AnimPanel");
                UnitySingleton<PanelManager>.Instance.ClosePanel("SZ_HUDPanel");
                UnitySingleton<PanelManager>.Instance.ClosePanel("SZ_EndPanel");
                UnitySingleton<PanelManager>.Instance.ClosePanel(close);
                break;
            case 4:
                UnitySingleton<SoundManager>.Instance.StopSceneSound();
                UnitySingleton<SoundManager>.Instance.StopAllSound();
                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false,false);
                UnitySingleton<PanelManager>.Instance.ClosePanel(close);
                UnitySingleton<PanelManager>.Instance.ClosePanel("EndPanel");
                break;
            case 5:
                ReturnMainLevel();
                UnitySingleton<SoundManager>.Instance.StopSceneSound();
                UnitySingleton<SoundManager>.Instance.StopAllSound();
                break;
        }

        Panel.SetActive(true);
        Return();
    }

    /// <summary>
    /// Stops background sound, shows Panel and asks the host to quit Unity; the three-argument
    /// Return also ends here.
    /// </summary>
    public void Return()
    {
        UnitySingleton<SoundManager>.Instance.StopBackSound();
        Panel.SetActive(true);
        NativeManager.NativeFunc("get_unity_quit", gameObject.name, "CallBackUnityQuit");
    }
}
