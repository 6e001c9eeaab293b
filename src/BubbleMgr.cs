/*
 * One rising bubble that carries a word. After a delay it floats up, and then either reaches the
 * top, reporting a miss to the parent BubblePanel, or is clicked, plays its Spine burst and
 * reports a hit. In both cases it destroys itself after reporting.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class BubbleMgr : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Used as the tween duration in seconds, not as a velocity: every bubble takes 7 seconds to
    /// reach y 1087, whatever its starting height.
    /// </summary>
    float speed = 7;//泡泡的速度
    Vector3 bubbleStartPos;

    void Start()
    {
        //泡泡的初始位置
        bubbleStartPos = transform.localPosition;
    }
    
    //BubblePanel里InitBubble里挂载的函数下达的指令
    public void Init(string bubbleName, float delayMoveTime)
    {
        // The panel later identifies the bubble by this name in SetCount.
        gameObject.name = bubbleName;
        Invoke("BubbleMove", delayMoveTime);//负责指定对象特定函数的延时，特定对象：this，特定函数：BubbleMove，延时：delayMoveTime
    }

    //移动
    void BubbleMove()
    {
        //给指定对象传参数，先是目标值1087，speed是其移动速度，接着等移动完毕后调用函数DestroySelf
        transform.DOLocalMoveY(1087, speed).OnComplete(() => {
            // The bubble must be a child of a BubblePanel. Reaching the top counts as a miss and
            // is reported with false.
            transform.parent.GetComponent<BubblePanel>().SetCount(gameObject.name  ,false);
            DestroySelf();
        });
    }

    //点击启动泡泡爆炸动画
    public void OnPointerClick(PointerEventData data)
    {
        //原本的泡泡越来越小，开启泡泡爆炸动画
        gameObject.transform.Find("BubbleImg").localScale = Vector3.zero;
        GameObject bubbleBombGO = gameObject.transform.Find("BubbleBomb").gameObject;
        bubbleBombGO.SetActive(true);
        //这里非常注意，Apply动画是在Spine里面执行的，而函数是在Unity里面执行，为达到一个顺序，需要函数嵌套
        Spine.TrackEntry trackEntry = bubbleBombGO.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "stand", false);
        trackEntry.Complete += delegate
        {
            transform.parent.GetComponent<BubblePanel>().SetCount(gameObject.name, true);

            DestroySelf();
        };
    }

    public void DestroySelf()
    {
        transform.DOPause();//动画暂时取消，增加容错率吧
        Destroy(gameObject);//告诉 Unity 引擎销毁此 GameObject 及其所有附属组件
    }
}
