using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The claw machine of Level7. One colour's lamp is lit; the child taps a doll, the claw fetches it,
/// and a doll of the lit colour is caught (OnDollMachineComplete with its colour key and its index
/// in that colour). A doll of another colour drops back into the machine.
/// </summary>
public class DollMachinePanel : MonoBehaviour
{
    public delegate void DollMachineComplete(int key, int index);
    public DollMachineComplete OnDollMachineComplete;

    /// <summary>
    /// Every doll's sprite, colour by colour: doll (key, index) is spriteList[key * colorDollNum + index].
    /// </summary>
    public List<Sprite> spriteList;
    //每种颜色的娃娃数
    public int colorDollNum = 3;
    //机器里的娃娃
    public List<Button> dollBtnList;
    //每种颜色一个灯
    public List<GameObject> lightList;
    public GameObject claw;

    private Dictionary<int, List<int>> catchDic;
    private int lightKey;
    /// <summary>
    /// Doll shown in each slot, as key * colorDollNum + index.
    /// </summary>
    private List<int> slotDollList = new List<int>();
    private List<Vector3> slotPosList = new List<Vector3>();
    private Vector3 clawPos;
    private bool isPlay = false;

    void Start()
    {
    }

    void Update()
    {
    }

    public void Init()
    {
        clawPos = claw.transform.localPosition;
        for (int i = 0; i < dollBtnList.Count; i++)
        {
            int index = i;
            slotPosList.Add(dollBtnList[i].transform.localPosition);
            slotDollList.Add(-1);
            dollBtnList[i].onClick.AddListener(() => OnClickDoll(index));
        }
    }

    /// <summary>
    /// Fills the machine with dolls not caught yet and picks the colour to catch: the one begun,
    /// else a random colour with dolls left. catchDic is kept and read again on every catch.
    /// </summary>
    public void SetInfo(Dictionary<int, List<int>> catchDic)
    {
        this.catchDic = catchDic;
        isPlay = false;

        List<int> keyList = new List<int>();
        lightKey = -1;
        for (int key = 0; key < spriteList.Count / colorDollNum; key++)
        {
            int num = catchDic.ContainsKey(key) ? catchDic[key].Count : 0;
            if (num > 0 && num < colorDollNum)
                lightKey = key;
            if (num < colorDollNum)
                keyList.Add(key);
        }
        if (lightKey < 0)
            lightKey = keyList[Random.Range(0, keyList.Count)];

        List<int> freeList = new List<int>();
        for (int i = 0; i < spriteList.Count; i++)
        {
            int key = i / colorDollNum;
            if (!catchDic.ContainsKey(key) || !catchDic[key].Contains(i % colorDollNum))
                freeList.Add(i);
        }

        // One slot always gets a doll of the lit colour; the others random free dolls.
        List<int> dollList = new List<int>();
        List<int> colorList = freeList.FindAll(d => d / colorDollNum == lightKey);
        dollList.Add(colorList[Random.Range(0, colorList.Count)]);
        freeList.Remove(dollList[0]);
        while (dollList.Count < dollBtnList.Count && freeList.Count > 0)
        {
            int doll = freeList[Random.Range(0, freeList.Count)];
            freeList.Remove(doll);
            dollList.Insert(Random.Range(0, dollList.Count + 1), doll);
        }

        for (int i = 0; i < dollBtnList.Count; i++)
        {
            Button btn = dollBtnList[i];
            btn.transform.SetParent(transform);
            btn.transform.localPosition = slotPosList[i];
            if (i < dollList.Count)
            {
                slotDollList[i] = dollList[i];
                btn.GetComponent<Image>().sprite = spriteList[dollList[i]];
                btn.gameObject.SetActive(true);
            }
            else
            {
                slotDollList[i] = -1;
                btn.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Lights the lamp of the colour to catch and lets the child play.
    /// </summary>
    public void SetLight()
    {
        for (int i = 0; i < lightList.Count; i++)
        {
            lightList[i].SetActive(i == lightKey);
        }
        isPlay = true;
    }

    public List<Sprite> GetSpriteList(int key, List<int> colorIdx)
    {
        List<Sprite> list = new List<Sprite>();
        for (int i = 0; i < colorIdx.Count; i++)
        {
            list.Add(spriteList[key * colorDollNum + colorIdx[i]]);
        }
        return list;
    }

    private void OnClickDoll(int slot)
    {
        if (!isPlay || slotDollList[slot] < 0)
            return;
        isPlay = false;

        // The claw goes over the doll, down to it, takes it and comes back up.
        Transform doll = dollBtnList[slot].transform;
        claw.transform.DOMoveX(doll.position.x, 0.5f).OnComplete(() =>
        {
            claw.transform.DOMoveY(doll.position.y, 0.5f).OnComplete(() =>
            {
                doll.SetParent(claw.transform);
                claw.transform.DOLocalMove(clawPos, 1f).OnComplete(() => OnCatch(slot));
            });
        });
    }

    private void OnCatch(int slot)
    {
        int key = slotDollList[slot] / colorDollNum;
        int index = slotDollList[slot] % colorDollNum;
        Transform doll = dollBtnList[slot].transform;
        doll.SetParent(transform);

        if (key == lightKey)
        {
            SoundManager.Instance.PlaySound("SXSounds", new string[] { "se_right" }, SoundType.Operate, false, null);
            doll.gameObject.SetActive(false);
            slotDollList[slot] = -1;
            if (OnDollMachineComplete != null)
                OnDollMachineComplete(key, index);
        }
        else
        {
            SoundManager.Instance.PlaySound("SXSounds", new string[] { "se_wrong" }, SoundType.Operate, false, null);
            doll.DOLocalMove(slotPosList[slot], 0.5f).OnComplete(() => isPlay = true);
        }
    }
}
