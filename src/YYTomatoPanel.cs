/*
 * Grows a tomato in five stages on a timer. Start keeps five words from list 1, and InitItem takes
 * out a random trueAnswer, which this class only logs. SetTime raises the level every 7 s. Each
 * stage plays the kettle's "stand", then the tomato's plant animation, then updates the progress
 * bar.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;

public class YYTomatoPanel : MonoBehaviour {
    public GameObject tomato;
    public GameObject kettle;
    List<string> wordInfoList = new List<string>();
    int level;

    string trueAnswer = "";

    void Start() {
        wordInfoList = WordInfo.GetWordList(1);
        if (wordInfoList.Count > 5) {
            wordInfoList.RemoveAt(Random.Range(0, wordInfoList.Count));
        }
        InitItem();
    }

    void InitItem() {
        trueAnswer = wordInfoList[Random.Range(0, wordInfoList.Count)];
        wordInfoList.Remove(trueAnswer);
        Debug.Log("dbgLog:" + trueAnswer);
        StartCoroutine(SetTime());
    }

    IEnumerator SetTime() {
        // level rises synchronously in SetTomatoStauts, so the loop runs five stages: at 2, 9, 16,
        // 23 and 30 s, ending at 35 s.
        while (level < 5) {
            yield return new WaitForSeconds(2f);
            SetTomatoStauts();
            yield return new WaitForSeconds(5f);
        }
        yield return null;
    }

    void SetTomatoStauts() {
        level++;
        kettle.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "stand", false).Complete += delegate (Spine.TrackEntry trackEntry) {
            // Names run plant01 to plant05. level is read when the kettle finishes, and progress
            // level-1 runs 0 to 4.
            tomato.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "plant0" + level, false).Complete += delegate (Spine.TrackEntry trackEntry1) {
                transform.Find("ProgressBar").GetComponent<ProgressBarManager>().SetProgress(level - 1);
            };
        };
    }
}
