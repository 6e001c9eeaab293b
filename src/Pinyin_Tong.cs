/*
 * Runs a tone exercise on a set of clickable Spine buttons, using the word type that
 * Pinyin_TongManager computed. Init loads one sprite per button. For word types 2 and 3 it also
 * spreads the buttons over two heights. Once every sprite has loaded, intro audio plays and
 * PlayGuideAudio pulses buttons 1 to 4 in turn with their sounds. Only after that walk are clicks
 * enabled and a Pinyin_GuideManager attached. Each accepted click plays that button's sound, sends
 * it away with an animation chosen by wordType, and destroys it. The fourth accepted click leads
 * to RSXLManager.Init.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Pinyin_Tong : MonoBehaviour
{
    /// <summary>
    /// Filled in the same order as clickBtns, so the 1-based index a listener receives maps to
    /// selectBtns[index - 1].
    /// </summary>
    private List<Button> selectBtns = new List<Button>();
    public Button[] clickBtns;
    public GameObject trueEffect;

    public Transform endPos;
    public GameObject[] startPos;

    /// <summary>
    /// Random 0 or 1 picked in Init; in word types 2 and 3 it decides which of the two startPos
    /// heights the even-indexed buttons get. It is static, so it is shared across instances.
    /// </summary>
    public static int posType;
    private int wordType;
    /// <summary>
    /// Starts false, so clicks do nothing until PlayGuideAudio finishes the walk; BtnOnClick clears
    /// it while a button is leaving and sets it again when the button is destroyed.
    /// </summary>
    private bool clickEnabled;
    /// <summary>
    /// Counts sprites that have finished loading; when it equals clickBtns.Length, the intro audio
    /// starts.
    /// </summary>
    private int initCount = 0;
    /// <summary>
    /// Number of accepted clicks; reaching 4 removes the guide manager and ends the exercise.
    /// </summary>
    private int level = 0;

    void Start()
    {
        Debug.Log(Pinyin_Const.levelName);
        Init();
    }

    void Init()
    {
        selectBtns.Clear();
        // Read once from the TongManager object; it decides both the layout below and the leaving
        // animation in BtnOnClick.
        wordType = GameObject.Find("TongManager").GetComponent<Pinyin_TongManager>().wordType;
        // Random.Range with int bounds excludes the maximum, so this yields 0 or 1.
        posType = UnityEngine.Random.Range(0, 2);

        switch (wordType)
        {
            case 1:
                for (int i = 0; i < clickBtns.Length; i++)
                {
                    // Copied per iteration so each listener keeps its own 1-based number; the same
                    // number builds the "shengdiao_" sprite name and the "tong_" sound name.
                    int index = i + 1;
                    clickBtns[i].onClick.AddListener(() => { BtnOnClick(index); });
                    selectBtns.Add(clickBtns[i]);
                    selectBtns[i].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "stand", true);
                    // Hidden at scale zero until InitSprite assigns the sprite and sets the scale
                    // back to one.
                    clickBtns[i].transform.Find("Image").transform.localScale = Vector3.zero;
                    InitSprite("PY" + Pinyin_Const.levelName, "shengdiao_" + Pinyin_Const.levelName + index, clickBtns[i].transform.Find("Image").gameObject, () =>
                    {
                        // Sprites arrive asynchronously in any order, so a counter rather than the
                        // loop index tells when the last one is in place.
                        initCount++;
                        if (initCount == clickBtns.Length)
                        {
                            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "guide1_tone" }, SoundType.Operate, false, PlayAudio);
                        }
                    });
                }
                break;
            case 2:
                for (int i = 0; i < clickBtns.Length; i++)
                {
                    int index = i + 1;
                    clickBtns[i].onClick.AddListener(() => { BtnOnClick(index); });
                    // With posType 0, buttons 0 and 2 go to the startPos[0] height and the others
                    // to startPos[1]; posType 1 swaps them. Here the parent is moved, keeping its
                    // x and z, and BtnOnClick later moves the parent too.
                    if (posType == 0)
                    {
                        if (i == 0 || i == 2)
                        {
                            clickBtns[i].transform.parent.position = new Vector3(clickBtns[i].transform.parent.position.x, startPos[0].transform.position.y, clickBtns[i].transform.parent.position.z);
                        }
                        else
                        {
                            clickBtns[i].transform.parent.position = new Vector3(clickBtns[i].transform.parent.position.x, startPos[1].transform.position.y, clickBtns[i].transform.parent.position.z);
                        }
                    }
                    else
                    {
                        if (i == 0 || i == 2)
                        {
                            clickBtns[i].transform.parent.position = new Vector3(clickBtns[i].transform.parent.position.x, startPos[1].transform.position.y, clickBtns[i].transform.parent.position.z);
                        }
                        else
                        {
                            clickBtns[i].transform.parent.position = new Vector3(clickBtns[i].transform.parent.position.x, startPos[0].transform.position.y, clickBtns[i].transform.parent.position.z);
                        }
                    }
                    selectBtns.Add(clickBtns[i]);
                    selectBtns[i].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "stand", true);
                    clickBtns[i].transform.Find("Image").transform.localScale = Vector3.zero;
                    InitSprite("PY" + Pinyin_Const.levelName, "shengdiao_" + Pinyin_Const.levelName + index, clickBtns[i].transform.Find("Image").gameObject, () =>
                    {
                        initCount++;
                        if (initCount == clickBtns.Length)
                        {
                            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "guide1_tone" }, SoundType.Operate, false, PlayAudio);
                        }
                    });
                }
                break;
            case 3:
                for (int i = 0; i < clickBtns.Length; i++)
                {
                    int index = i + 1;
                    clickBtns[i].onClick.AddListener(() => { BtnOnClick(index); });
                    // Same two-height layout as word type 2, but the button itself is moved,
                    // matching the button-level move in BtnOnClick.
                    if (posType == 0)
                    {
                        if (i == 0 || i == 2)
                        {
                            clickBtns[i].transform.position = new Vector3(clickBtns[i].transform.position.x, startPos[0].transform.position.y, clickBtns[i].transform.position.z);
                        }
                        else
                        {
                            clickBtns[i].transform.position = new Vector3(clickBtns[i].transform.position.x, startPos[1].transform.position.y, clickBtns[i].transform.position.z);
                        }
                    }
                    else
                    {
                        if (i == 0 || i == 2)
                        {
                            clickBtns[i].transform.position = new Vector3(clickBtns[i].transform.position.x, startPos[1].transform.position.y, clickBtns[i].transform.position.z);
                        }
                        else
                        {
                            clickBtns[i].transform.position = new Vector3(clickBtns[i].transform.position.x, startPos[0].transform.position.y, clickBtns[i].transform.position.z);
                        }
                    }
                    selectBtns.Add(clickBtns[i]);
                    selectBtns[i].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "stand", true);
                    clickBtns[i].transform.Find("Image").transform.localScale = Vector3.zero;
                    InitSprite("PY" + Pinyin_Const.levelName, "shengdiao_" + Pinyin_Const.levelName + index, clickBtns[i].transform.Find("Image").gameObject, () =>
                    {
                        initCount++;
                        if (initCount == clickBtns.Length)
                        {
                            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "guide1_tone" }, SoundType.Operate, false, PlayAudio);
                        }
                    });
                }
                break;
            case 4:
                for (int i = 0; i < clickBtns.Length; i++)
                {
                    int index = i + 1;
                    clickBtns[i].onClick.AddListener(() => { BtnOnClick(index); });
                    selectBtns.Add(clickBtns[i]);
                    selectBtns[i].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "stand", true);
                    clickBtns[i].transform.Find("Image").transform.localScale = Vector3.zero;
                    InitSprite("PY" + Pinyin_Const.levelName, "shengdiao_" + Pinyin_Const.levelName + index, clickBtns[i].transform.Find("Image").gameObject, () =>
                    {
                        initCount++;
                        if (initCount == clickBtns.Length)
                        {
                            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "guide1_tone" }, SoundType.Operate, false, PlayAudio);
                        }
                    });
                }
                break;
        }
    }

    /// <summary>
    /// Handed to the guide manager as its callback; it replays the guide2_tone prompt.
    /// </summary>
    void GuideAudio()
    {
        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "guide2_tone" }, SoundType.Operate, false, () =>
        {
        });
    }

    /// <summary>
    /// Runs when guide1_tone ends and starts the pulse walk at button 1.
    /// </summary>
    void PlayAudio()
    {
        PlayGuideAudio(1);
    }

    /// <summary>
    /// For the given button, plays its sound and scales its image to 1.2 in 0.2s, then back to 1
    /// over 1s. It does this twice, then recurses with index + 1. After index 4 it plays
    /// guide2_tone, enables clicks and adds the guide manager. Example: index 2 works on
    /// selectBtns[1] and then calls itself with 3. SetLoops(1, Yoyo) is a single pass, so the
    /// return to 1 comes from the second tween.
    /// </summary>
    void PlayGuideAudio(int index)
    {
        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.levelName, new string[] { "tong_" + Pinyin_Const.levelName + index }, SoundType.Operate, false, null);
        selectBtns[index - 1].transform.Find("Image").DOScale(1.2f, 0.2f).SetLoops(1, LoopType.Yoyo).OnComplete(() =>
        {
            selectBtns[index - 1].transform.Find("Image").DOScale(1f, 1f).OnComplete(() =>
            {
                UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.levelName, new string[] { "tong_" + Pinyin_Const.levelName + index }, SoundType.Operate, false, null);
                selectBtns[index - 1].transform.Find("Image").DOScale(1.2f, 0.2f).SetLoops(1, LoopType.Yoyo).OnComplete(() =>
                {
                    selectBtns[index - 1].transform.Find("Image").DOScale(1f, 1f).OnComplete(() =>
                    {
                        // The walk covers buttons 1 to 4, so at least four buttons are needed.
                        if (index < 4)
                        {
                            PlayGuideAudio(index + 1);
                        }
                        else
                        {
                            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "guide2_tone" }, SoundType.Operate, false, () =>
                            {
                                clickEnabled = true;
                                gameObject.AddComponent<Pinyin_GuideManager>();
                                gameObject.GetComponent<Pinyin_GuideManager>().Init(true, GuideAudio);
                            });
                        }
                    });
                });
            });
        });
    }

    /// <summary>
    /// Takes the 1-based button number bound in Init.
    /// </summary>
    void BtnOnClick(int btnIndex)
    {
        if (!clickEnabled)
        {
            return;
        }
        // Cleared before any audio so taps during the leaving animation are ignored; each branch
        // below sets it again once the button is destroyed.
        clickEnabled = false;
        // The component exists here because clicks are only enabled in the same callback that adds
        // it.
        gameObject.GetComponent<Pinyin_GuideManager>().Reset();

        level++;
        // The guide is removed on the fourth click; the scene change waits for that button's
        // animation to finish.
        if (level == 4)
        {
            Destroy(gameObject.GetComponent<Pinyin_GuideManager>());
        }
        TrueEffectFunc(selectBtns[btnIndex - 1].transform.Find("Image").position);
        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.levelName, new string[] { "tong_" + Pinyin_Const.levelName + btnIndex }, SoundType.Operate, false, delegate {
            // Word type 1 hides the image and moves the button to the last sibling so it draws on
            // top. A one-second scale tween on this object sets when the word-type music starts,
            // and the end of the "go" animation destroys the button.
            if (wordType == 1)
            {
                selectBtns[btnIndex - 1].transform.Find("Image").gameObject.SetActive(false);
                selectBtns[btnIndex - 1].transform.SetAsLastSibling();
                transform.DOScale(Vector3.one, 1f).OnComplete(() =>
                {
                    UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "tongmusic" + wordType }, SoundType.Effect, false, null);
                });
                selectBtns[btnIndex - 1].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "go", false).Complete += (Spine.TrackEntry a) =>
                {
                    Destroy(selectBtns[btnIndex - 1].gameObject);
                    clickEnabled = true;
                    if (level == 4)
                    {
                        NextScene();
                    }
                };
            }
            else if (wordType == 3)
            {
                UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "bubble_out" }, SoundType.Effect, false, null);
                selectBtns[btnIndex - 1].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "go", false);
                selectBtns[btnIndex - 1].transform.DOMoveY(endPos.position.y, 2).SetEase(Ease.Linear).OnComplete(() =>
                {
                    Destroy(selectBtns[btnIndex - 1].gameObject);
                    clickEnabled = true;
                    if (level == 4)
                    {
                        NextScene();
                    }
                });
            }
            else
            {
                UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "tongmusic" + wordType }, SoundType.Effect, false, null);
                selectBtns[btnIndex - 1].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "go", false);
                (wordType == 2 ? selectBtns[btnIndex - 1].transform.parent : selectBtns[btnIndex - 1].transform).DOMoveY(endPos.position.y, 2).SetEase(Ease.Linear).OnComplete(() =>
                {
                    Destroy(selectBtns[btnIndex - 1].gameObject);
                    clickEnabled = true;
                    if (level == 4)
                    {
                        NextScene();
                    }
                });
            }
        });
    }

    /// <summary>
    /// Reuses one effect object: it is moved to the given position, shown, played once and hidden
    /// when its animation completes.
    /// </summary>
    public void TrueEffectFunc(Vector3 vec)
    {
        trueEffect.transform.position = vec;
        trueEffect.SetActive(true);
        trueEffect.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "stand", false).Complete += (Spine.TrackEntry a) =>
        {
            trueEffect.SetActive(false);
        };
    }

    /// <summary>
    /// Loads one sprite and applies it to assetGO's Image at native size. It returns quietly on an
    /// empty result, a non-sprite, or a missing target. The callback runs only after a successful
    /// assignment, so Init's counter counts only loaded sprites.
    /// </summary>
    void InitSprite(string bundleName, string assetName, GameObject assetGO, Action callback = null)
    {
        UnitySingleton<ResourceManager>.Instance.LoadSprite(bundleName, new string[] { assetName }, objs =>
        {
            if (objs.Length == 0)
            {
                return;
            }
            Sprite assetSprite = objs[0] as Sprite;
            if (assetSprite == null)
            {
                return;
            }
            if (assetGO == null)
            {
                return;
            }
            assetGO.GetComponent<Image>().sprite = assetSprite;
            assetGO.GetComponent<Image>().SetNativeSize();
            // Restores the scale that Init set to zero, which reveals the image.
            assetGO.transform.localScale = Vector3.one;
            if (callback != null)
            {
                callback();
            }
        });
    }

    void NextScene()
    {
        GameObject.Find("RSXLManager").GetComponent<RSXLManager>().Init();
    }
}
