/*
 * Runs a matching game over several rounds, where each card name shown on a bridge is paired with
 * a draggable item. Start chooses the Family or Color card set from the level name and calls Reset
 * to build the first round. InitBridge draws one card of a distinct color for each bridge, deals
 * the same names onto the select items in shuffled order, and gives each bridge a collision
 * detector that reports to CheckAnswer. Once every bridge is matched, bridgeMoveManager.Move calls
 * Reset again, which moves the progress bar and rebuilds the round behind a cloud loading cover;
 * after five rounds it saves progress and opens the balance panel. Every sprite arrives through an
 * asynchronous loader callback, and each callback stops early if this component has been
 * destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BridgeSceneManager : MonoBehaviour
{
    public GameObject progressBar;
    public SightWordsCardInfo cardInfo;
    public BridgeMoveManager bridgeMoveManager;
    public AudioSource audioSource;
    public AudioSource audioEffect;
    
    //1Family, 2Color
    public int bridgeType;
    /// <summary>
    /// The length of this array sets how many cards are dealt in each round. The card set needs at
    /// least this many distinct colors, or the redraw loop in InitBridge keeps drawing.
    /// </summary>
    public GameObject[] bridgeGOs;//一般读的有四个卡片
    public GameObject[] selectItems;//一般四个小卡片
    public GameObject[] bgGOS;
    public GameObject[] treeGOs;

    List<string> colorList = new List<string>(); //颜色的列表
    /// <summary>
    /// bridgeList[i] is the card name shown on bridgeGOs[i]. Together with itemList, CheckAnswer
    /// uses it to turn a name into both indices.
    /// </summary>
    List<string> bridgeList = new List<string>();
    /// <summary>
    /// itemList[i] is the name given to the first child of selectItems[i].
    /// </summary>
    List<string> itemList = new List<string>();

    /// <summary>
    /// Counts the correct matches in the current round and goes back to 0 when a round is finished.
    /// </summary>
    int bridgeStep;//桥的步数


    string bridgePath = "Bridge/";
    string currentName;//当前在做的内容
    /// <summary>
    /// Counts the rounds started. It is 0 before Start and rises to at most 5.
    /// </summary>
    int level;//关卡的限制

    /// <summary>
    /// Keeps the cloud loading instance so that DestroyLoading can remove it later.
    /// </summary>
    GameObject loadGO;

    GameObject finger;
    /// <summary>
    /// The finger's starting position, which each pass of FingerAnimation returns to.
    /// </summary>
    Vector3 fingerPos;

    void Start()
    {
        NativeManager.StatisticFunc("Step3Start",YY_Util.levelName);
        YYStaticManager.moveEnabled = true;
        //播放背景音
        UnitySingleton<SoundManager>.Instance.PlayBackSound(SW_Const.abSound, "bgm_bridge");

        // Any level name other than "Family" is played as the Color variant.
        if(YY_Util.levelName.Equals("Family"))//判断关卡类型
        {
            bridgeType = 1;
        }
        else
        {
            bridgeType=2;
        }

        if (bridgeType == 1)
        {
            cardInfo.InitInfo(4);
            bgGOS[0].SetActive(true);
            treeGOs[0].SetActive(true);
        }
        else
        {
            cardInfo.InitInfo(5);
            bgGOS[1].SetActive(true);
            treeGOs[1].SetActive(true);
        }
        level = 0;
        // With level at 0, this call takes Reset's first-round branch: level becomes 1, the bridge
        // is reset, and InitBridge runs at once without the loading cover or a progress update.
        Reset("");

        finger = GameObject.Find("Finger");
        if (finger != null) //有引导手指时播放教程
        {
            fingerPos = finger.transform.position;
            // The finger stays invisible at zero scale until the guide voice finishes and its
            // callback starts FingerAnimation.
            finger.transform.localScale = Vector3.zero;
            if (bridgeType == 1)
            {
                UnitySingleton<SoundManager>.Instance.PlaySound(
                    SW_Const.abSound,
                    new string[] { "game_family_guide" },
                    SoundType.Operate,
                    false,
                    FingerAnimation);
            }
            else
            {
                UnitySingleton<SoundManager>.Instance.PlaySound(
                    SW_Const.abSound,
                    new string[] { "game_color_guide" },
                    SoundType.Operate,
                    false,
                    FingerAnimation);
            }

            // Hides the finger on the first mouse press, whether or not the guide voice has
            // finished.
            StartCoroutine(CheckClick());
        }
    }

    /// <summary>
    /// Moves the finger to this manager's y position over one second, snaps it back to fingerPos
    /// and calls itself again. It has no stop condition of its own; CheckClick deactivates the
    /// finger instead.
    /// </summary>
    void FingerAnimation()
    {
        finger.transform.localScale = Vector3.one;

        finger.transform.DOMoveY(transform.position.y, 1).SetEase(Ease.Linear).OnComplete(() =>
        {
            finger.transform.position = fingerPos;
            FingerAnimation();
        });
    }

    /// <summary>
    /// Checks once per frame and ends after the first frame in which the left button is held.
    /// </summary>
    IEnumerator CheckClick()
    {
        bool checkClickEnabled = true;
        while (checkClickEnabled)
        {
            yield return null;
            if (Input.GetMouseButton(0))
            {
                checkClickEnabled = false;
                finger.SetActive(false);
            }
        }
    }

    //初始化桥卡片，可按钮内容
    void InitBridge()
    {
        itemList.Clear();
        bridgeList.Clear();
        colorList.Clear();

        //随机四个展示的素材
        int count = cardInfo.cardInfoList.Count;
        // Draws one card for each bridge.
        for (int i = 0; i < bridgeGOs.Length; i++)
        {
            //关卡四张
            int random = Random.Range(0, count);
            string cardName = cardInfo.cardInfoList[random];
            string color = cardInfo.cardInfoDic[cardName];
            // Draws again until the color is new to this round. Each name maps to one color, so
            // distinct colors also mean distinct names. That lets IndexOf in CheckAnswer find a
            // single bridge.
            while(colorList.Contains(color))//重新随机颜色选择
            {
                random = Random.Range(0, count); 
                cardName = cardInfo.cardInfoList[random];
                color = cardInfo.cardInfoDic[cardName];
            }
            bridgeList.Add(cardName);
            colorList.Add(color);
            bridgeGOs[i].transform.Find("Text").GetComponent<Text>().text = cardName;
            //虚线的图片
            InitColiderSprite("SW" + YY_Util.levelName, ("bridge" + cardName), bridgeGOs[i].transform.Find("ColiderImg").gameObject);
        }

        // Must come after the loop, because it deals from the bridgeList that the loop has just
        // filled.
        InitSelecteItem();//随机混乱的卡片
        AddColider();//初始化碰撞体
    }

    //初始化绘图区域（虚线Colider图）
    void InitColiderSprite(string abName, string resName, GameObject go)
    {
        
        // Loads the sprite "bridge"+card name from the bundle "SW"+level name and sets it at
        // native size.
        UnitySingleton<ResourceManager>.Instance.LoadSprite(abName, new string[] {resName },
            (UnityEngine.Object[] objs) =>{

                //检查素材包里有没有东西
                if (objs.Length == 0) 
                {
                    return;
                }
              
                Sprite sprite = objs[0] as Sprite;
                if (sprite == null)
                {
                    return;
                }
                //场景已被销毁时不再处理
                if (this==null)
                {
                    return;
                }

                go.GetComponent<Image>().sprite = sprite;
                go.GetComponent<Image>().SetNativeSize();
                // The outline image stays hidden until CheckAnswer shows it for a correct match.
                go.SetActive(false);

            });
    }

    //初始化怪人选择区
    void InitSelecteItem()
    {
        // Works on a copy so that removing drawn names leaves bridgeList untouched.
        List<string> list = new List<string>();
        for (int i = 0; i < bridgeList.Count; i++)
        {
            list.Add(bridgeList[i]);
        }
        for (int i = 0; i < selectItems.Length; i++)
        {
            //随机展示
            int random = Random.Range(0, list.Count);
            // The child's GameObject name holds the answer word. ClearSelected and CheckAnswer
            // look items up by this name.
            selectItems[i].transform.GetChild(0).name = list[random];
            itemList.Add(selectItems[i].transform.GetChild(0).name);
            InitSelectItemSprite("SW" + YY_Util.levelName, ("bridge" + list[random]), selectItems[i].transform.GetChild(0).gameObject);
            list.RemoveAt(random);
        }
    }

    //随机演示怪人展示
    void InitSelectItemSprite(string abName, string resName, GameObject go)
    {
        UnitySingleton<ResourceManager>.Instance.LoadSprite(abName, new string[] { resName },
            (UnityEngine.Object[] objs) => {
                //检查素材包里有没有东西
                if (objs.Length == 0)
                {
                    return;
                }
              
                Sprite sprite = objs[0] as Sprite;
                if (sprite == null)
                {
                    return;
                }
                //场景已被销毁时不再处理
                if (this == null)
                {
                    return;
                }
            

                go.GetComponent<Image>().sprite = sprite;
                go.GetComponent<Image>().SetNativeSize();
                // Brings the scale back to one, undoing the zero scale that ClearSelected set when
                // this item was matched in the previous round.
                go.transform.localScale = Vector3.one;
            });
    }

    //添加碰撞体
    void AddColider()
    {
        for (int i = 0; i < bridgeGOs.Length; i++)
        {
            //必要点：颜色
            SetBridgeGOSprite("SW" + YY_Util.levelName, "bridgeframe", bridgeGOs[i],new Color32(248,93,0,255));
            //必要点：碰撞分离
            bridgeGOs[i].AddComponent<SW_CollisionDetectionManager>();

            // Gives the detector CheckAnswer as the callback, which receives a card name.
            bridgeGOs[i].GetComponent<SW_CollisionDetectionManager>().Init(CheckAnswer);
        }
    }

    void SetBridgeGOSprite(string abName, string resName, GameObject go, Color32 color)
    {
        UnitySingleton<ResourceManager>.Instance.LoadSprite(abName, new string[] { resName },
            (UnityEngine.Object[] objs) => {
                //检查素材包里有没有东西
                if (objs.Length == 0)
                {
                    return;
                }
                
                Sprite sprite = objs[0] as Sprite;
                if (sprite == null)
                {
                    return;
                }
                //场景已被销毁时不再处理
                if (this == null)
                {
                    return;
                }
                go.GetComponent<Image>().sprite = sprite;
                go.GetComponent<Image>().SetNativeSize();
                // The text color is set only inside the callback, so it changes once the frame
                // sprite has loaded.
                go.transform.Find("Text").GetComponent<Text>().color = color;
            });
    }

    //检查答案
    void CheckAnswer(string checkName)
    {
        Debug.Log(checkName);
        // Turns the reported name into the index of its bridge and the index of its select item.
        int bridgeIndex = bridgeList.IndexOf(checkName);
        int index = itemList.IndexOf(checkName);
        Debug.Log(Vector3.Distance(bridgeGOs[bridgeIndex].transform.position, selectItems[index].transform.GetChild(0).position));
        // A drop counts as correct when the 2D world distance between the bridge and the dragged
        // child is under 2.5 units. Any other drop plays the wrong sound and changes nothing.
        if (Vector2.Distance(bridgeGOs[bridgeIndex].transform.position, selectItems[index].transform.GetChild(0).position) < 2.5)
        {
            //移动完成，回归原位
            ClearSelected(checkName);
            UnitySingleton<SoundManager>.Instance.PlaySound(SW_Const.abSound,"sound_great" ,audioSource, null);
            bridgeGOs[bridgeIndex].transform.Find("ColiderImg").gameObject.SetActive(true);
            // Removing the detector stops this bridge from reporting again within the round.
            Destroy(bridgeGOs[bridgeIndex].GetComponent<SW_CollisionDetectionManager>());
            bridgeStep++;
            // After as many matches as there are bridges (four for four bridges), the counter
            // resets and the bridge moves. Move calls Reset back with a string.
            if (bridgeStep >= bridgeGOs.Length)
            {
                bridgeStep = 0;
                bridgeMoveManager.Move(Reset);
            }
        }
        else
        {
            UnitySingleton<SoundManager>.Instance.PlaySound(SW_Const.abSound,"sound_wrong", audioSource,null);
        }

    }

    //清空所有选项，目的是为了回弹
    void ClearSelected(string checkName)
    {
        for (int i = 0; i < bridgeGOs.Length; i++)
        {
            // Pauses each bridge's DOTween animation and resets its scale. The matched item is
            // then hidden by setting its scale to zero.
            bridgeGOs[i].GetComponent<DOTweenAnimation>().DOPause();
            bridgeGOs[i].transform.localScale = Vector3.one;
        }
        for (int i = 0; i < selectItems.Length; i++)
        {
            if (selectItems[i].transform.GetChild(0).name == checkName)
            {
                selectItems[i].transform.GetChild(0).localScale = Vector3.zero;
            }
        }
    }

    //重启界面（包括老桥的移动）
    void Reset(string step)
    {
        //前五个关卡颜色集合随机
        if (level < 5)
        {
            // Level trace: the first call makes it 1 and builds directly. Calls that make it 2 to
            // 5 set progress 0 to 3 (level-2) and load again after 2 seconds. The next call finds
            // level at 5 and goes to the else branch.
            level++;
            if (level > 1)
            {
                progressBar.GetComponent<ProgressBarManager>().SetProgress(level-2);
                // LoadingAnimation is invoked by name 2 seconds later, so the completed bridge
                // stays on screen for a moment.
                Invoke("LoadingAnimation", 2);
            }
            else
            {
                bridgeMoveManager.Reset();
                InitBridge();
            }
        }
        else
        {
            //全部完成，进度条设满后打开结算界面
            YYStaticManager.moveEnabled = false;
            // With level at 5, this sets progress 4, the last step.
            progressBar.GetComponent<ProgressBarManager>().SetProgress(level-1);
            SW_ProgressDataManager.SetProgressData();
            Invoke("BalanceFunc", 2);
        }
    }

    void LoadingAnimation()
    {
        // Loads the CloudLoading prefab from SWMenu. Under this cover the bridge is reset,
        // InitBridge runs 0.1 seconds later, and the cover is removed after one second.
        UnitySingleton<ResourceManager>.Instance.LoadPrefab("SWMenu", "CloudLoading",
            (UnityEngine.Object[]objs) => {

                if (objs.Length == 0)
                {
                    return;
                }
                
                GameObject go = objs[0] as GameObject;
                if (go == null)
                {
                    return;
                }
                //场景已被销毁时不再处理
                if (this == null)
                {
                    return;
                }

                // The cover is instantiated with no parent and placed at the origin.
                loadGO = Instantiate(go);
                loadGO.transform.localPosition = Vector3.zero;
                loadGO.transform.localScale = Vector3.one;
                bridgeMoveManager.Reset();//老桥回到初始位置
                Invoke("InitBridge", 0.1f);
                Invoke("DestroyLoading", 1);
            });
    }

    void DestroyLoading()
    {
        Destroy(loadGO);
    }

    //结束函数
    void BalanceFunc()
    {
        NativeManager.StatisticFunc("Step3End",YY_Util.levelName);
        // Opens BalancePanel on layer 0 and passes "CardScene" to its Init.
        UnitySingleton<PanelManager>.Instance.OpenPanel(
            "SWMenu",//在本地里
            "BalancePanel",//这个大类里预设体的名字
            (GameObject obj)=> {
                obj.GetComponent<SW_BalanceManager>().Init("CardScene");
            },
            layer: 0);
    }
}
