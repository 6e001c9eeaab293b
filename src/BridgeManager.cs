/*
 * Runs one bridge game of five rounds. Each round InitWord picks a word not yet played for the
 * section, shows its picture in the bubble, splits it into letters for one of two BridgePanel
 * objects and plays its audio. Move walks the character to endPOs; when the tween ends, the end
 * character cheers, the level counter and progress bar advance, and either a new round starts or,
 * after the fifth, the balance panel opens. The word history and the level counter persist across
 * rounds on this object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;

public class BridgeManager : MonoBehaviour {

    /// <summary>
    /// panelList[0] is used for five-letter words and panelList[1] for every other length.
    /// </summary>
    public List<GameObject> panelList = new List<GameObject>();

    //气泡文字
    public Image paopao;

    public GameObject startSpine;
    public GameObject endSpine;
    public SkeletonGraphic anim;
    public SkeletonGraphic endAnim;
    //玩过的单词
    List<string> showWordList = new List<string>();
    //人物资源路径
    string resPath = "Sprites/Bridge/";

    //打乱单词 用到的回调函数
    Action<string> callback;

    public GameObject startPos;
    public GameObject endPOs;

    /// <summary>
    /// level counts finished rounds, and EndAnimation ends the game once it reaches 5.
    /// </summary>
    int level;
    /// <summary>
    /// audioStep 0 plays the shared intro clip; every later call plays only the current word's
    /// clip, since audioStep is never reset.
    /// </summary>
    int audioStep;

    GameObject finger;
    Vector3 fingerPos;

    private void Start() {
        NativeManager.StatisticFunc("BridgeEnter", AppConst.sec_id.ToString());

        ShuShuFunc("bplay_item_s1");

        Reset();
        InitWord();

        finger = GameObject.Find("Finger");
        if (finger != null) {
            finger.SetActive(false);
            // The finger stays hidden for one second, then FingerGuide points it from its own
            // position towards this object.
            Invoke("FingerGuide", 1f);
        }
    }

    private void FingerGuide() {
        if (finger != null) {
            finger.SetActive(true);
            finger.GetComponent<FingerGuideManager>().Init(finger.transform.position, transform.position, false, null);
        }
    }

    /**
     * 统计情况
     *
     * stepName  步骤名称
     */
    private void ShuShuFunc(string stepName) {
        LitJson.JsonData tempData = new LitJson.JsonData();
        tempData["sec_id"] = AppConst.sec_id.ToString();
        tempData["item_id"] = AppConst.item_id.ToString();
        tempData["trial"] = AppConst.trial;
        NativeManager.TAStatisticFunc(stepName, tempData);
    }

    //重置界面
    public void Reset() {
        startSpine.transform.position = startPos.transform.position;
        startSpine.transform.localScale = Vector3.one;
        endSpine.SetActive(false);
        StartCoroutine(StartAnimation());
    }

    //初始化单词
    public void InitWord() {
        List<string> wordList = BridgeWord.GetBridgeWord(AppConst.sec_id);

        // The draw repeats until it finds an unplayed word: section 5 has 7 words and section 6
        // has 5, so five rounds in section 6 leave exactly one candidate in the last round.
        string str = wordList[UnityEngine.Random.Range(0, wordList.Count)];
        while (showWordList.Contains(str)) {
            str = wordList[UnityEngine.Random.Range(0, wordList.Count)];
        }
        showWordList.Add(str);

        // The picture is looked up as "object_" + word, so "beizi" loads object_beizi, and it is
        // only applied when a Sprite comes back.
        UnitySingleton<ResourceManager>.Instance.LoadSprite("PYResBridge", new string[] { "object_" + str }, (objs) => {
            if (objs.Length == 0) return;
            Sprite sp = objs[0] as Sprite;
            if (sp == null) return;
            paopao.sprite = sp;
            paopao.SetNativeSize();
        });

        paopao.SetNativeSize();

        List<string> panelWordList = new List<string>();
        for (int i = 0; i < str.Length; i++) {
            // Each character becomes its own string: "beizi" gives b, e, i, z, i and, being five
            // long, goes to panelList[0].
            panelWordList.Add(str.Substring(i, 1));
            Debug.Log(panelWordList[i]);
        }
        Debug.Log(str.Length);

        if (str.Length == 5) {
            panelList[0].GetComponent<BridgePanel>().InitWord(panelWordList);
            panelList[1].SetActive(false);
            panelList[0].SetActive(true);
        } else {
            panelList[1].GetComponent<BridgePanel>().InitWord(panelWordList);
            panelList[0].SetActive(false);
            panelList[1].SetActive(true);
        }

        PlayAudio();
    }

    void PlayAudio() {
        if (paopao == null) return;
        if (audioStep == 0) {
            // The first call plays "bridge" with PlayAudio as its completion callback; audioStep
            // is 1 by then, so that callback plays "bridge_" plus the newest word.
            SoundManager.Instance.PlaySound("PYResBridge", "bridge", GameObject.Find("AudioClip").GetComponent<AudioSource>(), PlayAudio);
        } else {
            SoundManager.Instance.PlaySound("PYResBridge", "bridge_" + showWordList[showWordList.Count - 1], GameObject.Find("AudioClip").GetComponent<AudioSource>());
        }
        audioStep++;
    }

    //移动动画
    public void Move(Action<string> _callback) {
        StartCoroutine(MoveAnimation());
        startSpine.transform.DOMoveX(endPOs.transform.position.x, 5f).SetEase(Ease.Linear).OnComplete(() => {
            // Scaling the walking character to zero hides it, and the end character takes its
            // place.
            startSpine.transform.localScale = Vector3.zero;
            endSpine.SetActive(true);
            StartCoroutine(EndAnimation());
        });
    }

    //移动动画协程
    public IEnumerator MoveAnimation() {
        anim.AnimationState.SetAnimation(0, "act_role_go", true);
        yield return null;
    }

    //待机协程
    public IEnumerator StartAnimation() {
        anim.AnimationState.SetAnimation(0, "act_role_stand", true);
        yield return null;
    }

    //结束动画协程
    public IEnumerator EndAnimation() {
        //尖叫声
        SoundManager.Instance.PlaySound("PY" + Pinyin_Const.abSound, "sound_bridgecheer", GameObject.Find("AudioClip").GetComponent<AudioSource>());
        var trackEntry = endAnim.AnimationState.SetAnimation(0, "bridge_blh_cheer", false);
        // The round is counted only after the cheer animation completes.
        yield return new WaitForSpineAnimationComplete(trackEntry);

        level++;
        GameObject.Find("GameProgressBar").GetComponent<GameProgressBar>().SetStarsShowCout(level);

        // Round 1 logs s2, round 2 s3, round 3 s4, round 4 logs nothing and round 5 logs s5; Start
        // has already logged s1.
        if (level < 4) {
            ShuShuFunc("bplay_item_s" + (level + 1));
        } else if (level == 5) {
            ShuShuFunc("bplay_item_s5");
        }

        // Rounds 1 to 4 reset the character and deal a new word; after round 5 a one-second pause
        // comes before EndPanel.
        if (level < 5) {
            Reset();
            InitWord();
        } else {
            yield return new WaitForSeconds(1f);
            EndPanel();
        }
        yield return null;
    }

    public void EndPanel() {
        NativeManager.StatisticFunc("BridgeEnd", AppConst.sec_id.ToString());
        // The end screen is the BalancePanel prefab from the PYPrefabs bundle.
        PanelManager.Instance.OpenPanel("PYPrefabs", "BalancePanel", null, 0);
    }
}
