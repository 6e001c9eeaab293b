/*
 * Runs a three-stage grid puzzle whose stages are keyed by LogicType. Start maps each LogicType to
 * its lists of image slots, sprite sets, drag pieces and drop targets, and points every drop
 * target's OnDropComplete at DropComplete. Init lays out the current stage: it picks the cells
 * shown from the start and the column sprites, fills the grid, and gives each hidden cell's answer
 * sprite to a drag piece and a drop target. DropComplete pulses the finished cell and, after
 * enough drops, advances the stage and reruns Init, or opens the end panel after the last stage.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class LogicImage
{
    public Image vertical;
    public List<Image> horizontalImg;
    public List<Image> resultImg;
}

public class LogicLevelPanel : SXBasePanel
{
    public List<GameObject> frameList;
    public List<LogicInfo> logicSpr1List;
    public List<LogicInfo> logicSpr2List;
    public List<LogicInfo> logicSpr3List;

    public List<LogicImage> logicImg1List;
    public List<LogicImage> logicImg2List;
    public List<LogicImage> logicImg3List;

    public List<LogicDrag> logicDrag1List;
    public List<LogicDrag> logicDrag2List;
    public List<LogicDrag> logicDrag3List;

    public List<LogicDrop> logicDrop1List;
    public List<LogicDrop> logicDrop2List;
    public List<LogicDrop> logicDrop3List;

    public SkeletonGraphic passSG;

    /// <summary>
    /// Filled only in Start, because Dictionary.Add throws on a duplicate key and OnRestart reuses
    /// them.
    /// </summary>
    private Dictionary<LogicType, List<LogicImage>> logicImgDic = new Dictionary<LogicType, List<LogicImage>>();
    private Dictionary<LogicType, List<LogicInfo>> logicInfoDic = new Dictionary<LogicType, List<LogicInfo>>();
    private Dictionary<LogicType, List<LogicDrag>> logicDragDic = new Dictionary<LogicType, List<LogicDrag>>();
    private Dictionary<LogicType, List<LogicDrop>> logicDropDic = new Dictionary<LogicType, List<LogicDrop>>();

    private LogicType logicType = LogicType.T2x2;

    /// <summary>
    /// Counts finished drops in the current stage; it is cleared at each stage change.
    /// </summary>
    private int completeNum = 0;

    public override void Start()
    {
        base.Start();

        logicImgDic.Add(LogicType.T2x2, logicImg1List);
        logicImgDic.Add(LogicType.T2x3, logicImg2List);
        logicImgDic.Add(LogicType.T3x3, logicImg3List);

        logicInfoDic.Add(LogicType.T2x2, logicSpr1List);
        logicInfoDic.Add(LogicType.T2x3, logicSpr2List);
        logicInfoDic.Add(LogicType.T3x3, logicSpr3List);

        logicDragDic.Add(LogicType.T2x2, logicDrag1List);
        logicDragDic.Add(LogicType.T2x3, logicDrag2List);
        logicDragDic.Add(LogicType.T3x3, logicDrag3List);

        logicDropDic.Add(LogicType.T2x2, logicDrop1List);
        logicDropDic.Add(LogicType.T2x3, logicDrop2List);
        logicDropDic.Add(LogicType.T3x3, logicDrop3List);

        foreach (var item in logicDropDic)
        {
            for (int i = 0; i < item.Value.Count; i++)
            {
                item.Value[i].OnDropComplete = DropComplete;
            }
        }

        SoundManager.Instance.PlaySound("SXSounds", new string[] { "m04_begin" }, SoundType.Scene, false, null);

        Init();
    }

    public override void OnClickReturn()
    {
        base.OnClickReturn();
    }

    public override void OnRestart()
    {
        base.OnRestart();

        logicType = LogicType.T2x2;

        completeNum = 0;

        SoundManager.Instance.PlaySound("SXSounds", new string[] { "m04_begin" }, SoundType.Scene, false, null);

        Init();
    }

    void Update()
    {
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        Show();
        //获取素材和填充Drag
        List<LogicImage> logicImg = logicImgDic[logicType];
        List<LogicInfo> logicSpr = logicInfoDic[logicType];

        List<Vector2> vecList = new List<Vector2>();
        List<int> drIndexList = new List<int>();

        // vecList holds the (row, column) cells revealed from the start. drIndexList holds sprite
        // indices drawn from the first row's horizontal sprites, and column j uses the same index
        // in every row.
        switch (logicType)
        {
            case LogicType.T2x2:
                vecList.Add(Util.Random(0, logicImg.Count, vecList));
                drIndexList.Add(Util.Random(0, logicSpr[0].horizontalList.Count, drIndexList));
                drIndexList.Add(Util.Random(0, logicSpr[0].horizontalList.Count, drIndexList));
                break;
            case LogicType.T2x3:
                vecList.Add(Util.Random(0, 2, vecList));
                vecList.Add(Util.Random(0, 2, vecList));
                drIndexList.Add(Util.Random(0, logicSpr[0].horizontalList.Count, drIndexList));
                drIndexList.Add(Util.Random(0, logicSpr[0].horizontalList.Count, drIndexList));
                break;
            case LogicType.T3x3:
                vecList.Add(Util.Random(0, logicImg.Count, vecList));
                vecList.Add(Util.Random(0, logicImg.Count, vecList));
                vecList.Add(Util.Random(0, logicImg.Count, vecList));
                drIndexList.Add(Util.Random(0, logicSpr[0].horizontalList.Count, drIndexList));
                drIndexList.Add(Util.Random(0, logicSpr[0].horizontalList.Count, drIndexList));
                drIndexList.Add(Util.Random(0, logicSpr[0].horizontalList.Count, drIndexList));
                break;
        }

        // Sorting puts the chosen indices in ascending order across columns: draws 3 and 1 place
        // sprite 1 in column 0 and sprite 3 in column 1.
        drIndexList.Sort();

        // Both counters start at 1 because SetDragImg and SetDrop subtract 1 to index their lists.
        // dropIndex advances for every cell and dragIndex only for hidden cells, so each drag
        // piece gets the dropIndex of the cell it belongs to.
        int dragIndex = 1;
        int dropIndex = 1;
        for (int i = 0; i < logicImg.Count; i++)
        {
            Image vertical = logicImg[i].vertical;
            vertical.sprite = logicSpr[i].vertical;
            vertical.SetNativeSize();
            for (int j = 0; j < logicImg[i].horizontalImg.Count; j++)
            {
                Image horizontal = logicImg[i].horizontalImg[j];
                horizontal.sprite = logicSpr[i].horizontalList[drIndexList[j]];
                horizontal.SetNativeSize();
                Vector2 a = new Vector2(i, j);
                if (vecList.Contains(a))
                {
                    Image result = logicImg[i].resultImg[j];
                    // A revealed cell still takes a drop target, but with a null name, and shows
                    // its result sprite directly.
                    SetDrop(dropIndex, a, null);
                    result.gameObject.SetActive(true);
                    result.sprite = logicSpr[i].resultList[drIndexList[j]];
                }
                else
                {
                    logicImg[i].resultImg[j].gameObject.SetActive(false);
                    // Hidden cell: the answer sprite goes to the next drag piece, tagged with this
                    // cell's dropIndex, and the drop target receives the cell coordinate and the
                    // sprite's name.
                    SetDragImg(dragIndex, logicSpr[i].resultList[drIndexList[j]], dropIndex);
                    Vector2 vec = new Vector2(i, j);
                    SetDrop(dropIndex, vec, logicSpr[i].resultList[drIndexList[j]].name);
                    dragIndex++;
                }
                dropIndex++;
            }
        }
    }

    private void SetDragImg(int index, Sprite sprite, int dIndex)
    {
        logicDragDic[logicType][index - 1].SetImage(dIndex, sprite);
    }

    private void SetDrop(int index, Vector2 vector, string name)
    {
        logicDropDic[logicType][index - 1].SetInfo(index, vector, name);
    }

    /// <summary>
    /// Only the horizontal pulse carries the callback, so completeNum rises once per finished cell,
    /// about one second after the drop.
    /// </summary>
    private void DropComplete(Vector2 vector)
    {
        List<LogicImage> logicImg = logicImgDic[logicType];
        Scale(logicImg[(int)vector.x].vertical.gameObject);
        Scale(logicImg[(int)vector.x].horizontalImg[(int)vector.y].gameObject, () =>
        {
            completeNum++;
            switch (logicType)
            {
                case LogicType.T2x2:
                    // Each stage ends after a fixed count of finished drops: 3 here, then 4 and 6.
                    // Init runs only after logicType has changed, so it lays out the next stage.
                    if (completeNum == 3)
                    {
                        completeNum = 0;
                        logicType = LogicType.T2x3;
                        Changed();
                        Init();
                        SetProgress(0.2f);
                    }
                    break;
                case LogicType.T2x3:
                    if (completeNum == 4)
                    {
                        completeNum = 0;
                        logicType = LogicType.T3x3;
                        Changed();
                        Init();
                        SetProgress(0.6f);
                    }
                    break;
                case LogicType.T3x3:
                    if (completeNum == 6)
                    {
                        completeNum = 0;
                        SetProgress(1);
                        // Rebuilds the end-panel name from this object's name. For "Level4Panel",
                        // a is "Level4", b is "4", and the result is "Level4Panel" with level 4;
                        // int.Parse throws if that character is not a digit.
                        string a = this.gameObject.name.Substring(0, this.gameObject.name.Length - 5);
                        string b = a.Substring(a.Length - 1, 1);
                        ShowEndPanel(a.Substring(0, a.Length - 1) + int.Parse(b) + "Panel", int.Parse(b), "SmallList");
                    }
                    break;
            }
        });
    }

    private void Scale(GameObject go, Action action = null)
    {
        Vector3 scale = go.transform.localScale;
        // The float overload sets every axis from scale.x: 1 goes to 1.25 in 0.5 s and back to 1
        // in another 0.5 s, and only then is action run.
        go.transform.DOScale(scale.x + 0.25f, 0.5f).OnComplete(() =>
        {
            go.transform.DOScale(scale.x, 0.5f).OnComplete(() =>
            {
                if (action != null)
                {
                    action();
                }
            });
        });
    }

    //状态改变
    private void Changed()
    {
        passSG.gameObject.SetActive(true);
        passSG.Initialize(true);
        // Plays "stand" once on track 1 and hides the pass animation when that entry completes.
        passSG.AnimationState.SetAnimation(1, "stand", false).Complete += delegate
        {
            passSG.gameObject.SetActive(false);
        };
    }

    private void Show()
    {
        for (int i = 0; i < frameList.Count; i++)
        {
            // A frame stays active only if its list position equals the enum value of logicType,
            // so frameList order must follow the LogicType order.
            frameList[i].SetActive(i == (int)logicType);
        }
    }
}
