/*
 * Sets up a bridge-matching round. Each slot in posGOs is renamed to a word and shows that word's
 * bridge sprite faded. Each holder in selectGOs gets a new draggable piece with a randomly drawn
 * background and a randomly drawn word. InitWord drives the whole setup and must run before
 * SetBridgeCount is used. The slots and the pieces both read levelNames, and the pieces use words
 * up as they draw them, so no word lands on two pieces. SetBridgeCount counts finished placements
 * and calls bridgeManager.Move when the count reaches the word total.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class BridgePanel : MonoBehaviour
{
    public List<Sprite> panelBGs = new List<Sprite>();
    List<string> levelNames = new List<string>();
    List<Sprite> wordBGs = new List<Sprite>();
    public BridgeManager bridgeManager;
    public GameObject[] selectGOs;
    public GameObject[] posGOs;
    public GameObject selectGO;
    int bridgeCount;
    int bridgeAllCount;

    string resPath = "Sprites/Bridge/";
    void Start()
    {
    }

    public void InitWord(List<string> wordName)
    {

        for (int i = 0; i < selectGOs.Length; i++)
        {
            // Removes the previous round's piece. Only the first child is destroyed, and the
            // destruction completes at the end of the frame.
            if (selectGOs[i].transform.childCount != 0)
                Destroy(selectGOs[i].transform.GetChild(0).gameObject);
        }

        for (int i = 0; i < posGOs.Length; i++)
        {
            if (posGOs[i].GetComponent<BridgeCheck>() == null)
                posGOs[i].AddComponent<BridgeCheck>();
        }

        levelNames.Clear();
        // The caller's list itself is kept, not a copy, so the removals in InitPanelGO also shrink
        // the caller's list.
        levelNames = wordName;
        Debug.Log("-------------" + wordName.Count);
        // Read before InitSelectPanel removes words from this same list, so it keeps the full word
        // count.
        bridgeAllCount = wordName.Count;

        wordBGs.Clear();
        for (int i = 0; i < panelBGs.Count; i++)
        {
            wordBGs.Add(panelBGs[i]);
        }
        for (int i = 0; i < posGOs.Length; i++)
        {
            // Slot i takes word i, so wordName needs at least as many entries as posGOs.
            posGOs[i].name = levelNames[i];
            InitPosGO(i);
        }
        InitSelectPanel();
        Debug.Log("-------------" + bridgeAllCount);
    }
    void InitPosGO(int posGOIndex)
    {
        Image posGOsImage = posGOs[posGOIndex].transform.Find("Image").GetComponent<Image>();
        UnitySingleton<ResourceManager>.Instance.LoadSprite("PYResBridge", new string[] { "bridge_" + levelNames[posGOIndex] }, (UnityEngine.Object[] objs) =>
        {
            if (objs.Length == 0) return;
            Sprite sprite = objs[0] as Sprite;
            if (sprite == null) return;
            if (posGOsImage == null)
                return;

            posGOsImage.sprite = sprite;
            posGOsImage.SetNativeSize();
            // Alpha 77 of 255, about 30% opacity, leaves the slot picture as a faint hint.
            posGOsImage.color = new Color32(255, 255, 255, 77);
        });

    }

    //初始化选择,根据单词
    public void InitSelectPanel()
    {
        for (int i = 0; i < selectGOs.Length; i++)
        {
            // Draws without replacement, because the drawn background is removed two lines below.
            // For example, 4 backgrounds over 3 holders draw from 4, then 3, then 2. The pool must
            // hold at least one sprite per holder.
            int ran = UnityEngine.Random.Range(0, wordBGs.Count);
            GameObject temp = Instantiate(selectGO);
            temp.GetComponent<Image>().sprite = wordBGs[ran];
            wordBGs.RemoveAt(ran);
            temp.GetComponent<Image>().SetNativeSize();
            temp.transform.SetParent(selectGOs[i].transform);
            temp.transform.position = selectGOs[i].transform.position;
            temp.transform.localScale = Vector3.one;
            temp.SetActive(true);
            temp.GetComponent<BridgeDrag>().Init();
            int levelNameRan = UnityEngine.Random.Range(0, levelNames.Count);
            InitPanelGO(levelNameRan, temp);
        }
    }
    void InitPanelGO(int wordIndex, GameObject obj)
    {
        string goName = levelNames[wordIndex];
        levelNames.RemoveAt(wordIndex);
        Image objImage = obj.transform.GetChild(0).GetComponent<Image>();
        UnitySingleton<ResourceManager>.Instance.LoadSprite("PYResBridge", new string[] { "bridge_" + goName }, (UnityEngine.Object[] objs) =>
        {
            if (objs.Length == 0) return;
            Sprite sprite = objs[0] as Sprite;
            if (sprite == null) return;
            if (objImage == null)
                return;
            objImage.sprite = sprite;
            objImage.SetNativeSize();
            obj.name = goName;
        });
    }
    public void SetBridgeCount()
    {
        Debug.Log("Move" + bridgeAllCount);
        // bridgeCount returns to 0 before Move, so a later round counts from zero. For example,
        // with 4 words the fourth call triggers Move.
        bridgeCount++;
        if (bridgeCount == bridgeAllCount)
        {
            bridgeCount = 0;
            Debug.Log("Move");
            bridgeManager.Move(null);
        }
    }
}
