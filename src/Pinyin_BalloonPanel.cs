/*
 * Spawns pooled balloon items from below in waves of five at random horizontal slots. Two distinct
 * spawn counts, chosen at random, are flagged as special through the second Init argument. After
 * the last wave it shows one end item at the centre, waits until that item is destroyed, and then
 * opens the word panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pinyin_BalloonPanel : MonoBehaviour
{
    /// <summary>
    /// The five x positions that GetPosX picks from.
    /// </summary>
    public List<int> randomPos = new List<int>() { -750, -270, 125, 555, 925};
    public Transform itemsParent;
    public int itemTotalCount;
    public int itemNowCount;

    private List<int> wordList = new List<int>();
    private int curRand;
    private bool isEnd;

    void Start()
    {
        wordList.Clear();
        // Picks 2 distinct counts in [0, itemTotalCount). itemTotalCount must be at least 2 for
        // the retry loop to find a second distinct value.
        for (int i = 0; i < 2; i++)
        {
            int number = Random.Range(0, itemTotalCount);
            while (wordList.Contains(number))
            {
                number = Random.Range(0, itemTotalCount);
            }
            wordList.Add(number);
        }
        // Sorting lets CreateClickItem check only the front entry: picks 7 and 3 become [3, 7], so
        // the fourth and then the eighth spawns are special.
        wordList.Sort();
        StartCoroutine(CreateClickItem());
    }

    IEnumerator CreateClickItem()
    {
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < 5; i++)
        {
            GameObject item = ItemsPool.itemsPoolInstance.GetPooledObject();
            if (item != null)
            {
                item.transform.parent = itemsParent;
                item.transform.localScale = Vector3.zero;
                item.transform.localPosition = new Vector3(GetPosX(), -1200, 0);
                item.SetActive(true);
                if (wordList.Count > 0 && itemNowCount == wordList[0])
                {
                    wordList.RemoveAt(0);
                    item.GetComponent<Pinyin_Item>().Init(true, true);
                }
                else
                {
                    item.GetComponent<Pinyin_Item>().Init(true, false);
                }
            }
            // The count goes up even when the pool returns nothing, so it tracks spawn attempts
            // rather than spawned items.
            itemNowCount++;
            yield return new WaitForSeconds(0.4f);
        }
        // The total is checked only between waves. With itemTotalCount at 12, three waves run, for
        // 15 attempts in all.
        if (itemNowCount < itemTotalCount)
        {
            StartCoroutine(CreateClickItem());
        }
        else
        {
            StartCoroutine(CreateEndItem());
        }
    }

    IEnumerator CreateEndItem()
    {
        yield return new WaitForSeconds(3);
        GameObject item = ItemsPool.itemsPoolInstance.GetPooledObject();
        if (item != null)
        {
            item.transform.parent = itemsParent;
            item.transform.localScale = Vector3.zero;
            item.transform.localPosition = new Vector3(0, 0, 0);
            item.SetActive(true);
            item.GetComponent<Pinyin_Item>().Init(false, false, true);
            // The loop ends when the item is destroyed, because Unity then compares the destroyed
            // object equal to null.
            while (item != null)
            {
                yield return null;
            }
        }
        yield return new WaitForSeconds(0.5f);
        GameObject.Find("KnowManger").GetComponent<KnowManager>().ShowWordPanel();
    }

    private int GetPosX()
    {
        int rand = Random.Range(0, 5);
        // Never uses the same slot twice in a row. curRand starts at 0, so the first balloon also
        // avoids slot 0.
        while (rand == curRand)
        {
            rand = Random.Range(0, 5);
        }
        curRand = rand;
        return randomPos[rand];
    }
}
