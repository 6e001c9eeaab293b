/*
 * Runs a five-level shape-matching game. ShowToyDrag fills every toyDrap slot with a distinct toy
 * index kept in boxToyList, and AddToyDrop shows the shadow of an unused box slot on a drop
 * target; SetDropOffset lays targets out and lists them in showToyDropList, whose positions are
 * the location indices. Each placement reported through OnToyPlaceComplete counts toward
 * needPlaceNum and may refill the emptied target; reaching the count plays a success animation and
 * starts the next level, or after level 5 opens the end panel. Begin must run before shadows are
 * shown, and boxToyList must be filled before AddToyDrop reads it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine;
using Spine.Unity;

/// <summary>
/// Links a toy's tag to its draggable sprite and its shadow sprite.
/// </summary>
[Serializable]
public class ToyInfo
{
    public int tag;
    public Sprite drapSprite;
    public Sprite dropSprite;
}

public class Level8 : SXBasePanel
{
    public List<ToyDrap> toyDrap;

    public List<ToyDrop> toyDrop;

    public List<ToyInfo> toyInfo;

    public Button button;

    public SkeletonGraphic skeletonGraphic;

    public DOTweenAnimation moveAnimation;

    public GameObject box;

    /// <summary>
    /// Indices into toyInfo shown in each toyDrap slot, distinct within a level.
    /// </summary>
    List<int> boxToyList = new List<int>();

    /// <summary>
    /// Box slots already used for a shadow, so no slot is picked twice while listed here.
    /// </summary>
    List<int> toyRandlist = new List<int>();

    /// <summary>
    /// Location indices whose target currently shows a shadow.
    /// </summary>
    List<int> locationList = new List<int>();

    List<ToyDrop> showToyDropList = new List<ToyDrop>();

    int showDropNum;

    int needPlaceNum;
    int curPlaceNum;

    Vector3 drop1Pos;
    Vector3 drop2Pos;

    public override void Start()
    {
        base.Start();
        UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "l08_begin" }, SoundType.Scene, false);
        for (int i = 0; i < toyDrop.Count; i++)
        {
            toyDrop[i].IsShadow(false);
            toyDrop[i].OnToyPlaceComplete = OnToyPlaceComplete;
        }

        // Original positions of the second and third targets, taken before any layout so
        // SetDropOffset can shift from and restore them.
        drop1Pos = toyDrop[1].gameObject.transform.localPosition;
        drop2Pos = toyDrop[2].gameObject.transform.localPosition;

        Begin();
        // Shadows are shown later, in StartAnimComplete.
        ShowToyDrag();
    }

    public override void StartAnimComplete()
    {
        base.StartAnimComplete();
        ShowToyDrop(showDropNum);
    }

    public override void OnRestart()
    {
        base.OnRestart();
        showDropNum = 0;
        curLv = 1;
        toyRandlist.Clear();
        locationList.Clear();
        Begin();
        curPlaceNum = 0;
        box.SetActive(true);
        skeletonGraphic.Initialize(true);
        // Resets the object moved by moveAnimation, since the end of level 5 restarts that tween.
        moveAnimation.gameObject.transform.localPosition = new Vector3(900, -237, 0);
        skeletonGraphic.AnimationState.SetAnimation(1, "stand", true);

        ShowToyDrag();
        ShowToyDrop(showDropNum);
    }

    void OnToyPlaceComplete(int tag, int locIndex)
    {
        curPlaceNum++;
        // Only a location still showing a shadow is hidden and released.
        if (locationList.Contains(locIndex))
        {
            showToyDropList[locIndex].IsShadow(false);
            locationList.Remove(locIndex);
        }

        if (curPlaceNum == needPlaceNum)
        {
            SetFillAmount(curLv);
            curLv++;
            // Levels 1 to 4 start the next level when the success animation ends; after level 5
            // the end panel opens at once while pull_car and the move tween run.
            if (curLv <= 5)
            {
                boxToyList.Clear();
                toyRandlist.Clear();
                locationList.Clear();
                UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "Cheer" }, SoundType.Scene, false);
                skeletonGraphic.AnimationState.SetAnimation(1, "Success_happy", false).Complete += delegate (TrackEntry trackEntry)
                {
                    UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "l08_q01" }, SoundType.Scene, true);
                    Begin();
                    curPlaceNum = 0;
                    ShowToyDrag();
                    ShowToyDrop(showDropNum);
                };
                return;
            }
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "Cheer" }, SoundType.Scene, false);
            skeletonGraphic.AnimationState.SetAnimation(1, "Success_happy", false).Complete += delegate (TrackEntry trackEntry)
            {
                UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "CarMove" }, SoundType.Effect, false);
                box.SetActive(false);
                skeletonGraphic.AnimationState.SetAnimation(1, "pull_car", true);
                moveAnimation.DORestart();
            };
            ShowEndPanel(gameObject.name, 8, "SmallList");
            return;
        }

        // Level 1 always refills its single target: three placements with one target need three
        // shadows in a row.
        if (curLv == 1)
        {
            AddToyDrop(locIndex);
        }
        else if (curLv == 2 || curLv == 3)
        {
            // Levels 2 and 3 refill until the last shown shadow covers the last placement; e.g.
            // level 2 shows 2, refills after placements 1 and 2 but not 3 (3 + 1 = 4), giving 4
            // shadows.
            if (curPlaceNum + 1 != needPlaceNum)
            {
                AddToyDrop(locIndex);
            }
        }
        else
        {
            // Levels 4 and 5 refill while the shadows still shown fall short of the remaining
            // placements, and also replace the box toy with the placed tag by one not already in
            // the box, freeing its slot in toyRandlist.
            if (curPlaceNum + locationList.Count != needPlaceNum)
            {
                for (int i = 0; i < boxToyList.Count; i++)
                {
                    if (toyInfo[boxToyList[i]].tag == tag)
                    {
                        toyRandlist.Remove(i);
                        int index = GetNum(boxToyList, 0, toyInfo.Count);
                        boxToyList[i] = index;
                        toyDrap[i].SetSprite(toyInfo[index].drapSprite, toyInfo[index].tag);
                        toyDrap[i].gameObject.SetActive(true);
                    }
                }

                AddToyDrop(locIndex);
            }
        }
    }

    void Begin()
    {
        skeletonGraphic.AnimationState.SetAnimation(1, "stand", true);
        // Levels outside 1 to 5 keep the previous counts.
        switch (curLv)
        {
            case 1:
                showDropNum = 1;
                needPlaceNum = 3;
                break;
            case 2:
                showDropNum = 2;
                needPlaceNum = 4;
                break;
            case 3:
                showDropNum = 2;
                needPlaceNum = 6;
                break;
            case 4:
                showDropNum = 3;
                needPlaceNum = 9;
                break;
            case 5:
                showDropNum = 3;
                needPlaceNum = 12;
                break;

        }
        SetDropOffset(showDropNum);

    }

    void ShowToyDrop(int showNum)
    {
        for (int i = 0; i < showNum; i++)
        {
            AddToyDrop(i);
        }
    }

    void AddToyDrop(int i)
    {
        locationList.Add(i);
        // The location index is passed to the target so a placement can report it back.
        int index = GetNum(toyRandlist, 0, boxToyList.Count);
        toyRandlist.Add(index);

        // Only level 1 names the shape aloud; its toys are limited to the first six, which
        // PlayShapSound covers.
        if (curLv == 1)
        {
            PlayShapSound(boxToyList[index]);
        }
        showToyDropList[i].SetShadow(toyInfo[boxToyList[index]].dropSprite, toyInfo[boxToyList[index]].tag, i);
        showToyDropList[i].gameObject.SetActive(true);
        showToyDropList[i].IsShadow(true);

    }

    void PlayShapSound(int index)
    {
        string str = "";
        // Indices other than 0 to 5 leave str empty.
        switch (index)
        {
            case 0:
                str = "l08_shape1";
                break;
            case 1:
                str = "l08_shape2";
                break;
            case 2:
                str = "l08_shape3";
                break;
            case 3:
                str = "l08_shape4";
                break;
            case 4:
                str = "l08_shape5";
                break;
            case 5:
                str = "l08_shape6";
                break;
        }
        UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { str }, SoundType.Scene, true);
    }

    void SetDropOffset(int showNum)
    {
        // Rebuilt so its order gives the location index: the single target, the two side targets,
        // or all three.
        showToyDropList.Clear();
        switch (showNum)
        {
            case 1:
                toyDrop[0].shadow.transform.localPosition = new Vector3(130, 150, 0);
                toyDrop[0].transform.localPosition = new Vector3(130, 150, 0);
                showToyDropList.Add(toyDrop[0]);
                break;
            case 2:
                // Shifts are relative to the original positions, so calling this twice in a row with
                // 2 gives the same layout.
                float x = drop1Pos.x;
                float y = drop1Pos.y;
                toyDrop[1].transform.localPosition = new Vector3(x + 50, y, 0);

                float x1 = drop2Pos.x;
                float y1 = drop2Pos.y;
                toyDrop[2].transform.localPosition = new Vector3(x1 - 50, y1, 0);
                toyDrop[1].SetOffset(50);
                toyDrop[2].SetOffset(-50);
                showToyDropList.Add(toyDrop[1]);
                showToyDropList.Add(toyDrop[2]);
                break;
            case 3:
                // With three targets the first moves up to (130, 320) and the side targets return
                // to their saved positions with no offset.
                toyDrop[0].shadow.transform.localPosition = new Vector3(130, 320, 0);
                toyDrop[0].transform.localPosition = new Vector3(130, 320, 0);
                toyDrop[1].transform.localPosition = drop1Pos;
                toyDrop[2].transform.localPosition = drop2Pos;

                toyDrop[1].SetOffset(0);
                toyDrop[2].SetOffset(0);
                showToyDropList.Add(toyDrop[0]);
                showToyDropList.Add(toyDrop[1]);
                showToyDropList.Add(toyDrop[2]);
                break;
        }
    }

    void ShowToyDrag()
    {
        boxToyList.Clear();
        // Level 1 draws only from the first six toys; the pool must hold at least as many toys as
        // there are toyDrap slots.
        int toyCount = toyInfo.Count;

        if (curLv == 1)
        {
            toyCount = 6;
        }
        for (int i = 0; i < toyDrap.Count; i++)
        {
            int index = GetNum(boxToyList, 0, toyCount);
            boxToyList.Add(index);
            toyDrap[i].SetSprite(toyInfo[index].drapSprite, toyInfo[index].tag);
            toyDrap[i].gameObject.SetActive(true);
        }
    }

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
