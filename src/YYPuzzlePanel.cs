/*
 * Runs picture-puzzle rounds over five words from list 1. Each round chooses trueName and spawns
 * one piece per start slot in a random order. Piece i targets endPosArray[i] and calls
 * SetPuzzleCount when placed. On the fourth placement the word is removed. If words remain, the
 * model wobbles, pieces are destroyed, progress advances and a new round begins; otherwise only
 * progress advances.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;

public class YYPuzzlePanel : MonoBehaviour {
    public GameObject[] startPosArray;
    public GameObject[] endPosArray;
    public GameObject puzzle;
    public GameObject puzzleModel;
    List<string> puzzleList = new List<string>();
    List<string> wordInfoList = new List<string>();

    string trueName = "";
    private int puzzleCount;

    void Start() {
        // List 1 has six words; removing one at random leaves five, which the progress math
        // expects.
        puzzleList = WordInfo.GetWordList(1);
        if (puzzleList.Count > 5) {
            puzzleList.RemoveAt(Random.Range(0, puzzleList.Count));
        }
        Init();
    }

    void Init() {
        puzzleCount = 0;
        trueName = puzzleList[Random.Range(0, puzzleList.Count)];

        // Redraws until it finds an unused index, making a random order of start slots. Pieces are
        // named "1", "2" and so on so SetPuzzleCount can find and destroy them.
        List<int> randomList = new List<int>();
        for (int i = 0; i < startPosArray.Length; i++) {
            int index = Random.Range(0, startPosArray.Length);
            while (randomList.Contains(index)) {
                index = Random.Range(0, startPosArray.Length);
            }
            randomList.Add(index);
            GameObject go = Instantiate(puzzle, puzzleModel.transform);
            go.transform.localPosition = startPosArray[index].transform.localPosition;
            go.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            go.transform.localEulerAngles = new Vector3(0, 0, Random.Range(-35f, 35f));
            go.SetActive(true);
            go.name = (i + 1).ToString();
            // endPosArray is indexed by i, so it needs at least as many entries as startPosArray.
            go.GetComponent<YYPuzzleMgr>().Init(endPosArray[i], SetPuzzleCount);
        }
    }

    public void SetPuzzleCount() {
        puzzleCount++;
        if (puzzleCount == 4) {
            puzzleList.Remove(trueName);
            if (puzzleList.Count > 0) {
                // Tilts to 5° in 0.1 s, swings to -5° in 0.4 s steps with three yoyo loops,
                // returns to 0° in 0.1 s, then rebuilds.
                puzzleModel.transform.DOLocalRotate(new Vector3(0, 0, 5), 0.1f).SetEase(Ease.Linear).OnComplete(delegate {
                    puzzleModel.transform.DOLocalRotate(new Vector3(0, 0, -5), 0.4f).SetEase(Ease.Linear).SetLoops(3, LoopType.Yoyo).OnComplete(delegate {
                        puzzleModel.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.1f).SetEase(Ease.Linear).OnComplete(delegate {
                            for (int i = 0; i < startPosArray.Length; i++) {
                                Destroy(puzzleModel.transform.Find((i + 1).ToString()).gameObject);
                            }
                            // 5 minus remaining minus 1: after the first word, 4 remain and
                            // progress is 0; after the last, 0 remain and progress is 4.
                            transform.Find("ProgressBar").GetComponent<ProgressBarManager>().SetProgress(5 - puzzleList.Count - 1);
                            Init();
                        });
                    });
                });
            } else {
                Debug.Log("dbgLog:END");
                transform.Find("ProgressBar").GetComponent<ProgressBarManager>().SetProgress(5 - puzzleList.Count - 1);
            }
        }
    }
}
