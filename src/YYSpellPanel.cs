/*
 * Runs a spelling round: a random word's letters are laid out as slots, several of them fly into
 * the selectItems buttons, and the player must tap those letters back in left-to-right word order.
 * selectList holds the missing slot positions sorted ascending, and CheckAnswer always expects its
 * first entry. After each completed word, level rises and a new word is drawn, until five words
 * are done.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class YYSpellPanel : MonoBehaviour
{
    public GameObject spellItem;
    public GameObject endPosPanel;
    public GameObject[] selectItems;

    private char[] charWordName;
    private int wordLength;
    private int level;
    public string wordName = "";
    private bool clickEnabled = true;
    private List<int> selectList = new List<int>();

    private List<string> wordInfoList = new List<string>();
    void Start()
    {
        clickEnabled = false;
        for (int i = 0; i < selectItems.Length; i++)
        {
            int selectIndex = i;
            selectItems[i].GetComponent<Button>().onClick.AddListener(() => {
                CheckAnswer(selectIndex);
            });
        }
        wordInfoList = WordInfo.GetWordList(1);
        Init();
    }

    void Init()
    {
        wordName = wordInfoList[Random.Range(0, wordInfoList.Count)];
        // Removing the word prevents repeats for the rest of this panel's life.
        wordInfoList.Remove(wordName);

        charWordName = wordName.ToCharArray();
        wordLength = charWordName.Length;
        Debug.Log("velnetraLog:" + wordLength);

        for (int i = 0; i < endPosPanel.transform.childCount; i++)
        {
            Destroy(endPosPanel.transform.GetChild(i).gameObject);
        }
        // Destroy only takes effect at the end of the frame, so DetachChildren is needed for the
        // new slots to start at child index 0.
        endPosPanel.transform.DetachChildren();

        clickEnabled = true;

        for (int i = 0; i < wordLength; i++)
        {
            GameObject go = Object.Instantiate<GameObject>(spellItem, endPosPanel.transform);
            go.name = charWordName[i] + "";
            go.SetActive(true);
        }

        selectList.Clear();

        // Draws selectItems.Length distinct slot positions; the retry loop only finishes when
        // wordLength is at least that count.
        for (int i = 0; i < selectItems.Length; i++)
        {
            int random = Random.Range(0, wordLength);
            Debug.Log(random);
            while (selectList.Contains(random))
            {
                random = Random.Range(0, wordLength);
            }
            selectList.Add(random);
        }

        for (int i = 0; i < selectItems.Length; i++)
        {
            int index = i;
            // Child 1 of a slot is taken as its letter piece and renamed to the letter, so
            // CheckAnswer can compare names.
            Transform tran = endPosPanel.transform.GetChild(selectList[index]).GetChild(1);
            tran.name = charWordName[selectList[index]] + "";

            tran.DOMove(selectItems[index].transform.position, 0.5f).OnComplete(()=> {
                
                tran.SetParent(selectItems[index].transform);
                tran.localPosition = Vector3.zero;
                tran.eulerAngles = new Vector3(0f,0f,Random.Range(-20f,20f));
                tran.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.6f).SetLoops(-1, LoopType.Yoyo);
                
            });
        }
        
        // Sorting makes selectList[0] the leftmost missing letter. Example: word cat with picks
        // {2, 0} becomes {0, 2}, so c must be tapped first.
        selectList.Sort();
        for (int i = 0; i < selectList.Count; i++)
        {
            Debug.Log("velnetraLog:" + selectList[i]);
        }
    }

    void CheckAnswer(int index)
    {
        if (!clickEnabled)
        {
            return;
        }
        if (selectItems[index].transform.childCount == 0)
        {
            return;
        }
        clickEnabled = false;

        Transform tran = selectItems[index].transform.GetChild(0);
        Debug.Log("velnetraLog:" + tran.name);
        Debug.Log("velnetraLog:" + charWordName[selectList[0]]);
        // Matching by name makes duplicate letters interchangeable: in book, either o button fits
        // the first missing o.
        if (tran.name.Equals(charWordName[selectList[0]] + ""))
        {
            // Pausing stops the looping scale tween before the letter moves back into its slot.
            tran.DOPause();
            tran.eulerAngles = Vector3.zero;
            tran.DOMove(endPosPanel.transform.GetChild(selectList[0]).position, 0.5f).OnComplete(() => {
                tran.SetParent(endPosPanel.transform.GetChild(selectList[0]));

                selectList.RemoveAt(0);
                if (selectList.Count > 0)
                {
                    clickEnabled = true;
                }
                else{
                    // level starts at 0, so the first finished word sets progress 0; Init runs
                    // only while level is below 5, giving five words in all.
                    level ++;
                    
                    transform.Find("ProgressBar").GetComponent<ProgressBarManager>().SetProgress(level-1);
                    if(level < 5){
                        Init();
                    }else{
                        Debug.Log("velnetraLog:" + "END");
                    }
                }
            });
        }
        else
        {
            Debug.Log("velnetraLog:" + "选择错误");
            clickEnabled = true;
        }
    }
}
