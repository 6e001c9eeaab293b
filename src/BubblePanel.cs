/*
 * Plays the bubble round. Start loads the word list, trims it to five words, and requires two
 * clicks on each word. InitBubble releases a wave of one to three bubbles with different words and
 * different x lanes. Each bubble reports through SetCount when it is clicked or escapes. When a
 * wave is empty a new one is spawned, until all ten required clicks have been made.
 */
using System.Collections.Generic;
using UnityEngine;

public class BubblePanel : MonoBehaviour
{
    public GameObject bubble;

    //泡泡生成得x值的List
    List<float> bubblePosXList = new List<float>() { -647, 0, 647};

    //字典定点击次数（应该要点两次）
    Dictionary<string, int> clickDic = new Dictionary<string, int>(); 

    //这三个变量是为泡泡清单预制的
    int nowItemCount;//当前界面最多的卡片数
    /// <summary>
    /// Counts down from 10 with each correct click. The new-wave check in SetCount uses it to
    /// decide whether more bubbles are needed.
    /// </summary>
    int clickCount;//已经点击正确的数量
    List<string> wordInfoList = new List<string>();

    void Start()
    {
        // Ten matches five words with two clicks each.
        clickCount = 10;
        //抽取关卡的第一步
        wordInfoList = WordInfo.GetWordList(1);
        if(wordInfoList.Count>5)
        {
            //随机去除一个
            wordInfoList.RemoveAt(Random.Range(0, wordInfoList.Count));
        }
        //负责两次初始化总共需要10次点击
        for (int i = 0; i < wordInfoList.Count; i++)
        {
            //每个点击次数为2的字典对
            clickDic.Add(wordInfoList[i], 2);
        }

        //负责初始化泡泡管理器
        InitBubble();
    }

    //生成泡泡
    void InitBubble()
    {
        List<string> list = new List<string>();
        foreach (KeyValuePair<string, int> info in clickDic)
        {
            Debug.Log("dbgLog：" + info.Key + "，" + info.Value);
            //原来的item就是wordInfoList，存储某个关卡的第一步句子（五个）
            list.Add(info.Key);
        }
        //生成随机泡泡数量,总之每次最多3个泡泡
        nowItemCount = Random.Range(1, 4);
        //泡泡数量不能超过剩余的单词数
        if (nowItemCount > list.Count)
        {
            nowItemCount = list.Count;
        }

        Debug.Log("dbgLog:" + nowItemCount);
        
        //文字名称列表
        List<string> nameList = new List<string>();
        //泡泡生成得x值的list
        List<float> bubblePosList = new List<float>();

        //生成当前数量的泡泡
        for (int i = 0; i < nowItemCount; i++)
        {
            //随机抽泡泡，并且保证不同
            string bubbleName = list[Random.Range(0, list.Count)];
            while (nameList.Contains(bubbleName))
            {
                // Finishes because nowItemCount is capped at list.Count, so enough unused words
                // remain.
                bubbleName = list[Random.Range(0, list.Count)];
            }
            nameList.Add(bubbleName);

            GameObject go = Instantiate(bubble, transform);
            //随机生成泡泡x轴的位置并且保证不要有相同的位置
            float posX=bubblePosXList[Random.Range(0, bubblePosXList.Count)];
            while (bubblePosList.Contains(posX))
            {
                posX = bubblePosXList[Random.Range(0, bubblePosXList.Count)];
            }
            bubblePosList.Add(posX);
            //只需要改一下x轴，y轴始终固定
            go.transform.localPosition = new Vector3(posX, bubble.transform.localPosition.y, 0);
            go.SetActive(true);
            //对应泡泡的单词应该塞进每个对象的名字里面
            go.GetComponent<BubbleMgr>().Init(bubbleName,(i)*0.6f);
        }
    }

    //更改泡泡点击次数
    //传参： 泡泡名称，是否点击，此函数在泡泡的那个塞进名字的函数里
    public void SetCount(string clickName,bool isClick)
    {   
        //无论怎么样都要减少泡泡内数量（负责创建新的，老的会destroy），清空后第二次初始化
        nowItemCount--;
        //必须要是点击的，不然没有负值导致交换卡片的时刻会进度条减少
        if (isClick)
        {
            Debug.Log("dbgLog:当前点击的泡泡"+clickName);
            clickCount--;
            //两次点击对应一次进度条
            if (clickCount%2==0)
            {
                // Every second correct click moves the bar one step: clickCount 8 gives 5-4-1=0, 6
                // gives 1, and 0 gives 4.
                transform.Find("ProgressBar").GetComponent<ProgressBarManager>().SetProgress(5 - (clickCount / 2) - 1);
            }
            clickDic[clickName]--;
            if (clickDic[clickName] == 0)
            {
                // After removal, later waves draw only from words that still need a click.
                clickDic.Remove(clickName);//单一句子被点击了两次就清空带走
            }
        }

        // A new wave starts only after every bubble of the current wave has reported, whether hit
        // or missed.
        if(nowItemCount==0)
        {
            if (clickCount > 0)
            {
                InitBubble();//clickCount的限制
            }
            else
            {
                //刚好执行完十次点击
                Debug.Log("dbgLog:END");
            }
        }
    }
}
