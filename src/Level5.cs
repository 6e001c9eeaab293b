/*
 * Runs a fishing addition game over five levels. Begin picks an unused target from 2 to 10 and
 * shows it as two addend sprites with a spoken sum. It places three fish carrying the target and
 * two distinct distractors. Clicking a fish calls Arrest, which aims and stretches the net, reels
 * the catch in and compares its number with needNum. A right catch plays a celebration, sends the
 * fish off through FishMove and, once the animation ends, DelayBegin advances curLv. A wrong catch
 * flies the fish back and re-enables clicking.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class Level5 : SXBasePanel
{
    public GameObject fishingNets;
    public List<Fish> fishList;
    public List<Sprite> numList;
    public List<Sprite> num1List;
    public Image num1Img;
    public Image num2Img;
    public Image fishImg;
    public Image moveFishImg;

    public SkeletonGraphic fishSkeleton;
    public SkeletonGraphic moveSkeleton;
    public SkeletonGraphic tigerSkeleton;
    public SkeletonGraphic bubbleSkeleton;
    public SkeletonGraphic waterSkeleton;
    public GameObject numPanel;
    /// <summary>
    /// Target of the current level, compared with the caught fish's selfNum.
    /// </summary>
    private int needNum;

    /// <summary>
    /// Targets used since the last restart; nine possible values from 2 to 10 cover the five
    /// levels.
    /// </summary>
    private List<int> resultList = new List<int>();
    private List<int> fishResult = new List<int>();

    private void Awake()
    {
        bubbleSkeleton.gameObject.SetActive(false);
    }

    public override void Start()
    {
        base.Start();
        for (int i = 0; i < fishList.Count; i++)
        {
            fishList[i].gameObject.SetActive(false);
            // Every fish calls Arrest when clicked.
            fishList[i].OnClickFish = Arrest;
        }

        SoundManager.Instance.PlaySound("SXSounds", new string[] { "l05_begin" }, SoundType.Scene);
        tigerSkeleton.AnimationState.SetAnimation(1, "stand", true);
        waterSkeleton.gameObject.SetActive(false);
        numPanel.gameObject.SetActive(false);
    }

    public override void StartAnimComplete()
    {
        base.StartAnimComplete();
        Begin();
    }

    public override void OnRestart()
    {
        base.OnRestart();
        resultList.Clear();
        fishResult.Clear();
        needNum = 0;
        curLv = 1;
        Begin();
    }

    /// <summary>
    /// The splash hides itself when its one-shot animation completes. The flying copy restarts at
    /// scale 1 and shrinks to 0 over 1 s while its tween and path play.
    /// </summary>
    private void FishMove()
    {
        waterSkeleton.gameObject.SetActive(true);
        waterSkeleton.AnimationState.SetAnimation(1,"stand",false).Complete += (trackEntry) => {
            waterSkeleton.gameObject.SetActive(false);
            
        };
        SoundManager.Instance.PlaySound("SXSounds", new string[] {"spray"},SoundType.Effect);
        fishImg.gameObject.SetActive(false);
        moveFishImg.transform.localScale=new Vector3(1,1,1);
        moveFishImg.gameObject.SetActive(true);
        moveFishImg.GetComponent<DOTweenAnimation>().DORestart(false);
        moveFishImg.GetComponent<DOTweenPath>().DORestart(false);
        moveFishImg.transform.DOScale(new Vector3(0, 0, 0), 1);
    }

    /// <summary>
    /// Public, not called in this class. It puts the flying copy back at (300,130,0), the same
    /// start point the wrong-catch path restores.
    /// </summary>
    public void MoveComplete()
    {
        moveFishImg.gameObject.SetActive(false);
        moveFishImg.transform.localPosition=new Vector3(300,130,0);
        moveFishImg.transform.localEulerAngles =new Vector3(0,0,0);
    }

    private void Begin()
    {
        // Re-enables the clicks that Arrest turned off.
        FishClick(true);
        tigerSkeleton.AnimationState.SetAnimation(1, "stand", true);
        bubbleSkeleton.gameObject.SetActive(false);
        numPanel.gameObject.SetActive(false);
        for (int i = 0; i < fishList.Count; i++)
        {
            fishList[i].gameObject.SetActive(false);
        }
        fishImg.gameObject.SetActive(false);
        moveFishImg.gameObject.SetActive(false);
        // Integer Random.Range excludes 11, so the target is 2 to 10.
        int result = GetNum(resultList, 2, 11);

        needNum = result;
        resultList.Add(result);
        List<int> num = GetAddNum(result);
        // Sprite index is value - 1; num1List holds the addend sprites and numList the fish number
        // sprites.
        num1Img.sprite = num1List[num[0] - 1];
        num2Img.sprite = num1List[num[1] - 1];
        List<int> temp = new List<int>();
        List<int> result1 = new List<int>();
        result1.Add(result);
        result1.Add(GetNum(result1, 1, 11));
        result1.Add(GetNum(result1, 1, 11));
        result1.Sort();
        // The first two fish take distinct slots 0 to 2 and the third takes slot 3 or 4, so
        // fishList needs at least five entries. Example: target 7 = 3+4 with sorted values [2,7,9]
        // and slots 1, 0, 4 puts 2 on fish 1, 7 on fish 0 and 9 on fish 4.
        for (int i = 0; i < 3; i++)
        {
            int num2 = 0;
            if (i < 2)
            {
                num2 = GetNum(temp, 0, 3);
            }
            else
            {
                num2 = GetNum(temp, 3, 5);
            }
            temp.Add(num2);
            Fish fish = fishList[num2];
            fish.gameObject.SetActive(true);
            fish.SetFishInfo(result1[i], result, numList[result1[i] - 1], i);

        }
        SoundManager.Instance.PlaySound("SXSounds", new string[] { num[0].ToString(), "add", num[1].ToString(), "l05_result" }, SoundType.Scene, true);
        bubbleSkeleton.gameObject.SetActive(true);
        // The number panel appears only after the bubble's appear animation finishes.
        bubbleSkeleton.AnimationState.SetAnimation(1,"appear",false).Complete += (trackEntry) => {
            numPanel.gameObject.SetActive(true);
        };
    }

    private void Arrest(GameObject obj)
    {
        // Turns off clicks on every fish so only one catch plays at a time.
        SoundManager.Instance.ResetTime();
        FishClick(false);
        // FromToRotation turns the net's up axis onto the direction from the fish to the net.
        Vector3 u = Vector3.up;
        Vector3 d = fishingNets.transform.position - obj.transform.position;
        fishingNets.transform.rotation = Quaternion.FromToRotation(u, d);
        float distance = Vector3.Distance(fishingNets.transform.localPosition, obj.transform.localPosition);
        RectTransform r = fishingNets.GetComponent<RectTransform>();
        // Stretches the net's height to the local-space distance minus 200 over 1 s, then
        // processes the catch.
        r.DOSizeDelta(new Vector2(1, distance - 200), 1).OnComplete(delegate ()
        {
            obj.SetActive(false);

            SoundManager.Instance.PlaySound("SXSounds", new string[] { "eliminate" }, SoundType.Scene);
            fishImg.sprite = obj.GetComponent<Fish>().fishImg.sprite;
            // The flying copy takes the fish skeleton's scale so it matches the caught fish's
            // size.
            moveFishImg.transform.localScale = obj.GetComponent<Fish>().skeletonGraphic.transform.localScale;
            fishImg.SetNativeSize();
            fishImg.gameObject.SetActive(true);
            moveFishImg.sprite=fishImg.sprite;
            moveFishImg.SetNativeSize();
            r.DOLocalRotate(new Vector3(0, 0, 0), 1);

            //弹回去
            SoundManager.Instance.PlaySound("SXSounds",new string[]{"fishing"}, SoundType.Effect);
            tigerSkeleton.AnimationState.SetAnimation(1, "go_fishing", false);
            // Reels the net back to height 60; the answer is checked only after this tween ends.
            r.DOSizeDelta(new Vector2(1, 60), 1).OnComplete(() =>
            {
                Fish fish = obj.GetComponent<Fish>();
                if (fish.selfNum == needNum)
                {
                    // Integer Random.Range(1, 3) returns 1 or 2, so each celebration plays half
                    // the time.
                    if (Random.Range(1, 3) == 1)
                    {
                        SoundManager.Instance.PlaySound("SXSounds", new string[] { "laugh" }, SoundType.Operate);
                        tigerSkeleton.AnimationState.SetAnimation(1, "happy01", false).Complete += (trackEntry) =>
                        {
                            tigerSkeleton.AnimationState.SetAnimation(1, "stand", true);
                            // The next level starts only after the celebration and DelayBegin's 1
                            // s wait; clicks stay off until Begin.
                            StartCoroutine(DelayBegin());
                        };
                    }
                    else
                    {
                        SoundManager.Instance.PlaySound("SXSounds", new string[] { "Cheer" }, SoundType.Operate);
                        tigerSkeleton.AnimationState.SetAnimation(1, "success", false).Complete += (trackEntry) =>
                        {
                            tigerSkeleton.AnimationState.SetAnimation(1, "stand", true);
                            StartCoroutine(DelayBegin());
                        };
                    }

                    FishMove();
                }
                else
                {
                    SoundManager.Instance.PlaySound("SXSounds",new string[]{"no"},SoundType.Scene);
                    tigerSkeleton.AnimationState.SetAnimation(1, "wrong_fishing", false).Complete += (trackEntry) =>
                    {
                        tigerSkeleton.AnimationState.SetAnimation(1, "stand", true);
                    };
                    // On a wrong catch the copy flies back to the fish's world position in 1 s. It
                    // is then reset, fish.OnStart runs and clicks are turned back on so the player
                    // can try again.
                    fishImg.gameObject.SetActive(false);
                    moveFishImg.gameObject.SetActive(true);
                    SoundManager.Instance.PlaySound("SXSounds", new string[] { "spray" }, SoundType.Effect);
                    moveFishImg.gameObject.transform.DOMove(fish.gameObject.transform.position, 1).OnComplete(() =>
                    {
                        moveFishImg.gameObject.SetActive(false);
                        moveFishImg.gameObject.transform.localEulerAngles=Vector3.zero;
                        moveFishImg.gameObject.transform.localPosition = new Vector3(300, 130, 0);
                        fish.OnStart();
                        FishClick(true);

                    });
                }
            });
        });
    }


    IEnumerator DelayBegin()
    {
        // Progress is filled before the wait and curLv increments after it; finishing level 5
        // opens the end panel.
        SetFillAmount(curLv);
        yield return new WaitForSeconds(1);
        curLv++;
        if (curLv <= 5)
        {
            Begin();
        }
        else
        {
            ShowEndPanel(gameObject.name, 5, "SmallList");
        }
    }

    private void FishClick(bool click)
    {
        for (int i = 0; i < fishList.Count; i++)
        {
            fishList[i].isClick = click;
        }
    }

    /// <summary>
    /// Redraws over [min, max) until the value is not in list; list must leave a value free.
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
    /// Splits result (at least 2) into two addends from 1 to result-1 that add up to it.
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
    /// Redraws until num equals result - haveNum, which must lie in [min, max).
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
