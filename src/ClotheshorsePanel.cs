/*
 * Runs a clothes-line word round. Start binds each cloth button to CheckAnswer and builds a round
 * with InitClothes, which picks a new target word and slides the clothes in. A correct tap sends a
 * copy to the basket, slides the row off and schedules InitClothes again, until five words have
 * been asked. The word on each cloth lives only in its GameObject name, which CheckAnswer compares
 * with trueAnswer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ClotheshorsePanel : MonoBehaviour
{
    public GameObject[] clothes;
    public GameObject basket;
    private bool clickEnabled = true;
    private string trueAnswer = "";
    void Start()
    {
        for (int i = 0; i < clothes.Length; i++)
        {
            // The lambda needs its own copy of the index; capturing i would make every button
            // report the value i has after the loop.
            int clothIndex = i;
            clothes[i].GetComponent<Button>().onClick.AddListener(() =>
            {
                CheckAnswer(clothIndex);
            });
        }
        clothesList = WordInfo.GetWordList(1);
        InitClothes();
    }
    /// <summary>
    /// Indexed by cloth slot, so clothes may hold at most three entries: each cloth enters at
    /// startPosList, rests at posList and leaves at endPosList.
    /// </summary>
    List<float> startPosList = new List<float> { 1400f, 2000f, 2600f };
    List<float> endPosList = new List<float> { -2600f, -2000f, -1400f };
    List<float> posList = new List<float> { -600f, 0f, 600f };
    List<string> clothesList = new List<string>();
    /// <summary>
    /// Target words already asked; its Count doubles as the number of rounds played.
    /// </summary>
    List<string> answerList = new List<string>();
    private void InitClothes()
    {
        clickEnabled = true;
        trueAnswer = clothesList[Random.Range(0, clothesList.Count)];
        // Rerolls until the target is new, so no word is asked twice on this panel.
        while (answerList.Contains(trueAnswer))
        {
            trueAnswer = clothesList[Random.Range(0, clothesList.Count)];
        }
        answerList.Add(trueAnswer);
        // Words shown this round; distractors are rerolled against it so all clothes differ and
        // none repeats the target. This needs clothesList to hold at least as many distinct words
        // as there are clothes.
        List<string> answerList2 = new List<string>();
        answerList2.Add(trueAnswer);
        int rightIndex = Random.Range(0, clothes.Length);
        Debug.Log("velnetraLog:答案：" + trueAnswer + "位置：" + rightIndex);
        for (int i = 0; i < clothes.Length; i++)
        {
            // The last round left the picked cloth at zero scale, so scale is restored here.
            clothes[i].transform.DOPause();
            clothes[i].transform.localScale = Vector3.one;
            clothes[i].transform.localPosition = new Vector3(startPosList[i], clothes[i].transform.localPosition.y, clothes[i].transform.localPosition.z);
            if (rightIndex == i)
            {
                clothes[i].name = trueAnswer;
            }
            else
            {
                string newName = clothesList[Random.Range(0, clothesList.Count)];
                while (answerList2.Contains(newName))
                {
                    newName = clothesList[Random.Range(0, clothesList.Count)];
                }
                answerList2.Add(newName);
                clothes[i].name = newName;
            }
            clothes[i].transform.DOLocalMoveX(posList[i], 2f).OnComplete(() =>
            {

            });
        }
    }
    private void CheckAnswer(int clickIndex)
    {
        if (!clickEnabled)
        {
            return;
        }
        // Set before checking. A correct answer leaves it off until the next InitClothes, and a
        // wrong one re-enables it after the red flash.
        clickEnabled = false;
        if (clothes[clickIndex].name.Equals(trueAnswer))
        {
            clothes[clickIndex].transform.DOPause();

            // The copy flies to the basket while the original is shrunk in place, so the original
            // stays in the row for reuse.
            GameObject go = GameObject.Instantiate(clothes[clickIndex], clothes[clickIndex].transform.parent);
            clothes[clickIndex].transform.localScale = Vector3.zero;

            go.transform.Find("Jiazi1").gameObject.SetActive(false);
            go.transform.Find("Jiazi2").gameObject.SetActive(false);
            go.transform.DOScale(Vector3.zero, 1);
            go.transform.DOMove(basket.transform.position, 1).OnComplete(() =>
            {
                GameObject.Destroy(go);
                // Five asked words end the game; the clothes stop and clickEnabled stays false.
                // Example: on the fifth correct tap Count is 5 and progress is set to 4.
                if (answerList.Count == 5)
                {
                    Debug.Log("velnetraLog:END");
                    for (int i = 0; i < clothes.Length; i++)
                    {
                        clothes[i].transform.DOPause();
                        clothes[i].transform.DOLocalRotate(Vector3.zero, 0.1f);
                    }
                    transform.Find("ProgressBar").GetComponent<ProgressBarManager>().SetProgress(answerList.Count - 1);
                    return;
                    
                }
                for (int i = 0; i < clothes.Length; i++)
                {
                    clothes[i].transform.DOPause();
                    clothes[i].transform.DOLocalRotate(Vector3.zero, 0.1f);
                    clothes[i].transform.DOLocalMoveX(endPosList[i], 2);
                }
                transform.Find("ProgressBar").GetComponent<ProgressBarManager>().SetProgress(answerList.Count - 1);

                // Two seconds matches the exit tween, so the new round starts once the clothes are
                // off screen.
                Invoke("InitClothes", 2f);
            });
        }
        else
        {
            Debug.Log("velnetraLog:选择错误");
            // Two yoyo loops of 0.1s tint red and back in about 0.2s.
            clothes[clickIndex].GetComponent<Image>().DOColor(Color.red, 0.1f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear).OnComplete(() =>
            {
                clickEnabled = true;
            });
        }
    }
}
