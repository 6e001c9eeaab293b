/*
 * Runs a pinyin practice round in two phases. Start takes the word list for the level chosen in
 * Pinyin_LianxiMenu and keeps part of it. Each kept word is shown as a card twice (cardIndex 1,
 * then 2). Sprite loads, audio and a flip tween are chained through callbacks that end in a
 * delayed NextStep. When every kept word has been shown, the card is destroyed and each word, in
 * the order it was picked, gets a drag puzzle whose drag items report back through
 * SetCurrentCount. After the last puzzle, the scene chosen by gameType is opened.
 */
using DG.Tweening;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Pinyin_LianxiCardScene : MonoBehaviour
{
    /// <summary>
    /// Full word list for sceneLevel; Start copies the part used this round into trueWordList.
    /// </summary>
    List<string> wordList=new List<string>();
    List<string> trueWordList=new List<string>();
    /// <summary>
    /// Words in the order InitCard picked them; the drag phase replays this order.
    /// </summary>
    List<string> selectWordList=new List<string>();
    public GameObject cardGO;

    /// <summary>
    /// Also the suffix of every sprite, audio and prefab name loaded here, which end in word +
    /// cardIndex.
    /// </summary>
    int cardIndex; //卡片显示序号 1为点击前，2为点击后
    string wordName;
    /// <summary>
    /// Target slots of the current drag puzzle, in child order; the number of slots is how many
    /// drops complete the puzzle.
    /// </summary>
    List<GameObject> wordGOList=new List<GameObject>();
    List<GameObject> dragList = new List<GameObject>();

    GameObject wordGO;
    int currentCount; //记录当前拖拽点数
    /// <summary>
    /// Counts finished words in the current phase; reset to 0 between the card phase and the drag
    /// phase, where it also indexes selectWordList.
    /// </summary>
    int cardStep;
    // Use this for initialization
    void Start()
    {
        ShuShuFunc("bplay_item_s1");
        UnitySingleton<SoundManager>.Instance.StopAllSound();
        UnitySingleton<SoundManager>.Instance.PlayBackSound(Pinyin_Const.abName + Pinyin_Const.abSound, "bgm_unit1");
        wordList.Clear();
        wordList = WordListInfo.GetWordList(Pinyin_LianxiMenu.sceneLevel);
        if (Pinyin_LianxiMenu.levelType == 1)
        {
            trueWordList.Clear(); 
            // levelType 1 on levels up to 6 takes the first half; Count / 2 rounds down, so with 7
            // words indices 0 to 2 are used. Higher levels use the whole list.
            if (Pinyin_LianxiMenu.sceneLevel <= 6)
            {
                for (int i = 0; i < wordList.Count / 2; i++)
                {
                    Debug.Log(wordList[i]);
                    trueWordList.Add(wordList[i]);
                }
            }else
            {
                for (int i = 0; i < wordList.Count; i++)
                {
                    Debug.Log(wordList[i]);
                    trueWordList.Add(wordList[i]);
                }
            }
        }
        else
        {
            trueWordList.Clear();
            // levelType 2 takes the second half. The start index is Count / 2, so with an
            // odd count the middle word goes here. With 7 words the loop starts at 3 and covers
            // indices 3 to 6.
            for (int i = wordList.Count / 2; i < wordList.Count; i++)
            {
                Debug.Log(wordList[i]);
                trueWordList.Add(wordList[i]);
            }
        }
        selectWordList.Clear();
        // Every word starts on its first card.
        cardIndex = 1;
        InitCard();
    }

    void ShuShuFunc(string stepName)
    {
        JsonData jd = new JsonData();
        jd["sec_id"] = AppConst.sec_id.ToString();
        jd["item_id"] = AppConst.item_id.ToString();
        jd["trial"] = AppConst.trial;
        NativeManager.TAStatisticFunc(stepName, jd);
    }

    void InitCard()
    {
        // Redraws until an unpicked word comes up. NextStep calls this only while fewer words have
        // been picked than trueWordList holds, so with distinct words an unpicked one exists.
        int index = Random.Range(0, trueWordList.Count);
        wordName = trueWordList[index];
        while (selectWordList.Contains(wordName))
        {
            index = Random.Range(0, trueWordList.Count);
            wordName = trueWordList[index];
        }
        selectWordList.Add(wordName);
        ResetCard();
    }

    void ResetCard()
    {
        // The card starts turned 180 degrees on Y with Front visible, and at scale zero so it
        // stays hidden until both sprites of the word have loaded.
        cardGO.transform.eulerAngles = new Vector3(0, 180, 0);
        cardGO.transform.Find("Front").transform.localScale = Vector3.one;
        cardGO.transform.localScale = Vector3.zero;
        Transform back = cardGO.transform.Find("Front");
        // Loads the Front sprite, then the card's own sprite, then shows the card at 1.5 scale and
        // plays the practice audio before flipping. A failed load stops the chain, since
        // InitSprite skips its callback.
        InitSprite(wordName, "back_card_" + wordName + cardIndex, back.GetComponent<Image>(), () =>
        {
            InitSprite(wordName, "card_" + wordName + cardIndex, cardGO.GetComponent<Image>(), () =>
            {
                cardGO.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                PlayAudio(wordName, "practice_" + wordName + cardIndex, ()=> {
                    // A destroyed MonoBehaviour compares equal to null in Unity, so this stops the
                    // flip if the scene is gone before the audio ends.
                    if(this==null)
                    {
                        return;
                    }
                    FlipBack(cardGO.transform);
                });
            });
        });
    }

    void PlayAudio(string abName, string assetName, System.Action callBack = null)
    {
        // The bundle is Pinyin_Const.abName plus the given name; callers pass the word, so each
        // word's audio comes from its own bundle.
        UnitySingleton<SoundManager>.Instance.PlaySound(Pinyin_Const.abName + abName, new string[] { assetName }, SoundType.Operate, false, () =>
        {
            if (callBack != null)
            {
                callBack();
            }
        });
    }


    void InitSprite(string abName, string assetName, Image image, System.Action callBack = null)
    {
        // Returns without calling back if nothing loads, the asset is not a Sprite or the Image is
        // gone, which halts any chain built on the callback.
        UnitySingleton<ResourceManager>.Instance.LoadSprite(Pinyin_Const.abName + abName, new string[] { assetName }, (objs) =>
        {
            if (objs.Length == 0)
            {
                return;
            }
            Sprite backSprite = objs[0] as Sprite;
            if (backSprite == null)
            {
                return;
            }
            if (image == null)
            {
                return;
            }
            image.sprite = backSprite;
            image.SetNativeSize();

            if (callBack != null)
            {
                callBack();
            }
        });
    }

    void FlipFront(Transform btnTransform)
    {
        // Turns the transform edge-on at 90 degrees, shows the Image child at that moment so the
        // swap is hidden, then ends at 180 degrees; 0.4 seconds in all.
        Sequence s = DOTween.Sequence();
        s.Append(btnTransform.DORotate(new Vector3(0, 90f, 0), 0.2f, RotateMode.FastBeyond360).OnComplete(() =>
        {
            btnTransform.Find("Image").localScale = Vector3.one;
        }));
        s.Append(btnTransform.DORotate(new Vector3(0, 180f, 0), 0.2f, RotateMode.FastBeyond360).OnComplete(() =>
        {
        }));
        s.SetLoops(1).SetEase(Ease.Linear).OnComplete(() =>
        {
        });
    }

    void FlipBack(Transform btnTransform)
    {
        // Undoes the setup in ResetCard. After a 0.5 second delay it turns from 180 to 90 degrees,
        // hides Front while edge-on, and ends at 0 showing the card sprite. Then the card audio
        // plays, and NextStep runs one second after it ends.
        Sequence s = DOTween.Sequence();
        s.Append(btnTransform.DORotate(new Vector3(0, 90f, 0), 0.2f, RotateMode.FastBeyond360).OnComplete(() =>
        {
            btnTransform.Find("Front").localScale = Vector3.zero;
        }));
        s.Append(btnTransform.DORotate(Vector3.zero, 0.2f, RotateMode.FastBeyond360).OnComplete(() =>
        {
        }));
        s.SetDelay(0.5f);
        s.SetLoops(1).SetEase(Ease.Linear).OnComplete(() =>
        {
            PlayAudio(wordName, "card_" + wordName + cardIndex, () =>
            {
                Invoke("NextStep",1);
            });
        });
    }

    void NextStep()
    {
        // Each word is shown twice: cardIndex 1 moves to 2 on the same word; after 2 the word
        // counts as done and the next word starts at 1.
        if (cardIndex == 1)
        {
            cardIndex = 2;
            ResetCard();
        }else
        {
            cardIndex = 1;
            cardStep++;
            if(cardStep== trueWordList.Count) //开始拖拽
            {
                Debug.Log("开始拖拽");
                ShuShuFunc("bplay_item_s2");
                UnitySingleton<SoundManager>.Instance.PlaySound(Pinyin_Const.abName + Pinyin_Const.abSound, new string[] { "guide_lianyilian" }, SoundType.Effect);
                Destroy(cardGO);
                // cardStep now walks selectWordList from the first picked word.
                cardStep = 0;
                // Random.Range with ints excludes the upper bound, so this is 1 or 2, and that one
                // suffix is used for every drag puzzle.
                cardIndex= Random.Range(1, 3); //随机索引表示图片是否需要切换
                InitDragGO();
            }else
            {
                InitCard();
            }
        }
    }

    void InitDragGO()
    {
        Debug.Log(selectWordList[cardStep]);
        // The prefab comes from the word's bundle and is named Word_ + word + cardIndex; for a
        // word w with cardIndex 2 that is Word_w2.
        InitPrefab(selectWordList[cardStep], "Word_" + selectWordList[cardStep]+ cardIndex, (go) =>
        {
            wordGO = Instantiate(go);
            wordGO.transform.parent = this.transform.parent;
            wordGO.transform.localPosition = Vector3.zero;
            wordGO.transform.localScale = Vector3.one;
            wordGO.SetActive(true);
            wordGOList.Clear();
            foreach (Transform tf in wordGO.transform.Find("TargetWord")) //标记色块容器
            {
                Debug.Log(tf.name);
                // Alpha 0 hides each slot while its GameObject stays in the list for pairing.
                tf.GetComponent<Image>().color = new Color32(255, 255, 225, 0);
                wordGOList.Add(tf.gameObject);
            }
            dragList.Clear();
            foreach (Transform tf in wordGO.transform.Find("DragWord")) //拖拽容器
            {
                Debug.Log(tf.name);
                dragList.Add(tf.gameObject);
                // After Add, dragList.Count - 1 is this item's position, so the n-th DragWord
                // child is paired with the n-th TargetWord slot.
                tf.GetComponent<PracticeSceneDrag>().Init(SetCurrentCount, wordGOList[dragList.Count-1].transform);
            }
        });
    }

    public void SetCurrentCount()
    {
        // Each drag item receives this method as its callback in InitDragGO. The puzzle is
        // complete once the calls equal the number of slots; three slots need three calls.
        currentCount++;
        if (currentCount == wordGOList.Count) //拼读完成
        {
            Debug.Log("practice_" + selectWordList[cardStep] + cardIndex);
            // The next puzzle or the scene change waits for this audio to end. The scale pulse
            // below runs alongside it: 0.3 seconds up to 1.1, then 0.3 seconds back.
            PlayAudio(selectWordList[cardStep], "practice_" + selectWordList[cardStep] + cardIndex, () =>
            {
                Destroy(wordGO);
                currentCount = 0;
                cardStep = cardStep + 1;
                // cardStep reaching the count of kept words means every picked word had its
                // puzzle. gameType from the menu picks the follow-up scene, and any other value
                // opens nothing.
                if(cardStep==trueWordList.Count)
                {
                    Debug.Log(Pinyin_LianxiMenu.gameType);
                    ShuShuFunc("bplay_item_s3");
                    switch (Pinyin_LianxiMenu.gameType)
                    {
                        case 1:
                            UnitySingleton<LoadSceneManager>.Instance.OpenScene("PYLianxiTrain", () =>
                            {
                                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
                            });
                            break;
                        case 2:
                            UnitySingleton<LoadSceneManager>.Instance.OpenScene("PYLianxiCandy", () =>
                            {
                                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
                            });
                            break;
                        case 3:
                            UnitySingleton<LoadSceneManager>.Instance.OpenScene("PYLianxiSea", () =>
                            {
                                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
                            });
                            break;
                        case 4:
                            UnitySingleton<LoadSceneManager>.Instance.OpenScene("PYShoot", () =>
                            {
                                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
                            });
                            break;               
                        case 5:
                            UnitySingleton<LoadSceneManager>.Instance.OpenScene("PYWhacAMole", () =>
                            {
                                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
                            });
                            break;
                    }
                }else
                {
                    InitDragGO();
                }
            });
            wordGO.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.3f).OnComplete(() => {
                wordGO.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f).OnComplete(() => {

                    });
                });
        }
    }

    /// <summary>
    /// Has the same early returns as InitSprite, plus the this == null check, so a load that
    /// finishes after this object is destroyed instantiates nothing.
    /// </summary>
    void InitPrefab(string abName,string assetName, System.Action<GameObject> callBack = null)
    {
        UnitySingleton<ResourceManager>.Instance.LoadPrefab(Pinyin_Const.abName + abName, assetName, (objs) =>
        {
            if (objs.Length == 0)
            {
                return;
            }
            GameObject go = objs[0] as GameObject;
            if (go == null)
            {
                return;
            }
            if (this == null)
            {
                return;
            }
            if (callBack != null)
            {
                callBack(go);
            }
        });
    }

}
