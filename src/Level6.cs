/*
 * Runs a subtraction round game: each round picks a hidden answer, shows a two-number subtraction
 * whose difference equals it, and places three numbered pigs, one carrying the answer, in random
 * slots. Pigs report back through OnSelectNum and OnBeatPig, and a correct pick advances curLv and
 * starts the next round until the end panel opens. Mouse releases play a knock animation at the
 * pointer, gated by isClick and isBaet.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Spine;
using Spine.Unity;
using UnityEngine.UI;

public class Level6 : SXBasePanel
{
    public GameObject spoon;

    public List<HamsterPig> pigList;

    public List<Sprite> pigNum;

    public List<Sprite> subtractionNum;

    public Image num1Img;
    public Image num2Img;
    public SkeletonGraphic skeletonGraphic;
    /// <summary>
    /// Answers already used in this cycle, so Begin does not repeat one until the list is cleared.
    /// </summary>
    List<int> randResultList = new List<int>();

    public DOTweenAnimation upAnim;
    public DOTweenAnimation downAnim;

    bool isBaet;
    bool isEnd;
    bool isClick = true;
    /// <summary>
    /// isNull is true except while OnBeatPig calls Update, so a release handled by Unity's own
    /// Update call plays the error sound and the call made from OnBeatPig does not.
    /// </summary>
    bool isNull = true;

    private Camera mainCamera;

    public override void Start()
    {
        base.Start();
        mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "l06_begin" }, SoundType.Scene, false);
        for (int i = 0; i < pigList.Count; i++)
        {
            pigList[i].OnSelectNum = OnClickPig;
            pigList[i].OnBeatPig = OnBeatPig;
        }
        skeletonGraphic.gameObject.SetActive(false);
    }

    public override void OnClickReturn()
    {
        base.OnClickReturn();
        isBaet = false;
    }

    public override void OnRestart()
    {
        base.OnRestart();

        randResultList.Clear();
        isClick = true;
        isBaet = true;
        isNull = true;
        isEnd = false;
        curLv = 1;

        Begin();
    }

    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            if (isClick && isBaet)
            {
                UnitySingleton<SoundManager>.Instance.ResetTime();
                isBaet = false;
                skeletonGraphic.gameObject.SetActive(true);
                if (isNull)
                {
                    UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "error" }, SoundType.Scene, false);
                }

                // The pointer goes to world space and then into the spoon's local space, so the
                // knock appears under the cursor whatever the spoon's transform.
                Vector3 mp = mainCamera.ScreenToWorldPoint(Input.mousePosition);
                Vector2 menuPos = spoon.transform.InverseTransformPoint(mp);
                skeletonGraphic.transform.localPosition = menuPos;

                // When the non-looping knock ends, knocking is allowed again and the animation is
                // hidden.
                skeletonGraphic.AnimationState.SetAnimation(1, "knock", false).Complete += delegate (TrackEntry trackEntry)
                {
                    isBaet = true;
                    skeletonGraphic.gameObject.SetActive(false);
                };

            }
        }

    }

    public override void StartAnimComplete()
    {
        base.StartAnimComplete();
        Begin();

        upAnim.DORestart();
        downAnim.DORestart();

        isBaet = true;
    }

    void OnBeatPig(bool click)
    {
        if (isEnd)
        {
            return;
        }

        // isClick is assigned only after this Update call, so that knock still uses the previous
        // value.
        isNull = false;
        if (!click)
        {
            Update();
            isNull = true;
        }
        else
        {
            isNull = true;
        }

        SetPigBeat(click);
        isClick = click;
    }

    void SetPigBeat(bool beat)
    {
        for (int i = 0; i < pigList.Count; i++)
        {
            pigList[i].isBeat = beat;
        }
    }

    void OnClickPig()
    {
        SetFillAmount(curLv);
        isClick = true;
        SetPigBeat(true);
        curLv++;
        Debug.Log("Lv:" + curLv);
        if (curLv > totalLv)
        {
            Debug.Log("结束");
            isClick = false;
            ShowEndPanel(gameObject.name, 6, "SmallList");
            return;
        }

        isEnd = true;
        upAnim.DORestart();
        downAnim.DORestart();
        Begin();
    }

    void Begin()
    {
        isEnd = false;

        // Answers come from 1 to 9 with no repeats, so after nine rounds every value is used;
        // clearing at round 10 keeps GetNum from searching forever.
        if (curLv == 10)
        {
            randResultList.Clear();
        }
        int result = GetNum(randResultList, 1, 10);
        randResultList.Add(result);

        List<int> numList = GetSubtractionNum(result);
        num1Img.sprite = subtractionNum[numList[0] - 1];
        num2Img.sprite = subtractionNum[numList[1] - 1];

        UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new List<string> { numList[0].ToString(), "subtract", numList[1].ToString(), "l06_result" }.ToArray(), SoundType.Scene, true);


        // The answer plus two distinct distractors from 1 to 10, sorted so the shown pig with the
        // lowest list index gets the smallest number, e.g. 4, 9 and 2 become 2, 4, 9.
        List<int> results = new List<int>();
        results.Add(result);
        results.Add(GetNum(results, 1, 11));
        results.Add(GetNum(results, 1, 11));
        results.Sort();

        // This local list of three distinct slots from 0 to 6 hides the sprite field, which is why
        // the sprites are read through this.pigNum.
        List<int> pigNum = new List<int>();
        for (int i = 0; i < 3; i++)
        {
            pigNum.Add(GetNum(pigNum, 0, 7));
        }

        int temp = 0;
        for (int i = 0; i < pigList.Count; i++)
        {
            if (pigNum.Contains(i))
            {
                pigList[i].gameObject.SetActive(true);
                pigList[i].Move();
                // Number n uses sprite n - 1; the flag marks the pig that carries the answer.
                pigList[i].SetNumInfo(this.pigNum[results[temp] - 1], results[temp] == result);
                temp++;
            }
            else
            {
                pigList[i].gameObject.SetActive(false);
            }
        }
    }

    // 获取减法数字
    List<int> GetSubtractionNum(int result)
    {
        // The first number is drawn above the answer up to 10 and the second is their difference,
        // e.g. answer 3 and first number 7 give 4.
        List<int> list = new List<int>();
        int num1 = UnityEngine.Random.Range(result + 1, 11);
        int num2 = GetNum(result, num1, 1, 10);

        list.Add(num1);
        list.Add(num2);

        return list;
    }

    // 获取一个随机数
    int GetNum(int result, int haveNum, int min, int max)
    {
        // Redraws until haveNum - num equals result, which can end only if such a value lies in
        // [min, max); here the difference is always between 1 and 9.
        int num = UnityEngine.Random.Range(min, max);
        while (haveNum - num != result)
        {
            num = UnityEngine.Random.Range(min, max);
        }
        return num;
    }

    /// <summary>
    /// 获取随机数
    /// </summary>
    /// <param name="list">要保持的随机数</param>
    int GetNum(List<int> list, int min, int max)
    {
        // Redraws until the value is absent from list, so [min, max) must hold a value not in
        // list.
        int num = UnityEngine.Random.Range(min, max);
        while (list.Contains(num))
        {
            num = UnityEngine.Random.Range(min, max);
        }
        return num;
    }
}
