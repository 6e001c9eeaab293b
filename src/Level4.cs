/*
 * Runs a tiger photo game over five levels. Begin draws a start number and a sum from 6 to 10,
 * hands them to tigerDrop and resets the draggable tigers. It shows the sum as one number sprite
 * or, from level 5, as two addend sprites, with a matching voice prompt. When tigerDrop reports
 * completion, OnComplete praises the player, advances curLv and restarts the camera tween.
 * CameraMoveComplete then plays the photo animation, and ShowLight flashes, shows the picture and
 * starts the next level, or shows the end panel once curLv passes 5.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class Level4 : SXBasePanel
{
    public TigerDrop tigerDrop;
    public List<GameObject> tigerDragList;
    public List<Sprite> bgList;
    public Image bgImage;
    public List<Sprite> selfList;
    public Image selfImg;
    public GameObject lightImage;
    public GameObject cameraImage;
    public GameObject selfImage;
    public GameObject fly;
    public GameObject numGroup;
    public Image num1Img;
    public Image num2Img;
    public Image numImg;
    public List<Sprite> numSpriteList;
    public SkeletonGraphic skeletonGraphic;


    public GameObject box;


    /// <summary>
    /// Sums already used. Five levels use up all five possible sums, 6 to 10.
    /// </summary>
    private List<int> randList = new List<int>();

    public override void Start()
    {
        base.Start();

        SoundManager.Instance.PlaySound("SXSounds", new string[] { "l04_begin" }, SoundType.Scene);
        tigerDrop.OnComplete = OnComplete;
        box.SetActive(false);
        for (int i = 0; i < tigerDragList.Count; i++)
        {
            // Each TigerDrag reports drag state changes through OnOperate.
            tigerDragList[i].GetComponent<TigerDrag>().OnOperate = OnOperate;
        }
    }

    public override void StartAnimComplete()
    {
        base.StartAnimComplete();
        Begin();
    }

    public override void OnRestart()
    {
        base.OnRestart();
        curLv = 1;
        randList.Clear();
        Begin();
    }

    /// <summary>
    /// Shows or hides box according to the drag state and calls SoundManager.ResetTime on every
    /// change.
    /// </summary>
    private void OnOperate(bool active)
    {
        box.SetActive(active);
        SoundManager.Instance.ResetTime();
    }

    private void Begin()
    {
        // curLv % 2 picks entry 1 on odd levels and entry 0 on even levels; fly is shown only on
        // odd levels.
        bgImage.sprite = bgList[curLv % 2];
        selfImg.sprite = selfList[curLv % 2];
        fly.SetActive(curLv % 2 == 1);

        // The history is cleared before a sixth draw, because with all five sums used RandNumList
        // would keep redrawing.
        if (curLv == 6)
        {
            randList.Clear();
        }
        // numResult is [start, sum]; for example 4 and 3 give [4,7].
        List<int> numResult = RandNumList(randList);
        randList.Add(numResult[1]);
        tigerDrop.SetNum(numResult[0], numResult[1]);
        for (int i = 0; i < tigerDragList.Count; i++)
        {
            tigerDragList[i].SetActive(true);
            tigerDragList[i].GetComponent<TigerDrag>().ResetPosition();
        }


        if (curLv < 3)
        {
            // Sprite index is value - 1, so numSpriteList needs at least 10 entries to cover sums
            // up to 10.
            numImg.sprite = numSpriteList[numResult[1]- 1];
            numImg.gameObject.SetActive(true);
            numGroup.SetActive(false);
            SoundManager.Instance.PlaySound("SXSounds", new string[] { "l04_101", numResult[1].ToString(), "l04_102" ,numResult[0].ToString(),"l04_103"}, SoundType.Scene, true);
        }
        else if (curLv < 5)
        {
            numImg.sprite = numSpriteList[numResult[1] - 1];
            numImg.gameObject.SetActive(true);
            numGroup.SetActive(false);
            SoundManager.Instance.PlaySound("SXSounds", new string[] { "l04_101", numResult[1].ToString(), "l04_201" }, SoundType.Scene, true);
        }
        else 
        {
            // From level 5 the sum is spoken and shown as two addends, for example 7 as 3 and 4
            // (sprite indices 2 and 3).
            List<int> num = GetAddNum(numResult[1]);
            num1Img.sprite = numSpriteList[num[0]-1];
            num2Img.sprite = numSpriteList[num[1]-1];
            numImg.gameObject.SetActive(false);
            numGroup.SetActive(true);
            SoundManager.Instance.PlaySound("SXSounds", new string[] { "l04_301", num[0].ToString(), "l04_302" ,num[1].ToString(),"l04_303"}, SoundType.Scene, true);
        }
    }

    /// <summary>
    /// Public entry for when the camera has moved in; it is not called in this class. ShowLight
    /// finishes the sequence it starts.
    /// </summary>
    public void CameraMoveComplete()
    {
        skeletonGraphic.AnimationState.SetAnimation(1, "take_picture", false);
        tigerDrop.AllCamera();
        StartCoroutine(ShowLight());
    }

    /// <summary>
    /// After 1 s the flash shows for 1 s. The picture then grows to full scale over 1 s while the
    /// camera is parked at y -1242. After 2 s the picture is reset to scale 0 so the next DOScale
    /// grows it again. curLv was already incremented in OnComplete, so curLv &gt; 5 means the fifth
    /// level is done.
    /// </summary>
    IEnumerator ShowLight()
    {
        yield return new WaitForSeconds(1);
        lightImage.SetActive(true);
        SoundManager.Instance.PlaySound("SXSounds", new string[] { "Photograph" }, SoundType.Effect);
        yield return new WaitForSeconds(1);
        lightImage.SetActive(false);
        cameraImage.SetActive(false);
        selfImage.SetActive(true);
        Tweener tweener = selfImage.transform.DOScale(new Vector3(1, 1, 1), 1);
        cameraImage.transform.localPosition = new Vector3(0, -1242, 0);
        yield return new WaitForSeconds(2);
        selfImage.transform.localScale = new Vector3(0, 0, 0);
        selfImage.SetActive(false);
        if (curLv > 5)
        {
            ShowEndPanel(gameObject.name, 4, "SmallList");
        }
        else
        {
            Begin();

        }
    }

    /// <summary>
    ///本关卡完成
    /// </summary>
    private void OnComplete()
    {
        // Integer Random.Range(0, 2) returns 0 or 1, so each praise is equally likely.
        string text = new string[] { "clever", "Awesome" }[Random.Range(0, 2)];
        SoundManager.Instance.PlaySound("SXSounds", new string[] { text }, SoundType.Scene);

        SetFillAmount(curLv);
        curLv++;
        for (int i = 0; i < tigerDragList.Count; i++)
        {
            tigerDragList[i].gameObject.SetActive(false);
        }
        cameraImage.SetActive(true);
        cameraImage.GetComponent<DOTweenAnimation>().DORestart(false);
        
    }

    /// <summary>
    /// Draws from [min, max) until greater &lt;= haveNum + num &lt;= lessNum.
    /// </summary>
    private int GetNum(int haveNum, int greater, int lessNum, int min, int max)
    {
        int num = Random.Range(min, max);
        while (greater > haveNum + num || haveNum + num > lessNum)
        {
            num = Random.Range(min, max);
        }
        return num;
    }

    private List<int> GetAddNum(int result)
    {
        List<int> num = new List<int>();
        int num1 = Random.Range(1, result);
        // Same split as the other levels: the second addend is redrawn until the two add up to
        // result, which must be at least 2.
        int num2 = GetNumResult(result, num1, 1, result);

        num.Add(num1);
        num.Add(num2);

        return num;
    }

    /// <summary>
    /// Redraws until num equals result - haveNum; that value must lie in [min, max).
    /// </summary>
    private int GetNumResult(int result, int haveNum, int min, int max)
    {
        int num = Random.Range(min, max);
        while (num + haveNum != result)
        {
            num = Random.Range(min, max);
        }
        return num;
    }

    private int GetNum(List<int> list, int min, int max)
    {
        int num = Random.Range(min, max);
        while (list.Contains(num))
        {
            num = Random.Range(min, max);
        }
        return num;
    }

    /// <summary>
    /// num1 is 1 to 9 and num2 is 1 to 6 with a sum from 6 to 10; every num1 has a valid num2 (9
    /// needs 1, 1 needs 5 or 6). The pair is redrawn until the sum is not in list, and the method
    /// returns [num1, sum].
    /// </summary>
    private List<int> RandNumList(List<int> list)
    {
        int num1 = Random.Range(1, 10);
        int num2 = GetNum(num1, 6, 10, 1, 7);
        while (list.Contains(num1 + num2))
        {
            num1 = Random.Range(1, 10);
            num2 = GetNum(num1, 6, 10, 1, 7);
        }

        List<int> num = new List<int>();
        num.Add(num1);
        num.Add(num1 + num2);
        return num;
    }
}
