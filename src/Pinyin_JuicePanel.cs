/*
 * Runs a juice-making pinyin round: the player hears a target letter, taps the matching button,
 * and each correct tap flies one target fruit into the blender. Start loads the word and answer
 * data, shuffles two fruit kinds into the fruitsPos slots and names one kind's fruits target1,
 * target2 and so on. CheckAnswer raises level and moves the fruit named "target"+level. After the
 * third correct answer, a timed Invoke chain (CloseGaizi, EndStauts, EndVoice, EnterScene) plays
 * the lid, the Spine juice animation and the cheers, then hands control back to the practice
 * manager. clickEnabled gates input throughout and is turned back on only at the end of PlayAudio
 * or of the wrong-answer hop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using Spine.Unity;
using Spine;
using DarkTonic.MasterAudio;

public class Pinyin_JuicePanel : Pinyin_Pra_Click
{
    public GameObject endEffect;
    public GameObject juiceGO, juiceBehandGO, juiceSpine;
    /// <summary>
    /// Each array holds one fruit kind. A round shows two kinds, and juiceType names the target
    /// kind by array number, so fruits2 as target gives juiceType 2.
    /// </summary>
    public Sprite[] fruits1, fruits2, fruits3;
    /// <summary>
    /// fruitsEndPos needs at least three entries, because the fruit for level n lands on
    /// fruitsEndPos[n-1] and level reaches 3.
    /// </summary>
    public Transform[] fruitsPos, fruitsEndPos;
    public GameObject fruitEndPosGO, gaizi;
    public GameObject[] juices;
    public Transform leftMidPos, rightMidPos;
    /// <summary>
    /// Slot indices already filled in the current InitFruit pass, so each slot is drawn only once.
    /// </summary>
    private List<int> fruitsShowList = new List<int>();
    private int juiceType = 1;//1-香蕉果汁，2-草莓果汁，3-橙子果汁
    // Start is called before the first frame update
    void Start()
    {
        wordList.Clear();
        wordList = WordListInfo.GetWordList(AppConst.sec_id);
        // item_id is 1-based, so item 1 reads entry 0 of the level list.
        answer = WordListInfo.GetLevelList(AppConst.sec_id)[AppConst.item_id - 1];

        PlayAudio();
        //绑定选择按钮事件
        for (int i = 0; i < selectBtns.Length; i++)
        {
            // A per-iteration copy, so each listener passes its own button index rather than the
            // loop's final value.
            int index = i;
            selectBtns[i].onClick.AddListener(() =>
            {
                CheckAnswer(index);
            });
        }

        // Counts correct answers and also selects the next fruit to move.
        level = 0;
        InitFruit();
        Init();
        // 新手引导
        gameObject.AddComponent<Pinyin_GuideManager>();
        gameObject.GetComponent<Pinyin_GuideManager>().Init(true, PlayAudio);
    }

    private void PlayAudio()
    {
        // The prompt and the letter play one after the other, and taps are accepted only once the
        // letter has finished.
        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "find_pinyin" }, SoundType.Operate, false, () =>
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.levelName, new string[] { "letter_" + answer }, SoundType.Operate, false, () =>
            {
                clickEnabled = true;
            });
        });
    }

    //初始化水果放置位置
    private void InitFruit()
    {
        fruitsShowList.Clear();
        // type picks the pair shown: 0 gives fruits2 and fruits3, 1 gives fruits1 and fruits3, and
        // 2 gives fruits1 and fruits2. singleFruitType then makes the first (0) or second (1) of
        // the pair the juice target.
        var type = UnityEngine.Random.Range(0, 3);
        if (type == 0)
        {
            var singleFruitType = UnityEngine.Random.Range(0, 2);
            for (int i = 0; i < fruitsPos.Length; i++)
            {
                // Rejection sampling of a free slot. It always ends, because at step i only i
                // slots are taken. fruitsPos.Length must not exceed the two arrays' combined
                // length, or the second array is indexed past its end.
                var pos = UnityEngine.Random.Range(0, fruitsPos.Length);
                while (fruitsShowList.Contains(pos))
                {
                    pos = UnityEngine.Random.Range(0, fruitsPos.Length);
                }
                fruitsShowList.Add(pos);
                Debug.Log(singleFruitType + "," + type);
                if (i < fruits2.Length)
                {
                    fruitsPos[pos].GetComponent<Image>().sprite = fruits2[i];
                    fruitsPos[pos].GetComponent<Image>().SetNativeSize();
                    if (singleFruitType == 0)
                    {
                        juiceType = 2;
                        // Names follow the fruit's position in its array, not the slot, so target1
                        // is always the first fruit of the target array.
                        fruitsPos[pos].name = "target" + (i + 1);
                    }
                }
                else
                {
                    fruitsPos[pos].GetComponent<Image>().sprite = fruits3[i - fruits2.Length];
                    fruitsPos[pos].GetComponent<Image>().SetNativeSize();
                    if (singleFruitType == 1)
                    {
                        juiceType = 3;
                        fruitsPos[pos].name = "target" + (i - fruits2.Length + 1);
                    }
                }
            }
        }
        else if (type == 1)
        {
            var singleFruitType = UnityEngine.Random.Range(0, 2);
            for (int i = 0; i < fruitsPos.Length; i++)
            {
                var pos = UnityEngine.Random.Range(0, fruitsPos.Length);
                while (fruitsShowList.Contains(pos))
                {
                    pos = UnityEngine.Random.Range(0, fruitsPos.Length);
                }
                fruitsShowList.Add(pos);
                Debug.Log(singleFruitType + "," + type);
                if (i < fruits1.Length)
                {
                    fruitsPos[pos].GetComponent<Image>().sprite = fruits1[i];
                    fruitsPos[pos].GetComponent<Image>().SetNativeSize();
                    if (singleFruitType == 0)
                    {
                        juiceType = 1;
                        fruitsPos[pos].name = "target" + (i + 1);
                    }
                }
                else
                {
                    // Example with 6 slots, three fruits in each array, type 1 and singleFruitType
                    // 1: steps 0-2 place fruits1[0..2] without renaming, steps 3-5 place
                    // fruits3[0..2] into random slots named target1-target3, and juiceType becomes
                    // 3.
                    fruitsPos[pos].GetComponent<Image>().sprite = fruits3[i - fruits1.Length];
                    fruitsPos[pos].GetComponent<Image>().SetNativeSize();
                    if (singleFruitType == 1)
                    {
                        juiceType = 3;
                        fruitsPos[pos].name = "target" + (i - fruits1.Length + 1);
                    }
                }
            }
        }
        else
        {
            var singleFruitType = UnityEngine.Random.Range(0, 2);
            for (int i = 0; i < fruitsPos.Length; i++)
            {
                var pos = UnityEngine.Random.Range(0, fruitsPos.Length);
                while (fruitsShowList.Contains(pos))
                {
                    pos = UnityEngine.Random.Range(0, fruitsPos.Length);
                }
                fruitsShowList.Add(pos);
                Debug.Log(singleFruitType + "," + type);
                if (i < fruits1.Length)
                {
                    fruitsPos[pos].GetComponent<Image>().sprite = fruits1[i];
                    fruitsPos[pos].GetComponent<Image>().SetNativeSize();
                    if (singleFruitType == 0)
                    {
                        juiceType = 1;
                        fruitsPos[pos].name = "target" + (i + 1);
                    }
                }
                else
                {
                    fruitsPos[pos].GetComponent<Image>().sprite = fruits2[i - fruits1.Length];
                    fruitsPos[pos].GetComponent<Image>().SetNativeSize();
                    if (singleFruitType == 1)
                    {
                        juiceType = 2;
                        fruitsPos[pos].name = "target" + (i - fruits1.Length + 1);
                    }
                }
            }
        }
    }

    public override void CheckAnswer(int index)
    {
        if (!clickEnabled)
        {
            return;
        }

        gameObject.GetComponent<Pinyin_GuideManager>().Reset();
        clickEnabled = false;

        // The button label serves as both the resource group suffix and part of the clip name, so
        // every label needs a matching "PY"+label group.
        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + selectBtns[index].transform.Find("Text").GetComponent<Text>().text, new string[] { "letter_" + selectBtns[index].transform.Find("Text").GetComponent<Text>().text }, SoundType.Effect, false, () =>
        {
            // The answer is judged only after the tapped letter has finished playing, and clicks
            // stay off in the meantime.
            if (answer.Equals(selectBtns[index].transform.Find("Text").GetComponent<Text>().text))
            {
                Debug.Log("选择正确:juice");
                // Random.Range(2, 4) picks clip 2 or 3.
                UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "sound_success" + UnityEngine.Random.Range(2, 4) }, SoundType.Effect, false, () =>
                {
                    // Raised only after the success sound ends, so the first correct answer moves
                    // target1.
                    level++;
                    foreach(var tran in fruitsPos)
                    {
                        if (tran.name.Equals("target"+level))
                        {
                            tran.SetParent(fruitEndPosGO.transform);
                            // A world x below 0 routes the fruit through the left midpoint,
                            // otherwise through the right one, as a two-segment linear path over 1
                            // s.
                            if (tran.position.x < 0)
                            {
                                tran.DOPath(new Vector3[] { tran.position, leftMidPos.position, fruitsEndPos[level-1].position }, 1.0f, PathType.Linear).OnComplete(() =>
                                    {
                                        tran.localPosition = fruitsEndPos[level - 1].localPosition;
                                    });
                            }
                            else
                            {
                                tran.DOPath(new Vector3[] { tran.position, rightMidPos.position, fruitsEndPos[level-1].position }, 1.0f, PathType.Linear).OnComplete(() =>
                                    {
                                        tran.localPosition = fruitsEndPos[level - 1].localPosition;
                                    });
                            }
                        }
                    }
                    // Three correct answers end the round, whatever the number of target fruits
                    // placed.
                    if (level == 3)
                    {
                        Debug.Log("GameOver");
                        Destroy(gameObject.GetComponent<Pinyin_GuideManager>());
                        // Invoke calls methods by their name string, so renaming CloseGaizi,
                        // PlayAudio, Init, EndStauts or EnterScene breaks these delays without a
                        // compile error.
                        Invoke("CloseGaizi", 1.0f);
                    }
                    else
                    {
                        gameObject.GetComponent<Pinyin_GuideManager>().Reset();
                        LoadingAnimation(Vector3.zero);
                        // Both restart after 1 s, and it is PlayAudio's final callback that turns
                        // clicks back on.
                        Invoke("PlayAudio", 1.0f);
                        Invoke("Init", 1.0f);
                    }
                });
                // Runs at once, alongside the success sound, at the tapped button's position.
                TrueEffectFunc(selectBtns[index].transform.position);
            }
            else
            {
                // Random.Range(1, 3) picks clip 1 or 2.
                UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "sound_wrong" + UnityEngine.Random.Range(1, 3) }, SoundType.Effect, false);
                // The button hops twice in place over 1 s, and clicks return only when the hop
                // ends.
                selectBtns[index].transform.DOLocalJump(selectBtns[index].transform.localPosition, 10f, 2, 1f, false).OnComplete(() => {
                    clickEnabled = true;
                });
            }
        });
    }

    private void CloseGaizi()
    {
        gaizi.SetActive(true);
        Invoke("EndStauts", 0.5f);
    }

    private void EndStauts()
    {
        juiceGO.SetActive(false);
        // Makes the backdrop Image fully transparent rather than disabling its object.
        juiceBehandGO.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
        juiceSpine.SetActive(true);
        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "juice_success" }, SoundType.Effect, false);
        // The animation name comes from juices[juiceType-1].name, so that array must be ordered by
        // juiceType and its object names must equal the Spine animation names.
        juiceSpine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, juices[juiceType-1].name, false).Complete += (TrackEntry a) => {
            endEffect.SetActive(true);
            EndVoice();
        };
    }

    private void EndVoice()
    {
        // Both cheer clips play as one request, and EnterScene follows 2 s after they finish.
        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "cheers_juice1", "cheers_juice2" }, SoundType.Operate, false, () =>
        {
            Invoke("EnterScene", 2);
        });
    }

    private void EnterScene()
    {
        // Requires an active object named "PracticeManager" that carries Pinyin_PracticeManager.
        GameObject.Find("PracticeManager").GetComponent<Pinyin_PracticeManager>().Init();
    }
}
