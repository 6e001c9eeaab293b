/*
 * Runs five dressing rounds. Each call to InitLevel picks an unused clothing card at random.
 * "dress", "underwear" and "bag" go to nnt and all other cards to blh, and the character must
 * differ from the previous round's. The card's index goes to that character's ChangeSkinManager,
 * which speaks and starts checking clicks. The call after the fifth round stops input, fills the
 * progress bar, and 2 seconds later saves progress and opens the balance panel.
 */
using System.Collections.Generic;
using UnityEngine;
//负责换装
public class ChangeSkinLevelManager : MonoBehaviour
{
    public GameObject progressBar;//进度条
    public GameObject blh;//男孩
    public GameObject nnt;//女孩

    public ChangeSkinManager csm;//换装管理器

    public SightWordsCardInfo cardInfo;//卡片信息

    //两种人转换的单词
    string lastClothName = "nnt";
    string nowClothName = "blh";

    //已经穿的衣物
    List<string> questionList = new List<string>();

    int level;//关卡位数
    int cardCount;//卡片总数


    //引导手指
    public GameObject finger;
    public Vector3 fingerPos;

    void Start()
    {
        NativeManager.StatisticFunc("Step3Start", YY_Util.levelName);
        YYStaticManager.moveEnabled = true;
        //播放背景音效
        UnitySingleton<SoundManager>.Instance.PlayBackSound(SW_Const.abSound, "bgm_clothes");
        questionList.Clear();
        //初始化换装卡片信息
        cardInfo.InitInfo(7);
        //隐藏引导手指
        finger = GameObject.Find("Finger");
        // Start requires an active object named "Finger" in the scene; after storing its position
        // it is hidden for the whole level.
        fingerPos = finger.transform.position;
        finger.SetActive(false);
        InitLevel();
    }

    public void InitLevel()
    {
        // The first five calls each run a round. Rounds 2 to 5 set progress 0 to 3 (level-2), and
        // the sixth call takes the else branch.
        if (level < 5)
        {
            level++;

            if(level > 1)
            {
                //Balance里的进度条动画
                progressBar.GetComponent<ProgressBarManager>().SetProgress(level-2);
            }

            cardCount = cardInfo.cardInfoList.Count;
            //随机取得一个衣服关键字
            int random = Random.Range(0, cardCount);
            // Decides the wearer for the first draw; the loop below uses the same test.
            if (cardInfo.cardInfoList[random].Equals("dress") || cardInfo.cardInfoList[random].Equals("underwear") || cardInfo.cardInfoList[random].Equals("bag"))
            { 
                nowClothName = "nnt";
            }
            else
            {
                nowClothName = "blh";
            }

            Debug.Log(lastClothName + "下一个要穿的" + nowClothName);

            //随机取得一个尚未穿上的衣服，且不能与上次是同一个人物
            while (questionList.Contains(cardInfo.cardInfoList[random])||lastClothName.Equals(nowClothName))
            {
                random = Random.Range(0, cardCount);

                if (cardInfo.cardInfoList[random].Equals("dress") || cardInfo.cardInfoList[random].Equals("underwear") || cardInfo.cardInfoList[random].Equals("bag"))
                {
                    nowClothName = "nnt";
                }
                else
                {
                    nowClothName = "blh";
                }
            }

            //记录这次穿衣服的人物
            lastClothName = nowClothName;

            questionList.Add(cardInfo.cardInfoList[random]);//记录一个已经穿上了的衣服

            Debug.Log(cardInfo.cardInfoList[random]);//打印出当前的衣服

            //两种人物的衣柜初始化
            if (cardInfo.cardInfoList[random].Equals("dress") || cardInfo.cardInfoList[random].Equals("underwear") || cardInfo.cardInfoList[random].Equals("bag"))//是女孩的衣服
            {
                blh.GetComponent<ChangeSkinManager>().clothesChest.SetActive(false);
                blh.SetActive(false);
                nnt.SetActive(true);
                // csm is pointed at the current wearer's manager. The final branch then stops
                // click checking on whichever character was used last.
                csm = nnt.GetComponent<ChangeSkinManager>();
                csm.clothesChest.SetActive(true);
                nnt.GetComponent<VelvaviaAnimationManager>().PlayAnimation(5);
            }
            else//其他衣服都是男孩的衣服
            {
                nnt.GetComponent<ChangeSkinManager>().clothesChest.SetActive(false);
                blh.SetActive(true);
                nnt.SetActive(false);
                csm = blh.GetComponent<ChangeSkinManager>();
                csm.clothesChest.SetActive(true);
                blh.GetComponent<VelvaviaAnimationManager>().PlayAnimation(5);
            }

            // An index into cardInfo.cardInfoList, the same list that was drawn from above.
            csm.selectedIndex = random;
            csm.Speak();
            csm.StartCheckClick();
        }

        else
        {
            csm.StopCheckClick();
            YYStaticManager.moveEnabled = false;
            //进度条满了两秒后负责读取下一个关卡
            progressBar.GetComponent<ProgressBarManager>().SetProgress(level-1);
            Invoke("LoadScene", 2f);
        }

    }

    //保存进度并打开结算界面
    void LoadScene()
    {
        SW_ProgressDataManager.SetProgressData();
        BalanceFunc();
    }

    //结算
    void BalanceFunc()
    {
        NativeManager.StatisticFunc("Step3End",YY_Util.levelName);
        UnitySingleton<PanelManager>.Instance.OpenPanel(
            "SWMenu",
            "BalancePanel",
            (GameObject obj) => {
            obj.GetComponent<SW_BalanceManager>().Init("CardScene");
        }, layer: 0);
    }

}
