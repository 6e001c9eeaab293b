/*
 * A bridge-building quiz. In each round the item buttons slide in from the right, one carrying the
 * correct word and the rest carrying different distractors. A correct click sends a copy of the
 * button to the next bridge slot and starts the next round; a wrong click flashes red. After five
 * correct answers the character blh walks across the bridge and the progress bar fills.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class YYBridgePanel : MonoBehaviour
{
    //材料库
    public GameObject[] items;
    //桥面板清单
    public GameObject[] bridgePosList;
    //放置靶心的界面
    public GameObject blh;


    /// <summary>
    /// Blocks further clicks from the moment of a click until it is resolved: the end of the red
    /// flash after a wrong answer, or the next InitItems after a right one.
    /// </summary>
    bool clickEnabled = true;
    string trueAnswer = "";
    //初始位置
    List<float> startPosList = new List<float>() { 1400, 1800, 2200, 2600 };
    //终结点
    List<float> endPosList = new List<float>() { -2600, -2200, -1800, -1400};

    //位移位置
    List<float> posList = new List<float>() {-621, -185, 243, 675};


    //材料库文字清单
    List<string> itemList = new List<string>();
    //正确答案库
    List<string> answerList = new List<string>();

    private void Start()
    {
        for (int i = 0; i < items.Length; i++)
        {
            //为自定义事件绑定对应的监听函数 
            int itemIndex = i;
            // itemIndex is a fresh copy of i for each listener, so each button passes its own
            // index rather than the final value of the loop.
            items[i].GetComponent<Button>().onClick.AddListener(() =>{CheckAnswer(itemIndex);});
        }
        //获取关卡第二步的句子
        itemList = WordInfo.GetWordList(1);
        //随机去除一个内容。假如材料区有6个内容，在五个的时候随机剔除一个单词
        if (itemList.Count > 5) 
        {
            itemList.RemoveAt(Random.Range(0, itemList.Count));
        }

        //初始化
        InitItems();

    }

    //初始化
    void InitItems()
    {
        // Clicks are allowed again once the new buttons are set up.
        clickEnabled = true;
        //获取随机的正确答案
        trueAnswer =itemList[Random.Range(0, itemList.Count)];
        //检查是否有相同的
        while (answerList.Contains(trueAnswer)) 
        {
            // Redraws until the answer has not been used yet. The position of each answer in
            // answerList is the bridge slot it fills.
            trueAnswer = itemList[Random.Range(0, itemList.Count)];
        }
        //加入answerList
        answerList.Add(trueAnswer);

        List<string> list = new List<string>();
        list.Add(trueAnswer);



        // Chooses which button gets the correct word; the others get distractors.
        int index = Random.Range(0, items.Length);
        Debug.Log("dbgLog:答案：" + trueAnswer + "位置：" + index);

        for (int i = 0; i < items.Length; i++)
        {
            items[i].transform.DOPause();
            items[i].transform.localScale = Vector3.one;
            // Places each button off screen to the right, at startPosList, before it tweens to its
            // posList position over 1.5 seconds.
            items[i].transform.localPosition = new Vector3(startPosList[i], items[i].transform.localPosition.y, items[i].transform.localPosition.z);
            if (index == i)
            {
                items[i].name = trueAnswer;
            }
            else
            {
                string random = itemList[Random.Range(0, itemList.Count)];
                while (list.Contains(random))
                {
                    // Redraws until the word is not yet on any button, so itemList needs at least
                    // as many distinct words as there are buttons.
                    random = itemList[Random.Range(0, itemList.Count)];
                }
                list.Add(random);
                items[i].name = random;
            }

            //这里只是单纯移动到指定的位置而已
            items[i].transform.DOLocalMoveX(posList[i], 1.5f).OnComplete(() => {
            });
        }
    }
    //选择材料后判断对错
    void CheckAnswer(int clickIndex)
    {
        if (clickEnabled == false) return;
        
        clickEnabled = false;

        // Each button's GameObject name holds its word, so the check is a name comparison.
        if (items[clickIndex].name.Equals(trueAnswer)) 
        {
            items[clickIndex].transform.DOPause();//取消当下的其他动画
            // A copy without its Button component flies to the bridge while the original is hidden
            // at zero scale, so the original stays where it is.
            GameObject go = Instantiate(items[clickIndex], items[clickIndex].transform.parent);
            Destroy(go.GetComponent<Button>());
            go.transform.Find("Image").localScale = Vector3.zero;
            items[clickIndex].transform.localScale = Vector3.zero;
            go.transform.DOScale(0.7f, 0.5f);
            //通过句子的顺序将其移动到对应的空白处
            go.transform.DOMove(bridgePosList[answerList.Count - 1].transform.position, 0.5f).OnComplete(() => {
                if (answerList.Count == 5)
                {
                    Debug.Log("dbgLog:END");
                    blh.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "act_role_go", true);
                    // Walks blh to its mirrored x position over 3 seconds, switches to the
                    // standing animation, and then sets progress 4.
                    blh.transform.DOLocalMoveX(-blh.transform.localPosition.x, 3f).OnComplete(()=> {
                        blh.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "act_role_stand", true);
                        transform.Find("ProgressBar").GetComponent<ProgressBarManager>().SetProgress(answerList.Count - 1);
                    });
                }
                else
                {
                    for (int i = 0; i < items.Length; i++)
                    {
                        items[i].transform.DOPause();
                        items[i].transform.DOLocalRotate(Vector3.zero, 0.1f);
                        // Slides every button off to the left over 2 seconds. InitItems runs after
                        // the same 2 seconds, and clickEnabled stays false until then.
                        items[i].transform.DOLocalMoveX(endPosList[i], 2);
                    }
                    transform.Find("ProgressBar").GetComponent<ProgressBarManager>().SetProgress(answerList.Count - 1);
                    Invoke("InitItems", 2);
                }
            });
        }
        else
        {
            Debug.Log("dbgLog:选择错误");
            // Turns red for 0.1 seconds and back again (two yoyo loops), then allows clicks again.
            items[clickIndex].GetComponent<Image>().DOColor(Color.red, 0.1f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear).OnComplete(() => {
                clickEnabled = true;
            });
        }
    }
}
