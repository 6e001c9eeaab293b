/*
 * Runs a pattern-completion level in which a rabbit hops along a row of top stumps whose shapes
 * repeat in a pattern, with one or two stumps removed as gaps. At a gap, two shape choices rise
 * among the down stumps. Picking one through the Stump callbacks fills the earliest gap, and the
 * rabbit retries that jump. A matching shape lets the rabbit chain jumps to the end of the row and
 * advance the level. A wrong one sinks the stump, drops the rabbit to a crocodile and offers
 * choices again. Begin must set curRandList before BeginJump runs for each level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using Spine;
using Spine.Unity;
using LitFramework;

public class Level9 : SXBasePanel
{
    /// <summary>
    /// Letters name the repeating shape pattern over six top stumps, one letter per distinct shape.
    /// NONE makes GetTypeNum return an empty list.
    /// </summary>
    private enum StumpType
    {
        NONE,
        ABABAB,
        AABAAB,
        ABBABB,
        ABCABC,
    }
    /// <summary>
    /// Row the rabbit crosses. An entry whose selfIndex is -1 is a gap set by Begin, where
    /// BeginJump stops and offers choices.
    /// </summary>
    public List<Stump> topStumpList;
    /// <summary>
    /// Choice stumps whose callbacks are wired in Start. RandShowStump picks slots 0 to 5, so at
    /// least six are needed.
    /// </summary>
    public List<Stump> downStumpList;
    /// <summary>
    /// Sprites indexed by shape number. GetTypeNum and RandShowStump draw numbers 0 to 2, so at
    /// least three entries are needed.
    /// </summary>
    public List<Sprite> shapeList;
    public Image rabbit;
    public DOTweenPath rabbitTweenPath;
    public SkeletonGraphic rabbitSkeleton;
    public GameObject crovodile;
    /// <summary>
    /// Call counter for RandShowStump: choices appear only when it reaches 2, so callers preset it
    /// to 1 to spawn at once.
    /// </summary>
    private int showNum;
    /// <summary>
    /// Index of the top stump the rabbit is jumping to. BeginJump increments it before checking, so
    /// 0 means the rabbit stands on the first stump.
    /// </summary>
    private int rabbitIndex =0;
    /// <summary>
    /// Set when the player picks a choice. It lets BeginJump tell a wrong pick, which causes a
    /// fall, from a plain mismatch, which only offers choices again.
    /// </summary>
    private bool isSelect;
    public DOTweenAnimation upAnimation;
    public DOTweenAnimation downAnimation;

    public GameObject endImage;
    public GameObject endRabbit;
    public SkeletonGraphic skeletonGraphicJump;
    public SkeletonGraphic skeletonGraphicLand;
    public SkeletonGraphic skeletonGraphicCrovodile;
    public SkeletonGraphic skeletonGraphicWater;
    public List<GameObject> topWater;
    public List<GameObject> downWater;
    /// <summary>
    /// World position captured in Start; Begin returns the rabbit here at every level.
    /// </summary>
    private Vector3 rabbitPos;
    public GameObject stumpPanel; //跳板面板

    /// <summary>
    /// Local position before a failed jump, restored by Restrat so the rabbit reappears where it
    /// stood.
    /// </summary>
    private Vector3 failVector;
    public override void Start()
    {
        base.Start();
        for (int i = 0; i < downStumpList.Count; i++)
        {
            downStumpList[i].OnRandStump = RandShowStump;
            downStumpList[i].OnSelectStump = SelectStump;
        }

        SoundManager.Instance.PlaySound("SXSounds", new string[] { "l09_begin" }, SoundType.Scene);

        rabbitSkeleton.AnimationState.SetAnimation(1, "stand", true);
        rabbitPos = rabbit.transform.position;

        targetList = new List<int>()
        { -852, -511, -174, 168, 505, 850 };

        skeletonGraphicWater.gameObject.SetActive(false);


        Begin();
    }


    /// <summary>
    /// 返回跳跃路径的两个坐标
    /// </summary>
    private Vector3[] GetPos()
    {
        // Path in the rabbit's local space: an apex 150 right and 100 up, then a landing 340 right
        // and 5 down. From (-852, 0) the points are (-702, 100) and (-512, -5).
        Vector3 pos = rabbit.transform.localPosition;

        stumpPanel.transform.TransformPoint(pos);
        Debug.Log("V:::::" + pos);
        return new Vector3[]{new Vector3(pos.x + 150, pos.y + 100, 0), new Vector3(pos.x + 340, pos.y - 5, 0)};

    }

    /// <summary>
    /// Same two offsets as GetPos, but built from the world position and returned as a list.
    /// </summary>
    private List<Vector3> GetPosList()
    {
        Vector3 pos = rabbit.transform.position;

        List<Vector3> posList = new List<Vector3>();

        posList.Add(new Vector3(pos.x + 150, pos.y + 100, 0));
        posList.Add(new Vector3(pos.x + 340, pos.y-5, 0));

        return posList;
    }

    /// <summary>
    /// 小兔子开始出场动画播放完毕之后开始回调
    /// </summary>
    public override void StartAnimComplete()
    {
        base.StartAnimComplete();
        SoundManager.Instance.PlaySound("SXSounds", new string[] { "l09_q01" }, SoundType.Scene, true);
        BeginJump();
    }

    /// <summary>
    /// Restores level-1 state before starting again. The rabbit is reattached to stumpPanel because
    /// a gap or failure leaves it parented to a stump.
    /// </summary>
    public override void OnRestart()
    {
        base.OnRestart();
        endImage.SetActive(false);
        curLv = 1;
        rabbitIndex = 0;
        isSelect = false;
        rabbit.transform.parent = stumpPanel.transform;
        SoundManager.Instance.PlaySound("SXSounds", new string[] { "l09_q01" }, SoundType.Scene, true);
        Begin();
        BeginJump();
    }

    private void Begin()
    {
        upAnimation.DORestart();
        downAnimation.DORestart();
        rabbit.transform.position = rabbitPos;

        StumpType type = StumpType.NONE;
        List<int> errorIndex = new List<int>();
        errorIndex.Clear();

        // Random.Range with ints excludes the max, so Range(1, 6) gives 1 to 5 and stump 0, where
        // the rabbit starts, is never a gap.
        switch (curLv)
        {
            case 1:
                type = StumpType.ABABAB;
                errorIndex.Add(UnityEngine.Random.Range(1, 6));
                break;
            case 2:
                if (UnityEngine.Random.Range(1, 3) == 1)
                {
                    type = StumpType.AABAAB;
                }
                else
                {
                    type = StumpType.ABBABB;
                }
                errorIndex.Add(UnityEngine.Random.Range(1, 6));
                break;
            case 3:
                type = StumpType.ABABAB;
                // Two distinct gaps among 1 to 5, since GetNum rejects values already in
                // errorIndex.
                errorIndex.Add(GetNum(errorIndex, 1, 6));
                errorIndex.Add(GetNum(errorIndex, 1, 6));
                break;
            case 4:
                if (UnityEngine.Random.Range(1, 3) == 1)
                {
                    type = StumpType.AABAAB;
                }
                else
                {
                    type = StumpType.ABBABB;
                }
                // One gap in 1 to 3 and one in 4 to 5 (Range(1, 3) is 1 or 2, plus 3), so each
                // half of the pattern loses one stump.
                errorIndex.Add(GetNum(errorIndex, 1, 4));
                errorIndex.Add(GetNum(errorIndex, 1, 3)+3);
                break;
            case 5:
                type = StumpType.ABCABC;
                errorIndex.Add(GetNum(errorIndex, 1, 4));
                errorIndex.Add(GetNum(errorIndex, 1, 3)+3);
                break;
        }

        // For any curLv outside 1 to 5 the type stays NONE, curRandList is empty and no top stump
        // is refreshed.
        curRandList.Clear();
        curRandList = GetTypeNum(type);
        for (int i = 0; i < curRandList.Count; i++)
        {
            // A gap hides its stump and water and gets selfIndex -1, the marker BeginJump and
            // RabbitJump test for.
            if (errorIndex.Contains(i))
            {
                topWater[i].SetActive(false);
                topStumpList[i].gameObject.SetActive(false);
                topStumpList[i].selfIndex = -1;
            }
            else {
                topWater[i].SetActive(true);
                topStumpList[i].gameObject.SetActive(true);
                topStumpList[i].SetShape(shapeList[curRandList[i]], curRandList[i], curRandList[i]);
                topStumpList[i].StandAnim();
            }
        }
        for (int i = 0; i < downStumpList.Count; i++)
        {
            downStumpList[i].stopMove = false;
            downWater[i].SetActive(false);
        }

        // Preset to 1 so the first RandShowStump call of the level spawns choices at once.
        showNum = 1;
    }

    //设置兔子所站位置
    private void SetRabbitPos() {
        for (int i = 0; i < topStumpList.Count; i++)
        {
            if (!topStumpList[i].gameObject.activeSelf) {
                return;
            }
            rabbitIndex = i;
        }
    }

    /// <summary>
    /// Rejection sampling of an int in [min, max) not already in list. It never returns if every
    /// value in the range is already in list.
    /// </summary>
    int GetNum(List<int> list,int min,int max) {

        int num;

        do
        {
            num = UnityEngine.Random.Range(min, max);
        } while (list.Contains(num));

        return num;
    }

    private List<int> curRandList = new List<int>();

    /// <summary>
    /// Draws three distinct shape numbers from 0 to 2, a shuffled 0, 1, 2, and expands them into
    /// six entries. For example, typeNum [2, 0, 1] with AABAAB gives 2, 2, 0, 2, 2, 0.
    /// </summary>
    List<int> GetTypeNum(StumpType type) {

        //先随机出三个数
        List<int> typeNum = new List<int>();

        typeNum.Add(GetNum(typeNum, 0, 3));
        typeNum.Add(GetNum(typeNum, 0, 3));
        typeNum.Add(GetNum(typeNum, 0, 3));

        List<int> result = new List<int>();
        switch (type)
        {
            case StumpType.ABABAB:
                result = new List<int> {
                    typeNum[0],typeNum[1],
                    typeNum[0],typeNum[1],
                    typeNum[0],typeNum[1]
                };
                break;
            case StumpType.AABAAB:
                    result = new List<int>{
                        typeNum[0],typeNum[0],typeNum[1],
                        typeNum[0],typeNum[0],typeNum[1]
                    };
                break;
            case StumpType.ABBABB:
                    result = new List<int>{
                        typeNum[0],typeNum[1],typeNum[1],
                        typeNum[0],typeNum[1],typeNum[1]
                    };
                break;
            case StumpType.ABCABC:
                    result = new List<int>{
                        typeNum[0],typeNum[1],typeNum[2],
                        typeNum[0],typeNum[1],typeNum[2]
                    };
                break;
        }
        return result;
    }
    /// <summary>
    /// 随机出现Stump
    /// </summary>
    void RandShowStump()
    {
        // Reached from the down stumps' OnRandStump callback as well as from this class. After a
        // spawn resets showNum to 0, two further calls are needed before it spawns again.
        showNum++;

        if (showNum == 2)
        {
            showNum = 0;
            //将其他Stump隐藏掉
            for (int i = 0; i < downStumpList.Count; i++)
            {
                downStumpList[i].stopMove = true;
                downWater[i].SetActive(false);
            }

            //随机出现两个Stump
            List<int> randomList = new List<int>();
            // Two distinct slots from 0 to 5. Each slot gets its own shape number, drawn
            // independently of curRandList, so the pair may or may not hold the needed shape.
            randomList.Add(GetNum(randomList, 0, 6));
            randomList.Add(GetNum(randomList, 0, 6));
            
            for (int i = 0; i < randomList.Count; i++)
            {
                int randomNum = UnityEngine.Random.Range(0, 3);
                downStumpList[randomList[i]].SetShape(shapeList[randomNum], randomNum, randomNum);
                downStumpList[randomList[i]].gameObject.SetActive(true);
                downStumpList[randomList[i]].MoveTopAnim(true);
                downWater[randomList[i]].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Fills the earliest hidden top stump with the picked sprite and shape number, starting it 300
    /// units lower before MoveTopAnim. It then hides all choices and retries the jump a second
    /// later. The return means only one gap is filled per pick.
    /// </summary>
    void SelectStump(Sprite sprite, int index)
    {
        SoundManager.Instance.ResetTime();
        isSelect = true;
        //产生一个假的的Stump放到批次Stump前方

        for (int i = 0; i < topStumpList.Count; i++)
        {
            if (!topStumpList[i].gameObject.activeSelf)
            {
                Vector3 pos = topStumpList[i].gameObject.transform.localPosition;
                topStumpList[i].gameObject.transform.localPosition = new Vector3(pos.x,pos.y-300,0);
                topStumpList[i].SetShape(sprite, index, index);
                topStumpList[i].gameObject.SetActive(true);
                topStumpList[i].MoveTopAnim(false);
                topWater[i].SetActive(true);

                //所有能点击的都禁用点击 并且隐藏
                for (int j = 0; j < downStumpList.Count; j++)
                {
                    downStumpList[j].stopMove = false;
                    downStumpList[j].Hide();
                    downWater[j].SetActive(false);
                }

                StartCoroutine(DelayedJump());
                return;
            }
        }

    }

    /// <summary>
    /// Waits two seconds, then opens the end panel with the same arguments Result uses.
    /// </summary>
    IEnumerator ReturnMain()
    {
        yield return new WaitForSeconds(2);
        ShowEndPanel(gameObject.name, 9, LvChooseType.SmallList.ToString());
    }

    /// <summary>
    /// Moves rabbitIndex to the target stump and compares its selfIndex with the expected shape in
    /// curRandList. A match jumps, a gap (-1) offers choices, and anything else is a mismatch.
    /// </summary>
    private void BeginJump()
    {
        //下面校验正确流程
        rabbitIndex++;

        if (topStumpList[rabbitIndex].selfIndex == curRandList[rabbitIndex])
        {
            // Tweens run in stumpPanel's local space, so the rabbit is reparented from any stump
            // it was left under.
            rabbit.transform.parent = stumpPanel.transform;

            SoundManager.Instance.PlaySound("SXSounds", new string[] { "jump" }, SoundType.Effect);

            rabbitSkeleton.AnimationState.SetAnimation(1, "jump", false);

            rabbit.transform.DOLocalPath(GetPos(), 1).OnComplete(() =>
            {
                rabbitSkeleton.AnimationState.SetAnimation(1, "stand", true);
                // Chains the next jump while a further stump exists. From the last stump, one more
                // jump carries the rabbit off the row, then Result ends the level.
                if (rabbitIndex + 1 < topStumpList.Count)
                {
                    BeginJump();
                }
                else
                {
                    SoundManager.Instance.PlaySound("SXSounds", new string[] { "jump" }, SoundType.Effect);

                    rabbitSkeleton.AnimationState.SetAnimation(1, "jump", false);

                    rabbit.transform.DOLocalPath(GetPos(), 1).OnComplete(() =>
                    {
                        Result();
                    });
                }
            });

        }
        else if (topStumpList[rabbitIndex].selfIndex == -1) {
            rabbit.transform.parent = topStumpList[rabbitIndex - 1].transform;
            showNum = 1;
            RandShowStump();
        }
        else
        {
            //如果身上没有了，说明玩家点击错误要弹掉失败页面


            if (isSelect)
            {
                isSelect = false;
                // A pick was made and the stump is still shown, so the player chose a wrong shape:
                // the stump sinks and the rabbit falls.
                if (topStumpList[rabbitIndex].gameObject.activeSelf)
                {
                    topStumpList[rabbitIndex].MoveDownAnim(false, () => {
                        topWater[rabbitIndex].SetActive(false);
                    });
                    SoundManager.Instance.PlaySound("SXSounds", new string[] { "jump" }, SoundType.Effect);

                    rabbitSkeleton.AnimationState.SetAnimation(1, "jump", false);

                    Vector3[] pos = GetPos();


                    // Fall path: apex 100 higher, landing 100 further and 800 lower. From local
                    // (0, 0) the points become (150, 200) and (440, -805).
                    pos[0].y = pos[0].y+100;
                    pos[1].x = pos[1].x+100;
                    pos[1].y = pos[1].y-800;

                    failVector = rabbit.transform.localPosition;
                    SoundManager.Instance.PlaySound("SXSounds", new string[] { "slump" }, SoundType.Operate);
                    StartCoroutine(Wait());

                    rabbit.transform.DOLocalPath(pos, 2).OnComplete(() =>
                     {
                         crovodile.SetActive(true);
                         // The crocodile starts at the failed stump and moves toward y 0. After
                         // the eat animation it is parked at (0, -300) and Restrat resets the
                         // attempt.
                         crovodile.transform.localPosition = topStumpList[rabbitIndex].transform.localPosition;
                         crovodile.transform.DOLocalMoveY(0, 1);
                         SoundManager.Instance.PlaySound("SXSounds", new string[] { "ridicule" }, SoundType.Operate);

                         skeletonGraphicCrovodile.AnimationState.SetAnimation(1, "eat", false).Complete += (TrackEntry trackEntry)=> {
                             crovodile.transform.localPosition = new Vector3(0, -300, 0);
                             StartCoroutine(Restrat());
                         };

                     });
                }
                else
                {
                    // Without a pick, or when the stump is already hidden, choices are simply
                    // offered again.
                    showNum = 1;
                    RandShowStump();
                }

                

            }
            else
            {
                showNum = 1;
                RandShowStump();
            }
        }



    }

    /// <summary>
    /// Runs during the two-second fall. After 0.8 s it shows the splash at the failed stump's x and
    /// y -30.
    /// </summary>
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.8f);
        skeletonGraphicWater.gameObject.SetActive(true);
        skeletonGraphicWater.transform.localPosition = new Vector3(topStumpList[rabbitIndex].transform.localPosition.x, -30, 0);
        skeletonGraphicWater.AnimationState.SetAnimation(1, "stand", false);
    }

    /// <summary>
    /// Reports the finished level to SetFillAmount, then starts the next level or plays the ending.
    /// In the ending, endRabbit jumps along a fixed path and lands, and the end panel opens when
    /// the landing animation completes.
    /// </summary>
    private void Result()
    {

        isSelect = false;
        rabbitIndex = 0;
        SetFillAmount(curLv);
        curLv++;

        if (curLv <= totalLv)
        {
            SoundManager.Instance.PlaySound("SXSounds", new string[] { "l09_q01" }, SoundType.Scene, true);
            Begin();
            BeginJump();

        }
        else
        {
            endImage.SetActive(true);

            Vector3[] pos = new Vector3[2];
            pos[0] = new Vector3(-582, 90, 0);
            pos[1] = new Vector3(-237, -162, 0);
            skeletonGraphicJump.gameObject.SetActive(true);
            SoundManager.Instance.PlaySound("SXSounds", new string[] { "jump" }, SoundType.Effect);

            skeletonGraphicJump.AnimationState.SetAnimation(1, "jump", false);

            endRabbit.transform.DOLocalPath(pos, 1).OnComplete(() =>
            {
                SoundManager.Instance.PlaySound("SXSounds", new string[] { "Cheer" }, SoundType.Scene, false);

                skeletonGraphicJump.gameObject.SetActive(false);
                skeletonGraphicLand.gameObject.SetActive(true);
                skeletonGraphicLand.AnimationState.SetAnimation(1, "landing", false).Complete += (TrackEntry trackEntry1) =>
                 {
                     ShowEndPanel(gameObject.name, 9, LvChooseType.SmallList.ToString());
                 };
                 
            });
        }
    }

    /// <summary>
    /// Alternative walk that checks the stump the rabbit is on rather than the next one. It ends
    /// the level when no stump follows and stops at a gap ahead to offer choices. On a wrong pick
    /// it shows the crocodile at once, with no fall.
    /// </summary>
    private void RabbitJump()
    {
        if (rabbitIndex + 1 >= topStumpList.Count)
        {
            rabbit.transform.parent = topStumpList[rabbitIndex].transform;
            isSelect = false;
            rabbitIndex = 0;

            SetFillAmount(curLv);
            curLv++;
            if (curLv <= totalLv)
            {
                SoundManager.Instance.PlaySound("SXSounds", new string[] { "l09_q01" }, SoundType.Scene, true);
                Begin();
                BeginJump();
            }
            else
            {
                endImage.SetActive(true);
                skeletonGraphicJump.gameObject.SetActive(true);

                skeletonGraphicJump.AnimationState.SetAnimation(1, "jump", false).Complete += (TrackEntry trackEntry) =>
                {
                    skeletonGraphicJump.gameObject.SetActive(false);
                    skeletonGraphicLand.gameObject.SetActive(true);

                    skeletonGraphicLand.AnimationState.SetAnimation(1, "landing", false).Complete += (TrackEntry trackEntry1) =>
                   {
                       ShowEndPanel(gameObject.name, 9, LvChooseType.SmallList.ToString());
                   };
                };
            }
            return;
        }


        //如果下个跳板没有  开始下一个批次出现跳板
        if (topStumpList[rabbitIndex + 1].selfIndex == -1)
        {
            rabbit.transform.parent = topStumpList[rabbitIndex ].transform;
            showNum = 1;
            RandShowStump();
            return;
        }
        if (topStumpList[rabbitIndex].selfIndex == curRandList[rabbitIndex])
        {
            //成功
            rabbit.transform.parent = stumpPanel.transform;
            rabbitSkeleton.AnimationState.SetAnimation(1, "jump", false);
            rabbit.transform.DOPath(GetPos(), 1).OnComplete(() =>
            {
                rabbitSkeleton.AnimationState.SetAnimation(1, "stand", true);
                rabbitIndex++;
                RabbitJump();
            });
        }
        else {
            if (isSelect)
            {
                isSelect = false;
                if (topStumpList[rabbitIndex].gameObject.activeSelf)
                {
                    crovodile.SetActive(true);
                    crovodile.transform.localPosition = topStumpList[rabbitIndex].transform.localPosition;
                    topStumpList[rabbitIndex].MoveDownAnim(false, null);
                    StartCoroutine(Restrat());
                }
                else
                {
                    showNum = 1;
                    RandShowStump();
                }
            }
            else
            {
                showNum = 1;
                RandShowStump();
            }
        }


    }

    /// <summary>
    /// After one second, restarts the tweens Begin restarts, returns the rabbit to failVector,
    /// hides the crocodile and offers new choices. rabbitIndex is kept, so the retry targets the
    /// same stump.
    /// </summary>
    IEnumerator Restrat() {
        yield return new WaitForSeconds(1);

        upAnimation.DORestart();
        downAnimation.DORestart();
        rabbit.transform.localPosition = failVector;
        crovodile.SetActive(false);

        showNum = 1;
        RandShowStump();
    }

    IEnumerator DelayedJump() {
        yield return new WaitForSeconds(1);
        //设置一定的延时
        rabbitIndex--;
        BeginJump();
    }


    /// <summary>
    /// Walks stumps from rabbitIndex, placing the rabbit at local (0, 320) on each matching one
    /// after a second. At the first mismatch it either records the index and calls RandShowStump,
    /// which spawns only if showNum is already 1, or sinks that stump.
    /// </summary>
    IEnumerator Jump(bool showStump)
    {
        for (int i = 0; i < topStumpList.Count; i++)
        {
            if (i >= rabbitIndex)
            {
                Debug.Log("index:" + topStumpList[i].selfIndex + "/" + curRandList[i]);
                if (topStumpList[i].selfIndex == curRandList[i])
                {
                    yield return new WaitForSeconds(1);
                    rabbit.transform.parent = topStumpList[i].transform;
                    rabbit.transform.localPosition = new Vector3(0, 320, 0);
                }
                else
                {
                    Debug.Log("失败");
                    if (showStump) {
                        rabbitIndex = i;
                        RandShowStump();
                        break;
                    }
                    topStumpList[i].MoveDownAnim(false, null);
                    break;
                }

            }
        }
    }

    private List<int> targetList;
}
