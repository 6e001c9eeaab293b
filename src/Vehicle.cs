/*
 * Base behaviour for a number quiz shown on a vehicle. SetCurLv chooses one of two modes: below
 * level 3 the player clicks number buttons, and from level 3 numbers are dragged into drop slots.
 * Start wires the drag, button and drop callbacks, and SetClickNum and SetSupplyNum load a
 * question. A correct answer plays praise and a pulse animation before calling EndMove, which
 * subclasses override. moveComplete blocks clicks until the subclass's entry movement sets it, and
 * OnClickOperation is raised on player actions.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Vehicle : MonoBehaviour
{
    //点击操作
    public delegate void ClickOperation();
    public ClickOperation OnClickOperation;

    public delegate void Compelete();
    public Compelete OnCompelete;

    public SkeletonGraphic skeletonGraphic;
    public GameObject vehicleImg;
    public List<Sprite> spriteList;
    public List<Image> btnSprite; //设置的图片
    public List<Button> btnList;      //按钮

    public List<Image> imgSprite; //可拖得图片
    public List<NumDrag> dragList;//可拖得物体

    public List<NumDrop> dropList; //可放置的位置

    public List<SkeletonGraphic> effectList; //特效

    /// <summary>
    /// The answer that OnClickNum compares against the clicked button's number.
    /// </summary>
    int needClickNum = 0;//需要的数字

    /// <summary>
    /// The numbers currently on the buttons, kept in button order.
    /// </summary>
    List<int> curNumList = new List<int>();
    int needSuuplyNum = 0;//需要补充的数量
    int curSuuplyNum = 0;//当前补充的之

    public bool moveComplete = false;
    public virtual void Start()
    {
        moveComplete = false;
        needSuuplyNum = 0;
        curSuuplyNum = 0;
        for (int i = 0; i < dragList.Count; i++)
        {
            // Each drag item reports its drag state through ShowSelectBox, which toggles the
            // highlight on every drop slot.
            dragList[i].OnOperation = ShowSelectBox;
        }


        for (int i = 0; i < btnList.Count; i++)
        {
            // Copying the loop variable gives each listener its own index. Without the copy, every
            // lambda would capture the single shared for-loop variable.
            int index = i;

            btnList[i].onClick.AddListener(() =>
            {
                OnClickNum(index);
            });
        }

        for (int i = 0; i < dropList.Count; i++)
        {
            dropList[i].OnDropComplete = OnDropComplete;
        }
    }

    void OnClickNum(int index)
    {
        // The operation is reported even when the click is then ignored.
        Operation();
        // Clicks are ignored before the entry movement finishes and after a correct answer, since
        // moveComplete is false in both cases.
        if (!moveComplete)
        {
            return;
        }
        if (curNumList[index] == needClickNum)
        {
            // The flag is cleared at once so further clicks are ignored while the effect and pulse
            // play.
            moveComplete = false;
            Debug.Log("正确" + needClickNum);
            effectList[index].gameObject.SetActive(true);
            effectList[index].Initialize(true);
            // The effect plays once and hides itself when its Spine track completes.
            effectList[index].AnimationState.SetAnimation(1, "stand", false).Complete += (TrackEntry tackEntry) =>
            {

                effectList[index].gameObject.SetActive(false);
            };
            string[] s = new string[] { "clever", "Awesome" };
            // The integer Random.Range excludes its upper bound, so r is 0 or 1 and picks one of
            // the two praise clips.
            int r = Random.Range(0, 2);
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { s[r] }, SoundType.Scene);//播放夸赞
            NumScale(index);
        }
        else
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "error" }, SoundType.Scene);
            btnList[index].transform.DOShakePosition(1, new Vector3(10, 10, 0), 10, 90);
        }
    }

    //数字按钮缩放
    void NumScale(int index)
    {

        // Pulses the chosen button up to 1.5 and back, taking one second in total, then ends the
        // round through EndMove.
        btnList[index].transform.DOScale(new Vector3(1.5f, 1.5f, 1), 0.5f).OnComplete(() =>
        {
            btnList[index].transform.DOScale(new Vector3(1f, 1f, 1), 0.5f).OnComplete(() =>
            {

                EndMove();
            });
        });

    }
    void Update()
    {

    }

    public virtual void Init()
    {

    }

    public virtual void StartMove()
    {
        moveComplete = false;
    }

    /// <summary>
    /// 显示数字模型
    /// </summary>
    public void ShowNum()
    {

        for (int i = 0; i < dragList.Count; i++)
        {
            dragList[i].MoveAnim();
        }
    }

    public virtual void EndMove()
    {

    }

    /// <summary>
    /// 设置点击的数字
    /// </summary>
    /// <param name="numList"></param>
    public void SetClickNum(List<int> numList, int clickNum)
    {
        needClickNum = clickNum;
        if (curNumList == null)
        {
            curNumList = new List<int>();
        }
        curNumList.Clear();
        for (int i = 0; i < numList.Count; i++)
        {
            // Sprites are indexed by the number minus 6, so number 8 uses spriteList[2]. Button i
            // shows numList[i], and curNumList keeps the same order for OnClickNum's comparison.
            btnSprite[i].sprite = spriteList[numList[i] - 6];
            curNumList.Add(numList[i]);
        }
    }

    /// <summary>
    /// 设置需要补充的数量
    /// </summary>
    /// <param name="numList"></param>
    public void SetSupplyNum(List<NumInfo> numList)
    {
        // Both counters restart for each question.
        needSuuplyNum = 0;
        curSuuplyNum = 0;
        for (int i = 0; i < numList.Count; i++)
        {
            dropList[i].image.sprite = spriteList[numList[i].num - 6];
            dropList[i].gameObject.SetActive(true);
            // A number marked supply gets a hidden image and isIn false, and is counted as needing
            // a drop. Given numbers get the opposite settings.
            dropList[i].image.gameObject.SetActive(!numList[i].supply);
            dropList[i].isIn = !numList[i].supply;
            dropList[i].num = numList[i].num;
            if (numList[i].supply)
            {
                needSuuplyNum++;
            }
        }
    }



    void OnDropComplete()
    {
        Operation();
        ShowSelectBox(false);
        curSuuplyNum++;

        // With two blanks, the first one filled plays a sound. The last one filled starts the
        // read-out instead.
        if (needSuuplyNum == 2 && curSuuplyNum == 1)
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "eliminate" }, SoundType.Scene);
        }
        // Once every blank is filled, the slots are read out in turn, starting from slot 0.
        if (needSuuplyNum == curSuuplyNum)
        {
            DropNumScale(0);
        }

    }

    void DropNumScale(int index)
    {
        // Plays the clip named after the slot's number, then pulses the slot. Each finished pulse
        // moves on to the next index.
        UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { dropList[index].num + "" }, SoundType.Scene);
        dropList[index].transform.DOScale(new Vector3(1.5f, 1.5f, 1), 0.5f).OnComplete(() =>
        {
            dropList[index].transform.DOScale(new Vector3(1f, 1f, 1), 0.5f).OnComplete(() =>
           {
               index++;
               // The chain stops after index 2, so slots 0, 1 and 2 are read out in turn before
               // EndMove runs.
               if (index == 3)
               {
                   EndMove();
               }
               else
               {
                   DropNumScale(index);
               }
           });
        });

    }

    public void SetCurLv(int lv)
    {
        // Level 3 and above switches from buttons to drag and drop. For example, lv 2 shows the
        // buttons and hides the drag items and slots, and lv 3 does the reverse.
        bool b = false;
        if (lv >= 3)
        {
            b = true;
        }
        for (int i = 0; i < btnSprite.Count; i++)
        {
            btnSprite[i].gameObject.SetActive(!b);
        }
        for (int i = 0; i < dragList.Count; i++)
        {
            dragList[i].gameObject.SetActive(b);
        }

        for (int i = 0; i < dropList.Count; i++)
        {
            dropList[i].gameObject.SetActive(b);
        }
    }
    void ShowSelectBox(bool active)
    {
        // The drag state is reported as an operation before every slot highlight is toggled.
        Operation();
        for (int i = 0; i < dropList.Count; i++)
        {
            dropList[i].ShowSelect(active);
        }
    }

    void Operation()
    {
        if (OnClickOperation != null)
        {
            OnClickOperation();
        }
    }
}
/// <summary>
/// One number of a question: num is the value shown, and supply marks a slot that starts empty and
/// counts toward the drops needed.
/// </summary>
public class NumInfo
{
    public int num;
    public bool supply;
}
