/*
 * Runs a pig addition game in rounds. Begin picks the numbers for the round, shows them as choices
 * on the doughnut (odd levels) or the fries (even levels), tells the pig which numbers it needs
 * and plays a voice prompt. When the Spine "appear" animation completes, SetNum passes the numbers
 * and the NumType layout to numAdd. The pig's OnComplete callback ends the round, fills the
 * progress for it and advances curLv. It then calls Begin again, or shows the end panel once curLv
 * passes totalLv.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

public class Level3 : SXBasePanel
{
    public NumAdd numAdd;
    public Doughnut doughnut;
    public Fries fries;
    public Pig pig;
    public DOTweenAnimation upAnim;
    public DOTweenAnimation downAnim;
    public SkeletonGraphic skeletonGraphic;
    /// <summary>
    /// Level-1 target. GetNum excludes its current value on the next draw; 0 lies outside the range
    /// 1 to 5, so after a restart nothing is excluded.
    /// </summary>
    private int equalNum;
    /// <summary>
    /// Layout passed to numAdd: Type0 on level 1, Type1 on levels 2 and 3, Type2 after that.
    /// </summary>
    private NumType curType;

    private List<int> result1List = new List<int>();
    /// <summary>
    /// Totals already used from level 4 on, so each of those levels gets a different total from 2
    /// to 5 until OnRestart clears the list.
    /// </summary>
    private List<int> result2List = new List<int>();
    /// <summary>
    /// Numbers numAdd shows: [target] on level 1, later [addend, addend, total].
    /// </summary>
    private List<int> numList = new List<int>();

    public override void Start()
    {
        base.Start();
        SoundManager.Instance.PlaySound("SXSounds", new string[] { "l03_begin" }, SoundType.Scene);
        skeletonGraphic.gameObject.SetActive(false);
        // The pig reports a finished round here, and every level advance goes through OnComplete.
        pig.OnComplete = OnComplete;
    }

    public override void StartAnimComplete()
    {
        base.StartAnimComplete();
        Begin();
    }

    public override void OnRestart()
    {
        base.OnRestart();
        // Clears the draw histories and resets the level before Begin, so a restart replays from
        // level 1 with fresh totals.
        result1List.Clear();
        result2List.Clear();
        curLv = 1;
        equalNum = 0;
        curType = NumType.Type0;
        Begin();
    }

    private void Begin()
    {
        // The numbers stay hidden until the appear animation completes and SetNum runs.
        numAdd.HideNum(); 
        Food food = new Food() ;
        string numText;
        string numText2;
        string numText3;
        string foodText;
        string foodText2;
        if (curLv % 2 == 1)
        {
            food = doughnut;
            doughnut.gameObject.SetActive(true);
            fries.gameObject.SetActive(false);
            numText = "l03_102";
            numText2 = "l03_203";
            numText3 = "l03_301";
            foodText = "l03_202";
            foodText2 = "l03_302";

        }
        else
        {
            food = fries;
            doughnut.gameObject.SetActive(false);
            fries.gameObject.SetActive(true);
            numText = "l03_103";
            numText2 = "l03_205";
            numText3 = "l03_304";
            foodText = "l03_204";
            foodText2 = "l03_305";
        }

        if (curLv < 2)
        {
            // Integer Random.Range excludes its max, so the target is 1 to 5.
            equalNum = GetNum(new List<int>() { equalNum}, 1, 6);
            int result = equalNum;

            List<int> towOrThreeNum = new List<int>() { result };
            numList.Clear();
            numList.Add(result);

            curType = NumType.Type0;
            skeletonGraphic.AnimationState.SetAnimation(1, "appear", false);
            skeletonGraphic.gameObject.SetActive(true);
            skeletonGraphic.AnimationState.Complete += SetNum;

            // Adds two more distinct values from 1 to 5, and sorting hides which one is the
            // answer. Example: target 3 could give [1,3,5].
            towOrThreeNum.Add(GetNum(towOrThreeNum, 1, 6));
            towOrThreeNum.Add(GetNum(towOrThreeNum, 1, 6));
            towOrThreeNum.Sort();

            food.SetNum(towOrThreeNum, result);
            pig.SetNeedNumList(new List<int>() { result }, curLv);

            List<string> textList = new List<string>() { "l03_000", "l03_101", result.ToString(), numText };
            SoundManager.Instance.PlaySound("SXSounds", textList.ToArray(), SoundType.Scene, true);

        }
        else if(curLv < 4)
        {
            // Totals from 2 to 5 are drawn without repeats across levels 2 and 3. result1List only
            // clears on restart.
            int result = GetNum(result1List, 2, 6);
            result1List.Add(result);

            // Example: result 4 may split into [1,3], so twoNum becomes [1,3,4] and the food
            // offers 4 plus two other values.
            List<int> twoNum = GetAddNum(result);
            twoNum.Add(result);
            List<int> threeOrFourNum = new List<int>() {twoNum[2] };
            threeOrFourNum.Add(GetNum(threeOrFourNum, 1, 6));
            threeOrFourNum.Add(GetNum(threeOrFourNum, 1, 6));
            threeOrFourNum.Sort();

            // In this branch SetNum is attached only to this track entry's Complete.
            skeletonGraphic.AnimationState.SetAnimation(1, "appear", false).Complete += SetNum;
            skeletonGraphic.gameObject.SetActive(true);

            numList = twoNum;
            curType = NumType.Type1;
            food.SetNum(threeOrFourNum, result);

            pig.SetNeedNumList(new List<int>() { result }, curLv);
            List<string> textList = new List<string>() { "l03_201", twoNum[0].ToString(), foodText, twoNum[1].ToString(), numText2 };
            SoundManager.Instance.PlaySound("SXSounds", textList.ToArray(), SoundType.Scene, true);
        }
        else
        {
            // From level 4 the pig needs both addends instead of the total.
            int num = GetNum(result2List, 2, 6);
            result2List.Add(num);

            List<int> twoNum = GetAddNum(num);
            twoNum.Add(num);

            List<int> threeNum = new List<int>();
            // The sum goes in first only so the distractor drawn next differs from it; RemoveAt(0)
            // then drops it. Example: 5 = 2+3 gives [5,2,3], the distractor is 1 or 4, and the
            // sorted choices are [1,2,3] or [2,3,4]. If 4 splits as 2+2, the choices hold 2 twice.
            threeNum.Add(twoNum[0] + twoNum[1]);
            threeNum.Add(twoNum[0]);
            threeNum.Add(twoNum[1]);
            threeNum.Add(GetNum(threeNum, 1, 6));
            threeNum.RemoveAt(0);
            threeNum.Sort();

            food.SetNum(threeNum, twoNum[1]);

            pig.SetNeedNumList(new List<int>() { twoNum[0], twoNum[1] }, curLv);
            skeletonGraphic.AnimationState.SetAnimation(1, "appear", false).Complete += SetNum;
            skeletonGraphic.gameObject.SetActive(true);
            numList = twoNum;
            curType = NumType.Type2;
            SoundManager.Instance.PlaySound("SXSounds", new string[] { numText3, num.ToString(), foodText2 }, SoundType.Scene, true);
        }
    }

    /// <summary>
    /// Spine callback. It ignores the entry and reads numList and curType when it fires, so Begin
    /// sets both before the animation ends.
    /// </summary>
    private void SetNum(TrackEntry entry)
    {
        numAdd.SetNumInfo(numList, curType);
    }

    /// <summary>
    ///本关卡完成
    /// </summary>
    private void OnComplete()
    {
        // Fills the progress bar for the level just finished before incrementing. If levels
        // remain, it restarts the up/down tweens and begins the next one.
        SetFillAmount(curLv);
        curLv++;
        if(curLv > totalLv)
        {
            ShowEndPanel(gameObject.name,3, "SmallList");

        }
        else
        {
            skeletonGraphic.gameObject.SetActive(false);
            upAnim.gameObject.SetActive(true);
            downAnim.gameObject.SetActive(true);
            upAnim.DORestart(false);
            downAnim.DORestart(false);
            Begin();
        }
    }

    /// <summary>
    /// Rejection sampling over [min, max): it redraws until the value is not in list, so list must
    /// leave at least one value in range free or the loop does not end.
    /// </summary>
    private int GetNum(List<int> list, int min, int max)
    {
        int num = UnityEngine.Random.Range(min, max);
        while (list.Contains(num))
        {
            num = UnityEngine.Random.Range(min, max);
        }
        return num;
    }

    /// <summary>
    /// The first addend is 1 to result-1, and the overload below retries the second until both add
    /// up to result, so result must be at least 2. Example: 5 with first addend 3 gives second
    /// addend 2.
    /// </summary>
    private List<int> GetAddNum(int result)
    {
        List<int> num = new List<int>();
        int num1 = UnityEngine.Random.Range(1, result);
        int num2 = GetNum(result, num1, 1, result);

        num.Add(num1);
        num.Add(num2);

        return num;
    }

    /// <summary>
    /// Redraws until num equals result - haveNum; that value must lie in [min, max) for the loop to
    /// end.
    /// </summary>
    private int GetNum(int result, int haveNum, int min, int max)
    {
        int num = UnityEngine.Random.Range(min, max);
        while (num + haveNum != result)
        {
            num = UnityEngine.Random.Range(min, max);
        }
        return num;
    }

}
