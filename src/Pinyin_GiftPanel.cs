/*
 * Runs a four-round drag game on Pinyin_Pra_Drag around a gift box: each round Init picks an
 * unused answer from 1 to 4, plays its audio and loads the plain gift image into targetWord. A
 * correct drop hides that option and swaps in the answer's gift image. After the success sound it
 * starts the next round, or on the fourth closes the gift and plays the ending sequence.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using System.Linq;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 送礼物页面
/// </summary>
public class Pinyin_GiftPanel : Pinyin_Pra_Drag
{
    public GameObject endEffect;
    public SkeletonGraphic gift;
    List<string> answerList = new List<string>();
    void Start()
    {
        answerList.Clear();
        wordList.Clear();
        wordList = WordListInfo.GetWordList(AppConst.sec_id);
        answer = WordListInfo.GetLevelList(AppConst.sec_id)[AppConst.item_id - 1];
        Init();
        // Opens the gift box once; later rounds only change targetWord's sprite.
        gift.AnimationState.SetAnimation(0, "open", false);

        gameObject.AddComponent<Pinyin_GuideManager>();
        gameObject.GetComponent<Pinyin_GuideManager>().Init(true, PlayAudio);
    }

    private void PlayAudio()
    {
        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "guide_gift" }, SoundType.Operate, false,
            () =>
            {
                UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.levelName, new string[] { "tong_" + WordListInfo.GetLevelList(AppConst.sec_id)[AppConst.item_id - 1] + answer }, SoundType.Operate, false, () =>
                 {
                     clickEnabled = true;
                 });
            });
    }

    protected override void Init()
    {
        selectList.Clear();
        // Answers are the strings 1 to 4, rerolled until unused, so the four rounds cover each
        // value once.
        int randNum = Random.Range(0, 4);

        answer = (randNum + 1).ToString();
        while (answerList.Contains(answer))
        {
            randNum = Random.Range(0, 4);
            answer = (randNum + 1).ToString();
        }
        answerList.Add(answer);
        selectList.Add(answer);

        PlayAudio();

        InitSprite("PY" + Pinyin_Const.levelName, "gift_" + Pinyin_Const.levelName, targetWord, null);

        InitTarget();
    }

    protected override void CheckAnswer(string checkName)
    {
        if (!clickEnabled)
        {
            return;
        }

        gameObject.GetComponent<Pinyin_GuideManager>().Reset();
        clickEnabled = false;

        // checkName is matched against both answer and the option objects' names, so option names
        // must be the answer strings.
        if (answer.Equals(checkName))
        {
            Debug.Log("选择正确:gift");
            foreach (GameObject item in selectBtns)
            {
                if (item.name.Equals(checkName))
                {
                    // Scaling to zero hides the placed option while leaving it in selectBtns.
                    item.transform.localScale = Vector3.zero;
                }
            }
            // Loads the variant with the answer appended, for example answer 3 gives gift_ plus
            // levelName plus 3.
            InitSprite("PY" + Pinyin_Const.levelName, "gift_" + Pinyin_Const.levelName + answer, targetWord, null);
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "sound_" + "success" + Random.Range(2, 4) }, SoundType.Operate, false, () =>
             {
                 level++;
                 if (level == 4)
                 {
                     Debug.Log("GameOver");
                     Destroy(gameObject.GetComponent<Pinyin_GuideManager>());
                     // Ending order: close, then the cheering line starts while targetWord hides
                     // and success plays, then endEffect shows and stand loops.
                     gift.AnimationState.SetAnimation(0, "close", false).Complete += (a) =>
                    {
                        EndVoice();
                        targetWord.SetActive(false);
                        gift.AnimationState.SetAnimation(0, "success", false).Complete += (b) =>
                       {
                           endEffect.SetActive(true);
                           gift.AnimationState.SetAnimation(0, "stand", true);
                       };
                     };
                 }
                 else
                 {
                     gameObject.GetComponent<Pinyin_GuideManager>().Reset();
                     LoadingAnimation(Vector3.zero);
                     // clickEnabled stays false until the new round's PlayAudio finishes.
                     Invoke("Init", 1f);
                 }
             });
        }
        else
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "sound_" + "wrong" + Random.Range(1,3) }, SoundType.Operate, false, null);
            // A wrong drop only plays a sound and unlocks input at once.
            clickEnabled = true;
        }
    }

    private void EndVoice()
    {
        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "cheers_gift" }, SoundType.Operate, false, EnterScene);
    }

    private void EnterScene()
    {
        GameObject.Find("PracticeManager").GetComponent<Pinyin_PracticeManager>().EndPanel();
    }
}
