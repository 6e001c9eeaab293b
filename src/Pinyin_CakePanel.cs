/*
 * Runs a practice round in which a spoken pinyin letter must be matched with one of the buttons.
 * Clicks are accepted only after the prompt audio ends, and a guide component is reset on each
 * attempt. Each correct answer reveals the next cake; after three, the end effect and voice play
 * and the practice manager is re-initialised. A wrong answer plays an error sound and makes the
 * button jump before clicks are accepted again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Pinyin_CakePanel : Pinyin_Pra_Click
{
    public GameObject endEffect;
    public GameObject[] cakes;

    void Start()
    {
        wordList.Clear();
        wordList = WordListInfo.GetWordList(AppConst.sec_id);
        // item_id is 1-based, so item 1 reads entry 0 of the section's level list.
        answer = WordListInfo.GetLevelList(AppConst.sec_id)[AppConst.item_id - 1];
        PlayAudio();
        for (int i = 0; i < selectBtns.Length; i++)
        {
            int index = i;
            selectBtns[i].onClick.AddListener(() => CheckAnswer(index));
        }
        level = 0;
        Init();
        gameObject.AddComponent<Pinyin_GuideManager>();
        // The guide receives PlayAudio so that it can replay the prompt.
        gameObject.GetComponent<Pinyin_GuideManager>().Init(true, PlayAudio);
    }

    private void PlayAudio()
    {
        // Chained audio: first the prompt, then the target letter, and only after that are clicks
        // enabled.
        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "find_pinyin" }, SoundType.Operate, false, () =>
        {

            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.levelName, new string[] { "letter_" + answer }, SoundType.Operate, false, () =>
            {
                clickEnabled = true;
            });
        });
    }

    public override void CheckAnswer(int index)
    {
        if (!clickEnabled)
        {
            return;
        }
        gameObject.GetComponent<Pinyin_GuideManager>().Reset();
        // Blocks further clicks while this answer's audio and feedback run.
        clickEnabled = false;
        // The button's text selects both the bundle ("PY" + text) and the clip ("letter_" + text).
        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + selectBtns[index].transform.Find("Text").GetComponent<Text>().text, new string[] { "letter_" + selectBtns[index].transform.Find("Text").GetComponent<Text>().text }, SoundType.Effect, false, () =>
        {
            if (answer.Equals(selectBtns[index].transform.Find("Text").GetComponent<Text>().text))
            {
                UnityEngine.Debug.Log("选择正确:cake");
                // The int Random.Range excludes its maximum, so this plays success clip 2 or 3.
                UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "sound_success" + Random.Range(2, 4) }, SoundType.Effect, false, () =>
                {
                    level++;
                    // Level 1 shows cakes[0], so cakes needs at least three entries.
                    cakes[level - 1].SetActive(true);
                    if (level == 3)
                    {
                        UnityEngine.Debug.Log("GameOver");
                        Destroy(gameObject.GetComponent<Pinyin_GuideManager>());
                        // After the third cake, the guide is removed and the ending starts after 2
                        // seconds.
                        Invoke("EndVoice", 2);
                    }
                    else
                    {
                        gameObject.GetComponent<Pinyin_GuideManager>().Reset();
                        LoadingAnimation(Vector3.zero);
                        Invoke("PlayAudio", 1);
                        // After 1 second the next prompt plays and Init sets up the next question.
                        Invoke("Init", 1);
                    }
                });
                TrueEffectFunc(selectBtns[index].transform.position);
            }
            else
            {
                UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "sound_wrong" + Random.Range(1, 3) }, SoundType.Effect);
                // The jump takes 1 second, and clicks come back only when it completes.
                selectBtns[index].transform.DOLocalJump(selectBtns[index].transform.localPosition, 10, 2, 1).OnComplete(() => { clickEnabled = true; });
            }
        });
    }

    private void EndVoice()
    {
        endEffect.SetActive(true);
        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "cake_success", "thanks" }, SoundType.Operate, false, () =>
        {
            // Two seconds after the ending voice, control goes back to the practice manager.
            Invoke("EnterScene", 2);
        });
    }

    private void EnterScene()
    {
        GameObject.Find("PracticeManager").GetComponent<Pinyin_PracticeManager>().Init();
    }
}
