/*
 * Runs one whack-a-mole pinyin round after another: it picks a target syllable, shows its picture,
 * and plays its sound. It then raises four moles in random, distinct slots, one carrying the
 * target and three carrying other syllables. Callers report a hit through SetHammerPosition with
 * the slot index. That index is compared with trueIndex, which leads either to the next round or
 * to a retry. Sprites and sounds load asynchronously, so moles are parented and clicks are enabled
 * from callbacks. The fifth correct hit plays the ending sound and opens the balance panel.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Spine;
using Spine.Unity;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WhacAMoleManager : MonoBehaviour {
    public Image targetWord;
    public List<Transform> mousePosList = new List<Transform>();
    public GameObject mouse;
    public GameObject hammer;
    private string levelName = "e";
    private string resPath = "Sprites/WhacAMole/";

    /// <summary>
    /// showMouseList and mouseIndexList are parallel: entry i holds a mole's syllable and its slot,
    /// and entry 0 is always the target.
    /// </summary>
    private List<string> showMouseList = new List<string>(); //屏幕中显示的拼音
    private List<int> mouseIndexList = new List<int>(); //存储地鼠数组的下标
    private List<string> mouseWordList = new List<string>();    //地鼠集合中的所有拼音
    /// <summary>
    /// Cleared at the start of each round, so it holds only the current target.
    /// </summary>
    private List<string> selectedList = new List<string>(); //用于存放对应卡片中关卡卡板的拼音

    private int trueIndex;
    public bool clickEnabled;
    private int audioStep;

    /// <summary>
    /// Counts correct hits; reaching 5 ends the game.
    /// </summary>
    private int level = 0;
    
    //决定产生的地鼠数组从哪里开始及到哪结束
    private List<string> trueWordList = new List<string>();
    /// <summary>
    /// Distinct targets asked so far; once it holds 4, later targets are drawn from it again.
    /// </summary>
    private List<string> selectedWordList = new List<string>();
    // Use this for initialization
    void Start () {
        //埋点
      NativeManager.StatisticFunc("GopherEnter", AppConst.sec_id.ToString());
      // Sends the first step here; SetMouseAnimation sends s2 to s5 as hits accumulate.
      ShuShuFunc("bplay_item_s1");
        //清除上一次保存的拼音
        mouseWordList.Clear();
        selectedWordList.Clear();
        mouseWordList = WordListInfo.GetWordList(Pinyin_LianxiMenu.sceneLevel);
        //如果是音韵
        if (Pinyin_LianxiMenu.levelType == 1)
        {
            trueWordList.Clear();
            //第一组
            if (Pinyin_LianxiMenu.sceneLevel <= 6)
            {
                // Takes the first half: with 7 syllables, Count/2 is 3, so indices 0 to 2.
                for (int i = 0; i < mouseWordList.Count / 2; i++)
                {
                    Debug.Log(mouseWordList[i]);
                    trueWordList.Add(mouseWordList[i]);
                }
            }
            else
            {
                for (int i = 0; i < mouseWordList.Count; i++)
                {
                        Debug.Log(mouseWordList[i]);
                        trueWordList.Add(mouseWordList[i]);
                }
            }
        }
        //整体认读
        else
        { 
            //第二组
            for (int i = mouseWordList.Count - mouseWordList.Count / 2; i < mouseWordList.Count; i++)
            {
                Debug.Log(mouseWordList[i]);
                trueWordList.Add(mouseWordList[i]);
            }
        }
        
        //初始判定时就初始选择
        InitTargetWord();

    }
    
  private void ShuShuFunc(string stepName)
  {
    JsonData shushuData = new JsonData();
    shushuData["sec_id"] = AppConst.sec_id.ToString();
    shushuData["item_id"] = AppConst.item_id.ToString() ;
    shushuData["trial"] = AppConst.trial;
    NativeManager.TAStatisticFunc(stepName,shushuData);
  }
  
    //随机初始化目标单词
    public void InitTargetWord()
    {
        selectedList.Clear();
        // Each new target must not already be in selectedWordList, so trueWordList needs an unused
        // entry or this loop never ends.
        if (selectedWordList.Count < 4)
        {
            levelName = trueWordList[UnityEngine.Random.Range(0, trueWordList.Count)];
            while (selectedWordList.Contains(levelName))
            {
                levelName = trueWordList[UnityEngine.Random.Range(0, trueWordList.Count)];
            } 
            // PlayAudio runs before the Add so that, on the first round, selectedWordList is still
            // empty and the guide sequence plays.
            PlayAudio();

            selectedWordList.Add(levelName);
            selectedList.Add(levelName);
        }
        else
        {
            levelName = selectedWordList[UnityEngine.Random.Range(0, selectedWordList.Count)];
            selectedList.Add(levelName);
            PlayAudio();
        }

        UnityEngine.Debug.Log("dds_" + levelName);
        // The callback may run after the scene changed, so it checks for an empty result, a null
        // sprite and a destroyed image before assigning.
        UnitySingleton<ResourceManager>.Instance.LoadSprite("PYLianxi" + Pinyin_LianxiMenu.sceneLevel, new string[] { "dds_" + levelName }, (UnityEngine.Object[] objs) =>
        {
            if (objs.Length == 0)
                return;
            Sprite sprite = objs[0] as Sprite;
            if (sprite == null)
                return;
            if (targetWord == null)
                return;
            targetWord.sprite = sprite;
            targetWord.SetNativeSize();
        });

        InitMouse();

    }
    //初始化地鼠
    public void InitMouse()
    {
        for (int i = 0; i < mousePosList.Count; i++)
        {
            if (mousePosList[i].transform.childCount > 0)
            {
                // Clears the previous round's moles from every slot.
                Destroy(mousePosList[i].transform.GetChild(0).gameObject);
            }
        }

        showMouseList.Clear();
        mouseIndexList.Clear();

        showMouseList.Add(levelName);//把随机出来正确的拼音先添加到地鼠显示集合中

        trueIndex = UnityEngine.Random.Range(0, mousePosList.Count);

        mouseIndexList.Add(trueIndex);//先把正确的地鼠下标保存
       
        UnityEngine.Debug.Log(mouseWordList.Count);

        for (int i = 0; i < 3; i++)
        {
            int randomIndex = UnityEngine.Random.Range(0, mousePosList.Count);
            string randomLabel = mouseWordList[UnityEngine.Random.Range(0, mouseWordList.Count)];
            // Redraws until both the slot and the syllable are unused, so the four moles never
            // share a slot or a label. This needs at least 4 slots and 4 distinct syllables.
            while (mouseIndexList.Contains(randomIndex) || showMouseList.Contains(randomLabel))
            {
                randomIndex = UnityEngine.Random.Range(0, mousePosList.Count);
                randomLabel = mouseWordList[UnityEngine.Random.Range(0, mouseWordList.Count)];
            }
            mouseIndexList.Add(randomIndex);
            showMouseList.Add(randomLabel);
        }

        for (int i = 0; i < mouseIndexList.Count; i++)
        {
            GameObject mouseChild = Instantiate(mouse);
            // Passes i rather than the slot, so ResetSprite looks up both the label and the slot
            // from the parallel lists.
            ResetSprite(mouseChild,i);
        }
    }

    void ResetSprite(GameObject obj, int assetIndex)
    {
        UnitySingleton<ResourceManager>.Instance.LoadSprite("PYLianxi" + Pinyin_LianxiMenu.sceneLevel, new string[] { "dds_" + showMouseList[assetIndex] }, (UnityEngine.Object[] objs) =>
        {
            if (objs.Length == 0)
                return;
            Sprite sprite = objs[0] as Sprite;
            if (sprite == null)
                return;
            if (obj == null)
                return;

            obj.transform.Find("Word").GetComponent<Image>().sprite = sprite;
            obj.transform.Find("Word").GetComponent<Image>().SetNativeSize();

            obj.name = showMouseList[assetIndex];
            // The mole stays unparented until its sprite arrives. It is then placed 320 units
            // below its slot and tweened up by MouseMove.
            obj.transform.parent = mousePosList[mouseIndexList[assetIndex]];
            obj.transform.localPosition = new Vector3(0, -320, 0);
            obj.transform.localScale = Vector3.one;
            obj.SetActive(true);
            MouseMove(obj);
        });
    }
    //播放目标单词的声音
    private void PlayAudio()
    {
        // Unity's null check on a destroyed component, since this can run from a sound callback
        // after teardown.
        if (this == null)
            return;
        //只有第一题的时候才会出现引导
        if (selectedWordList.Count < 1)
        {
            // First round only: the intro line, then the target sound, then a guide whose
            // completion callback repeats the prompt and the target sound.
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "guide_mouse" }, SoundType.Operate, false, () =>
            {
                UnitySingleton<SoundManager>.Instance.PlaySound("PY" + levelName, new string[] { "letter_" + levelName }, SoundType.Operate, false, () =>
                {
                    clickEnabled = true;
                    // Adds the Pinyin_GuideManager that SetHammerPosition and SetMouseAnimation
                    // later fetch with GetComponent.
                    gameObject.AddComponent<Pinyin_GuideManager>();
                    gameObject.GetComponent<Pinyin_GuideManager>().Init(true, () =>
                    {
                        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "find_pinyin" }, SoundType.Effect, false, () =>
                        {
                            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + levelName, new string[] { "letter_" + levelName }, SoundType.Effect, false, () =>
                            {
                                clickEnabled = true;
                            });
                        });
                    });
                });
            });
            return;
        }
        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + levelName, new string[] { "letter_" + levelName }, SoundType.Operate, false, () =>
        {
            clickEnabled = true;
        });

    }

    public void SetHammerPosition(Vector3 hammerPos,int clickIndex)
    {

        // Relies on the guide component that PlayAudio added in the first round.
        gameObject.GetComponent<Pinyin_GuideManager>().Reset();
        audioStep = 2;
        hammer.transform.position = hammerPos;
        hammer.SetActive(true);
        StartCoroutine(SetHammerAnimation());
        // The hammer swing and the mole result run as separate coroutines at the same time.
        StartCoroutine(SetMouseAnimation(clickIndex));

    }

    IEnumerator SetHammerAnimation()
    {
        TrackEntry trackEntry = hammer.transform.Find("Hammer").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
        yield return new WaitForSpineAnimationComplete(trackEntry);
        hammer.SetActive(false);
    }

    IEnumerator SetMouseAnimation(int clickIndex)
    {

        if (clickIndex == trueIndex)
        {
          Debug.Log("恭喜你对了！");
            level++;
            // Random.Range with ints excludes the upper bound, so this picks sound_success2 or
            // sound_success3.
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "sound_success"+ UnityEngine.Random.Range(2, 4) }, SoundType.Effect, false, null);
            TrackEntry trackEntry = mousePosList[clickIndex].transform.GetChild(0).Find("Mouse").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "action_gopher_success", false);
            yield return new WaitForSpineAnimationComplete(trackEntry);

            for (int i = 0; i < mousePosList.Count; i++)
            {
                if (mousePosList[i].transform.childCount > 0)
                {
                    Destroy(mousePosList[i].transform.GetChild(0).gameObject);
                }
            }
            GameObject.Find("GameProgressBar").GetComponent<GameProgressBar>().SetStarsShowCout(level);
            
            // Level 1 sends s2, 2 sends s3, 3 sends s4, 4 sends nothing, and 5 sends s5.
            if (level < 4)
            {
              ShuShuFunc("bplay_item_s" + (level + 1));
            }else if (level == 5)
            {
              ShuShuFunc("bplay_item_s5");
            }
            
            if (level == 5)
            {
                // The guide is removed before the end sound, and the ending panel opens from that
                // sound's completion callback.
                Destroy(this.gameObject.GetComponent<Pinyin_GuideManager>());
                UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "end_mouse" }, SoundType.Operate, false, EndPanel);
            }
            else
            {
                this.gameObject.GetComponent<Pinyin_GuideManager>().Reset();
                audioStep = 1;
                InitTargetWord();
            }
            

        }
        else
        {
            Debug.Log("打错啦！");
            // Picks sound_wrong1 or sound_wrong2.
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "sound_wrong" + UnityEngine.Random.Range(1, 3) }, SoundType.Effect, false, null);
            // The fail animation plays only when the slot holds a mole; either way clicking is
            // re-enabled so the player can retry the same round.
            if (mousePosList[clickIndex].transform.childCount > 0)
            {
                TrackEntry trackEntry = mousePosList[clickIndex].transform.GetChild(0).Find("Mouse").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "action_gopher_fail", false);
                yield return new WaitForSpineAnimationComplete(trackEntry);
                clickEnabled = true;
                mousePosList[clickIndex].transform.GetChild(0).Find("Mouse").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "action_gopher_standby", true);
            }
            else
                clickEnabled = true;
        }
        

    }

    public void MouseMove(GameObject mouseGO)
    {
        // Raises the mole from y -320 to 100 over one second, then loops its standby animation.
        mouseGO.transform.DOLocalMoveY(100, 1, false).OnComplete(delegate
        {
            mouseGO.transform.Find("Mouse").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "action_gopher_standby", true);
        });
    }

    public void EndPanel()
    {
      NativeManager.StatisticFunc("GopherEnd", AppConst.sec_id.ToString());
        UnitySingleton<PanelManager>.Instance.OpenPanel("PYPrefabs", "BalancePanel", null, 0);
    }
}
