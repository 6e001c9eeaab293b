/*
 * Runs a drag-the-word exercise. It loads a word prefab whose TargetWord children become invisible
 * drop targets, and it binds each DragWord child to the target at the same position in the list.
 * Each successful drop calls SetCurrentCount. Once every target is counted, SetNextStep removes
 * the word, shows the card and plays the practice audio, and the end of that audio hands control
 * to PracticeManager.EndPanel. The card sprite loads in parallel with the prefab.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class CardPanel : MonoBehaviour
{
    public GameObject cardGO;
    int trueCount;
    List<GameObject> wordList = new List<GameObject>();
    List<GameObject> dragList = new List<GameObject>();
    GameObject wordGO;

    string levelName = "i";
    void Start()
    {
        // Random.Range with ints excludes the upper bound, so the suffix is 1 or 2.
        levelName = Pinyin_Const.levelName + Random.Range(1, 3);
        InitPanel();
    }

    void Update()
    {
    }
    //初始化面板
    void InitPanel()
    {
        cardGO.SetActive(false);
        UnitySingleton<ResourceManager>.Instance.LoadPrefab("PY" + Pinyin_Const.levelName, "Word_" + levelName, (UnityEngine.Object[] objs) =>
        {
            if (objs.Length == 0) return;
            GameObject wordPre = objs[0] as GameObject;
            if (wordPre == null) return;
            // Unity's null check is true once this component is destroyed, which can happen before
            // the load finishes.
            if (this == null) return;
            wordGO = Instantiate(wordPre);
            wordGO.transform.SetParent(transform);
            wordGO.transform.localPosition = Vector3.zero;
            wordGO.transform.localScale = Vector3.one;
            wordGO.SetActive(true);

            wordList.Clear();
            foreach (Transform wordItem in wordGO.transform.Find("TargetWord"))
            {
                Debug.Log(wordItem.name);
                // Alpha 0 hides the target image while the object stays in place to receive drops.
                wordItem.GetComponent<Image>().color = new Color32(255, 255, 225, 0);
                wordList.Add(wordItem.gameObject);
            }
            dragList.Clear();
            foreach (Transform dragItem in wordGO.transform.Find("DragWord"))
            {
                Debug.Log(dragItem.name);
                dragList.Add(dragItem.gameObject);
                // The n-th drag item is paired with the n-th target, so TargetWord needs at least
                // as many children as DragWord.
                dragItem.GetComponent<PracticeSceneDrag>().Init(SetCurrentCount, wordList[dragList.Count - 1].transform);
            }
        });

        Image cardGOImage = cardGO.GetComponent<Image>();
        UnitySingleton<ResourceManager>.Instance.LoadSprite("PY" + Pinyin_Const.levelName, new string[] { "card_" + levelName }, (UnityEngine.Object[] objs) =>
        {
            if (objs.Length == 0) return;
            Sprite sprite = objs[0] as Sprite;
            if (sprite == null) return;
            if (cardGOImage == null)
                return;
            cardGOImage.sprite = sprite;
            cardGOImage.SetNativeSize();
        });
    }
    int currentCount;
    public void SetCurrentCount()
    {
        currentCount++;
        if (currentCount >= wordList.Count)
        {
            Invoke("SetNextStep", 1f);
        }
    }
    public void SetNextStep()
    {
        Debug.Log(wordGO.name);
        Destroy(wordGO);
        wordGO = null;
        cardGO.SetActive(true);
        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.levelName, "practice_" + levelName, GameObject.Find("AudioClip").GetComponent<AudioSource>(), EnterScene);
    }
    void EnterScene()
    {
        if (cardGO == null)
            return;
        GameObject.Find("PracticeManager").GetComponent<PracticeManager>().EndPanel();
    }

}
