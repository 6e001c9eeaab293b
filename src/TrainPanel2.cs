/*
 * Runs a tap-to-choose pinyin round. Start makes a tap on the train replay the level letter and
 * wires each button to CheckAnswer with its own index. It then fills the buttons, one random
 * button with the current letter and the rest with distinct random letters from the section's word
 * list, and slides the train in. When the train stops, a three-clip prompt plays in sequence and a
 * finger hint shows until the first mouse press. Each tap plays the tapped button's letter; the
 * target index locks further taps, plays success and drives the train off to
 * PracticeManager.EndPanel, while others play a wrong sound.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class TrainPanel2 : MonoBehaviour {
    public GameObject train;
    public List<Button> btnList = new List<Button>();
    public float startPos = 1920f;
    public float middlePos = -280f;
    public float endPos = -2500f;
    string levelName = "j";
    /// <summary>
    /// Letters already placed on buttons, seeded with levelName so distractors repeat neither it
    /// nor each other.
    /// </summary>
    List<string> showWordList = new List<string>();
    int targetIndex = 0;
    string resPath = "Sprites/Level1/Train/";
    bool checkEnabled = true;
    /// <summary>
    /// Counts PlayAudio calls; values 0, 1 and 2 select the three prompt clips in turn.
    /// </summary>
    int audioStep = 0;
    GameObject finger;
    void Start() {
        resPath = "Sprites/Level" + AppConst.sec_id + "/Train/";
        levelName = Pinyin_Const.levelName;

        train.GetComponent<Button>().onClick.AddListener(() => {
            RePlay();
        });

        for (int i = 0; i < btnList.Count; i++) {
            Button btn = btnList[i];
            if (btn != null) {
                // A per-iteration copy, so each listener captures its own index rather than the
                // shared loop variable's final value.
                int index = i;
                btn.onClick.AddListener(() => {
                    CheckAnswer(index);
                });
            }
        }
        InitWord();
        TrainMove();
        finger = GameObject.Find("Finger");
        if (finger != null) {
            finger.SetActive(false);
        }
    }

    IEnumerator CheckClick() {
        bool checkClickEnabled = true;
        while (checkClickEnabled) {
            yield return null;
            if (Input.GetMouseButton(0)) {
                checkClickEnabled = false;
                finger.SetActive(false);
            }
        }
    }

    //初始化按钮
    public void InitWord() {
        showWordList.Clear();
        // 0 to Count - 1, since the integer upper bound is excluded.
        targetIndex = Random.Range(0, btnList.Count);
        showWordList.Add(levelName);
        for (int i = 0; i < btnList.Count; i++) {
            if (i == targetIndex) {
                InitTrueSelectWord(i);
            } else {
                InitFlaseSelectWord(i);
            }
        }
    }

    private void InitTrueSelectWord(int selectWordIndex) {
        Image wordImg = btnList[selectWordIndex].transform.GetComponent<Image>();
        // On success the button object is renamed to levelName, which CheckAnswer later reads to
        // choose the letter sound.
        UnitySingleton<ResourceManager>.Instance.LoadSprite("PY" + Pinyin_Const.levelName, new string[] { "drag_" + levelName, ".png" }, (UnityEngine.Object[] objs) => {
            if (objs.Length == 0) {
                return;
            }
            Sprite wordSprite = objs[0] as Sprite;
            if (wordSprite == null) {
                return;
            }
            if (wordImg == null) {
                return;
            }
            wordImg.sprite = wordSprite;
            wordImg.SetNativeSize();
            wordImg.gameObject.name = levelName;
        });
    }
    private void InitFlaseSelectWord(int selectWordIndex) {
        // Redraws until the entry is unused; the loop ends only if the list holds enough distinct
        // entries besides levelName, e.g. 4 buttons need 3 more.
        string wordName = WordListInfo.GetWordList(AppConst.sec_id)[Random.Range(0, WordListInfo.GetWordList(AppConst.sec_id).Count)];
        while (showWordList.Contains(wordName)) {
            wordName = WordListInfo.GetWordList(AppConst.sec_id)[Random.Range(0, WordListInfo.GetWordList(AppConst.sec_id).Count)];
        }
        showWordList.Add(wordName);
        Image wordImg = btnList[selectWordIndex].transform.GetComponent<Image>();
        UnitySingleton<ResourceManager>.Instance.LoadSprite("PY" + wordName, new string[] { "drag_" + wordName, ".png" }, (UnityEngine.Object[] objs) => {
            if (objs.Length == 0) {
                return;
            }
            Sprite wordSprite = objs[0] as Sprite;
            if (wordSprite == null) {
                return;
            }
            if (wordImg == null) {
                return;
            }
            wordImg.sprite = wordSprite;
            wordImg.SetNativeSize();
            // The name drives CheckAnswer's sound lookup: bundle "PY" + name, clip "letter_" +
            // name.
            wordImg.gameObject.name = wordName;
        });
    }

    private void TrainMove() {
        train.transform.localPosition = new Vector3(startPos, train.transform.localPosition.y, train.transform.localPosition.z);
        train.transform.Find("TrainAnimation").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "action_train", true);
        train.transform.DOLocalMoveX(middlePos, 3).SetEase(Ease.InQuad).SetLoops(1).OnComplete(() => {
            train.transform.Find("TrainAnimation").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "action_train2", true);
            PlayAudio();
            // Unlike the drag round, the finger is only shown, without bobbing.
            if (finger != null) {
                finger.SetActive(true);
                StartCoroutine(CheckClick());
            }
        });
    }

    //播放说话
    private void PlayAudio() {
        if (train == null) {
            return;
        }
        // Steps 0 and 1 pass PlayAudio as the completion callback, so train3_1 leads to the letter
        // sound, which leads to train3_2; that last call has no callback and ends the chain.
        if (audioStep == 0) {
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "train3_1", GameObject.Find("AudioClip").GetComponent<AudioSource>(), PlayAudio);
        } else if (audioStep == 1) {
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.levelName, "letter_" + Pinyin_Const.levelName, GameObject.Find("AudioClip").GetComponent<AudioSource>(), PlayAudio);
        } else if (audioStep == 2) {
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "train3_2", GameObject.Find("AudioClip").GetComponent<AudioSource>());
        }
        audioStep++;
    }
    /// <summary>
    /// Lets the player hear the level letter again at any time.
    /// </summary>
    private void RePlay() {
        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.levelName, "letter_" + Pinyin_Const.levelName, GameObject.Find("AudioClip").GetComponent<AudioSource>());
    }
    public void CheckAnswer(int index) {
        if (!checkEnabled) {
            return;
        }

        // Plays the tapped letter by the button's object name, which the load callbacks set.
        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + btnList[index].transform.name, "letter_" + btnList[index].transform.name, GameObject.Find("AudioClip").GetComponent<AudioSource>());
        if (index == targetIndex) {
            checkEnabled = false;
            // The level letter plays again, then a success sound chosen from sound_success1 to 3.
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.levelName, "letter_" + Pinyin_Const.levelName, GameObject.Find("AudioClip").GetComponent<AudioSource>(), () => {
                UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "sound_success" + Random.Range(1, 4), GameObject.Find("AudioClip").GetComponent<AudioSource>());
            });

            train.transform.Find("TrainAnimation").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "action_train", true);

            train.transform.DOLocalMoveX(endPos, 3).SetEase(Ease.InQuad).SetLoops(1).OnComplete(() => {
                GameObject.Find("PracticeManager").GetComponent<PracticeManager>().EndPanel();
            });
        } else {
            checkEnabled = true;
            // Random.Range(1, 3) picks sound_wrong1 or 2; checking stays enabled so the player can
            // try again.
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "sound_wrong" + Random.Range(1, 3), GameObject.Find("AudioClip").GetComponent<AudioSource>());
        }
    }
}
