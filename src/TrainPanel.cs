/*
 * Runs a drag-to-match pinyin round. Start draws a random trainType (0 or 1) and a target slot,
 * then fills the slots: the target slot gets a prompt sprite and the rest get letter sprites. It
 * then names the draggable pieces, shows only the frame at the target slot and slides the train
 * in. When the train stops, a voice prompt chosen by trainType plays and a finger hint bobs until
 * the first mouse press. Dropping a piece on the target slot calls CheckAnswer through
 * CollisionDetectionManager. A matching name locks further checks, reveals the letter, hides the
 * piece and drives the train off to PracticeManager.EndPanel.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrainPanel : MonoBehaviour {
    public GameObject train;
    public GameObject[] targetWords;
    public GameObject[] frames;
    public GameObject[] selectWords;
    /// <summary>
    /// Local X positions for the train: it tweens from startPos to middlePos on entry and from
    /// middlePos to endPos after a correct answer, 3 seconds each with InQuad easing.
    /// </summary>
    public float startPos = 1920f;
    public float middlePos = -280f;
    public float endPos = -2500f;
    /// <summary>
    /// Replaced in Start by Pinyin_Const.levelName; it prefixes sprite names and the names given to
    /// the draggable pieces.
    /// </summary>
    string levelName = "v";
    /// <summary>
    /// Index shared by targetWords, frames and selectWords; being static, each Start overwrites the
    /// one value seen by every reader.
    /// </summary>
    public static int targetIndex = 0;
    string resPath = "Sprites/Level1/Train/";
    /// <summary>
    /// Cleared by the first correct answer so later drops are ignored.
    /// </summary>
    bool checkEnabled = true;
    /// <summary>
    /// 0 or 1; picks the prompt clip (train1 or train2) and which select-word loader runs.
    /// </summary>
    public static int trainType = 0;
    GameObject finger;
    /// <summary>
    /// Finger position captured when the train stops; each bob cycle snaps back to it.
    /// </summary>
    Vector3 fingerPos;
    /// <summary>
    /// Order matters: InitTarget sets targetIndex and trainType before InitSelectPanel and
    /// InitFrame read them, and finger is looked up here before the 3-second entry tween completes
    /// and uses it.
    /// </summary>
    void Start() {
        resPath = "Sprites/Level" + AppConst.sec_id + "/Train/";
        levelName = Pinyin_Const.levelName;
        InitTarget();
        InitSelectPanel();
        InitFrame();
        TrainMove();
        finger = GameObject.Find("Finger");
        if (finger != null) {
            finger.SetActive(false);
        }
    }

    /// <summary>
    /// Moves the finger to this panel's world Y over 1 second, then resets it to fingerPos and
    /// calls itself from OnComplete, so the bobbing repeats cycle after cycle.
    /// </summary>
    private void FingerAnimation() {
        finger.transform.DOMoveY(this.transform.position.y, 1f).SetEase(Ease.Linear).OnComplete(() => {
            finger.transform.position = fingerPos;
            FingerAnimation();
        });
    }
    /// <summary>
    /// Yields before the first check, so polling starts next frame; the first frame with the left
    /// button held hides the finger and ends the loop.
    /// </summary>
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

    //初始化要点击的拼音
    private void InitTarget() {
        // Integer Random.Range excludes the upper bound: trainType is 0 or 1, and with 3 target
        // words targetIndex is 0, 1 or 2.
        trainType = Random.Range(0, 2);
        targetIndex = Random.Range(0, targetWords.Length);

        for (int i = 0; i < targetWords.Length; i++) {
            Debug.Log(resPath + "drag_letter" + levelName + (i + 1));
            // Only the target slot gets the prompt sprite and collision detection; the others show
            // their own letter.
            if (targetIndex == i) {
                InitTrueTargetWord(i);
            } else {
                InitFalseTargetWord(i);
            }
        }
    }

    private void InitTrueTargetWord(int wordIndex) {
        Image targetWordsImage = targetWords[wordIndex].GetComponent<Image>();
        // Hidden until its sprite arrives; if the load returns nothing or a non-sprite, the slot
        // stays hidden.
        targetWordsImage.gameObject.SetActive(false);
        UnitySingleton<ResourceManager>.Instance.LoadSprite("PY" + Pinyin_Const.levelName, new string[] { "topic_letter" + levelName }, (UnityEngine.Object[] objs) => {
            if (objs.Length == 0) {
                return;
            }
            Sprite targetWordSprite = objs[0] as Sprite;
            if (targetWordSprite == null) {
                return;
            }
            if (targetWordsImage == null) {
                return;
            }
            targetWordsImage.sprite = targetWordSprite;
            targetWordsImage.SetNativeSize();
            targetWordsImage.gameObject.SetActive(true);

            // Only this slot gets CollisionDetectionManager, so CheckAnswer is reached solely
            // through drops onto the target slot.
            targetWords[wordIndex].AddComponent<CollisionDetectionManager>();
            targetWords[wordIndex].GetComponent<CollisionDetectionManager>().Init(CheckAnswer);
        });
    }
    private void InitFalseTargetWord(int wordIndex) {
        Image targetWordsImage = targetWords[wordIndex].GetComponent<Image>();
        targetWordsImage.gameObject.SetActive(false);
        // Sprite name for the slot's letter, e.g. levelName "v" and wordIndex 1 give
        // "drag_letterv2".
        UnitySingleton<ResourceManager>.Instance.LoadSprite("PY" + Pinyin_Const.levelName, new string[] { "drag_letter" + levelName + (wordIndex + 1) }, (UnityEngine.Object[] objs) => {
            if (objs.Length == 0) {
                return;
            }
            Sprite targetWordSprite = objs[0] as Sprite;
            if (targetWordSprite == null) {
                return;
            }
            if (targetWordsImage == null) {
                return;
            }
            targetWordsImage.sprite = targetWordSprite;
            targetWordsImage.SetNativeSize();
            targetWordsImage.gameObject.SetActive(true);
        });
    }

    //初始化拖动的拼音块
    private void InitSelectPanel() {
        for (int i = 0; i < selectWords.Length; i++) {
            if (trainType == 0) {
                InitTrueSelectWord(i);
            } else {
                InitFalseSelectWord(i);
            }

            // The name must match what CheckAnswer expects, e.g. levelName "v" and i 2 give "v3".
            selectWords[i].GetComponent<Image>().SetNativeSize();
            selectWords[i].name = levelName + (i + 1);
            // Scale reset to one; CheckAnswer shrinks the matched piece to zero to hide it.
            selectWords[i].transform.localScale = Vector3.one;
        }
    }

    private void InitTrueSelectWord(int wordIndex) {
        Image selectWordsImage = selectWords[wordIndex].GetComponent<Image>();
        UnitySingleton<ResourceManager>.Instance.LoadSprite("PY" + Pinyin_Const.levelName, new string[] { "drag_letter" + levelName + (wordIndex + 1) }, (UnityEngine.Object[] objs) => {
            if (objs.Length == 0) {
                return;
            }
            Sprite selectWordSprite = objs[0] as Sprite;
            if (selectWordSprite == null) {
                return;
            }
            if (selectWordsImage == null) {
                return;
            }
            selectWordsImage.sprite = selectWordSprite;
            selectWordsImage.SetNativeSize();
        });
    }
    private void InitFalseSelectWord(int wordIndex) {
        Image selectWordsImage = selectWords[wordIndex].GetComponent<Image>();
        UnitySingleton<ResourceManager>.Instance.LoadSprite("PY" + Pinyin_Const.levelName, new string[] { "drag_letter" + levelName + (wordIndex + 1) }, (UnityEngine.Object[] objs) => {
            if (objs.Length == 0) {
                return;
            }
            Sprite selectWordSprite = objs[0] as Sprite;
            if (selectWordSprite == null) {
                return;
            }
            if (selectWordsImage == null) {
                return;
            }
            selectWordsImage.sprite = selectWordSprite;
            selectWordsImage.SetNativeSize();
        });
    }

    //初始化外框
    private void InitFrame() {
        for (int i = 0; i < frames.Length; i++) {
            // Shows only the frame at targetIndex, so frames are expected in the same order as
            // targetWords.
            if (targetIndex == i) {
                frames[i].SetActive(true);
            } else {
                frames[i].SetActive(false);
            }
        }
    }

    //小火车动画
    private void TrainMove() {
        // Snaps to startPos on X while keeping Y and Z.
        train.transform.localPosition = new Vector3(startPos, train.transform.localPosition.y, train.transform.localPosition.z);
        train.transform.Find("TrainAnimation").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "action_train", true);

        // After 3 seconds the train switches to its idle loop, the prompt plays and the finger
        // hint starts.
        train.transform.DOLocalMoveX(middlePos, 3).SetEase(Ease.InQuad).SetLoops(1).OnComplete(() => {
            train.transform.Find("TrainAnimation").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "action_train2", true);
            PlayAudio();
            if (finger != null) {
                // Captured before the bobbing begins, so the loop always returns to the resting
                // spot.
                fingerPos = finger.transform.position;
                finger.SetActive(true);
                FingerAnimation();
                StartCoroutine(CheckClick());
            }
        });
    }

    //播放说话
    private void PlayAudio() {
        Debug.Log("PlayAudio");
        if (train == null) {
            return;
        }
        if (trainType == 0) {
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "train1", GameObject.Find("AudioClip").GetComponent<AudioSource>());
        } else {
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "train2", GameObject.Find("AudioClip").GetComponent<AudioSource>());
        }
    }

    private void CheckAnswer(string checkName) {
        if (!checkEnabled) {
            return;
        }
        // The dropped piece's name is compared with the name InitSelectPanel gave it; e.g.
        // levelName "v" and targetIndex 2 require "v3".
        if (checkName.Equals(levelName + (targetIndex + 1))) {
            checkEnabled = false;
            // The success sound chains after the letter sound; Random.Range(1, 4) picks
            // sound_success1 to 3.
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.levelName, "tong_" + levelName + (targetIndex + 1), GameObject.Find("AudioClip").GetComponent<AudioSource>(), () => {
                UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "sound_success" + Random.Range(1, 4), GameObject.Find("AudioClip").GetComponent<AudioSource>());
            });

            // The piece sharing the target's index is the one whose name matched, so scaling it to
            // zero hides the dropped piece.
            selectWords[targetIndex].transform.localScale = Vector3.zero;
            Image targetWordsImage = targetWords[targetIndex].GetComponent<Image>();
            // Replaces the prompt sprite in the target slot with the letter sprite.
            UnitySingleton<ResourceManager>.Instance.LoadSprite("PY" + Pinyin_Const.levelName, new string[] { "drag_letter" + levelName + (targetIndex + 1) }, (UnityEngine.Object[] objs) => {
                if (objs.Length == 0) {
                    return;
                }
                Sprite targetWordSprite = objs[0] as Sprite;
                if (targetWordSprite == null) {
                    return;
                }
                if (targetWordsImage == null) {
                    return;
                }
                targetWordsImage.sprite = targetWordSprite;
                targetWordsImage.SetNativeSize();
            });

            train.transform.Find("TrainAnimation").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "action_train", true);

            // Train drives off to endPos; the round ends when the tween completes.
            train.transform.DOLocalMoveX(endPos, 3).SetEase(Ease.InQuad).SetLoops(1).OnComplete(() => {
                GameObject.Find("PracticeManager").GetComponent<PracticeManager>().EndPanel();
            });
        } else {
            checkEnabled = true;
            // Random.Range(1, 3) picks sound_wrong1 or 2.
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "sound_wrong" + Random.Range(1, 3), GameObject.Find("AudioClip").GetComponent<AudioSource>());
        }
    }
}
