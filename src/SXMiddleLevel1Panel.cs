/*
 * Runs a five-round missing-number game. Each round shows three numbers in a step-1 or step-2
 * sequence, hides one behind a pulsing symbol and offers three answer buttons. Init sets up a
 * round, and OnClickNum takes answers, blocking repeats through answered. A correct answer chains
 * NumTwinkle into EndNumSacle, which raises completeNum and, after the rocket flies, starts
 * another round or opens the end panel after the fifth.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ML1Number
{
    public GameObject effectImg;
    public GameObject symbolImg;
    public Number number;
}

public class MiddleLevel1Panel : SXBasePanel
{
    public List<GameObject> numObjList;
    public List<ML1Number> mlNumList;
    public List<Sprite> sprNumList;
    public List<GameObject> numList;
    public GameObject frameObj;
    public SkeletonGraphic rocketSG;

    private int symbolIndex;
    private int selectIndex;
    private int completeNum;
    private bool answered;

    public override void Start()
    {
        base.Start();

        for (int i = 0; i < numList.Count; i++)
        {
            // Copying i into index gives each listener its own button number. The listeners are
            // added only in Start, so OnRestart does not duplicate them.
            int index = i;
            numList[i].GetComponent<Button>().onClick.AddListener(() => { OnClickNum(index); });
        }

        Init();
    }

    public override void OnClickReturn()
    {
        base.OnClickReturn();
    }

    public override void OnRestart()
    {
        base.OnRestart();

        completeNum = 0;

        Init();
    }

    private void Init()
    {
        SoundManager.Instance.PlaySound("SXSounds", new string[] { "m01_begin" }, SoundType.Scene, true, null);
        answered = false;

        rocketSG.AnimationState.SetAnimation(1, "came", false).Complete += delegate
        {
            rocketSG.AnimationState.SetAnimation(1, "stand", true);
        };


        List<int> temp = new List<int>();
        // Random.Range on ints excludes the maximum. Step 1 starts from 11 to 17, so the top value
        // is at most 19; step 2 starts from 11 to 16, so the top is at most 20. For example, 13
        // gives 13, 15, 17.
        int n = Random.Range(0, 2);
        if (n == 0)
        {
            n = Random.Range(11, 18);
            temp.Add(n);
            temp.Add(n + 1);
            temp.Add(n + 2);
        }
        else
        {
            n = Random.Range(11, 17);
            temp.Add(n);
            temp.Add(n + 2);
            temp.Add(n + 4);
        }
        //选择特殊数字位置
        int index = Random.Range(0, 3);
        symbolIndex = index;
        mlNumList[index].symbolImg.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        SymbolScale(mlNumList[index].symbolImg.GetComponent<Image>());
        mlNumList[index].symbolImg.SetActive(true);
        mlNumList[index].number.gameObject.SetActive(false);

        for (int i = 0; i < mlNumList.Count; i++)
        {
            mlNumList[i].effectImg.transform.localScale = new Vector3(0, 0, 1);
            mlNumList[i].symbolImg.SetActive(i == index);
            mlNumList[i].number.gameObject.SetActive(i != index);
            mlNumList[i].number.SetNumInfo(sprNumList, temp[i]);
        }
        //按钮赋值

        //选择正确选项
        selectIndex = Random.Range(0, 3);
        // The correct value goes to a random button. Each wrong value comes from Util.Random over
        // 11 to 21, given a list that holds the correct value and every wrong value already drawn.
        numList[selectIndex].GetComponent<Number>().SetNumInfo(sprNumList, temp[index]);
        //错误选项赋值
        List<int> erroTempList = new List<int>();
        erroTempList.Add(temp[index]);
        for (int i = 0; i < numList.Count; i++)
        {
            // Brings back buttons hidden by wrong answers in the previous round.
            numList[i].SetActive(true);
            if (i != selectIndex)
            {
                int n1 = Util.Random(11, 21, erroTempList);
                erroTempList.Add(n1);
                numList[i].GetComponent<Number>().SetNumInfo(sprNumList, n1);
            }
        }

        StartCoroutine(StartNumSacle());
    }



    private void SymbolScale(Image image)
    {
        image.DOFade(0.5f, 1f);
        image.transform.DOScale(new Vector3(1, 1, 1), 1f).OnComplete(delegate {
            image.DOFade(1f, 1f);
            image.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 1f).OnComplete(() =>
            {
                SymbolScale(image);
            });
        });
    }

    void Update()
    {
    }

    private void OnClickNum(int index)
    {
        if (answered)
        {
            return;
        }
        if (index == selectIndex)
        {
            answered = true;
            SoundManager.Instance.PlaySound("SXSounds", new string[] { "se_right" }, SoundType.Scene, false, null);
            mlNumList[symbolIndex].symbolImg.SetActive(false);
            mlNumList[symbolIndex].number.gameObject.SetActive(true);
            // The frame slides out to the left and then jumps to the right side, where the next
            // round's StartNumSacle slides it in.
            frameObj.transform.DOLocalMoveX(-1800, 0.5f).OnComplete(() =>
            {
                frameObj.transform.localPosition = new Vector3(1800, -441, 0);
            });
            StartCoroutine(NumTwinkle());
        }
        else
        {
            SoundManager.Instance.PlaySound("SXSounds", new string[] { "se_wrong" }, SoundType.Scene, false, null);
            // A wrong button is removed, so each miss leaves fewer choices.
            numList[index].SetActive(false);
        }
    }

    private IEnumerator NumTwinkle()
    {
        SoundManager.Instance.PlaySound("SXSounds", new string[] { "sem01_countdown" }, SoundType.Effect, false, null);
        for (int i = 0; i < mlNumList.Count; i++)
        {
            mlNumList[i].effectImg.transform.DOScale(new Vector3(1, 1, 1), 0.33f);
            yield return new WaitForSeconds(0.33f);
        }

        StartCoroutine(EndNumSacle());
    }

    private IEnumerator StartNumSacle()
    {
        SoundManager.Instance.PlaySound("SXSounds", new string[] { "sem01_countdown" }, SoundType.Effect, false, null);
        // Scales the numObjList entries up one at a time, 0.33 s apart, then slides the frame in.
        for (int i = 0; i < numObjList.Count; i++)
        {
            numObjList[i].transform.DOScale(1, 0.33f);
            yield return new WaitForSeconds(0.33f);
        }

        frameObj.transform.DOLocalMoveX(-15, 0.33f);
    }

    private IEnumerator EndNumSacle()
    {
        SoundManager.Instance.PlaySound("SXSounds", new string[] { "sem01_countdown" }, SoundType.Effect, false, null);
        for (int i = 0; i < numObjList.Count; i++)
        {
            numObjList[i].transform.DOScale(0, 0.33f);
            yield return new WaitForSeconds(0.33f);
        }

        completeNum++;
        // After the third round, for example, progress is 3 / 5 = 0.6.
        SetProgress((float)completeNum / 5);

        SoundManager.Instance.PlaySound("SXSounds", new string[] { "sem01_rocket" }, SoundType.Operate, false, null);
        rocketSG.AnimationState.SetAnimation(1, "fly", false).Complete += delegate
        {
            // The round ends only when the fly animation completes; Init then begins the next
            // round and resets answered.
            if (completeNum == 5)
            {
                ShowEndPanel(gameObject.name, 1, "SmallList");
            }
            else
            {
                Init();
            }
        };
    }
}
