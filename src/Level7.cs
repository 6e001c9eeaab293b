/*
 * Drives a doll-machine round: each doll result is grouped by key in randColorIndexDic, and once
 * one key holds three indices the sticker panel is filled with that key's sprites and shown. Each
 * finished sticker raises gameNum and the second opens the end panel; otherwise control returns to
 * the doll machine with the current dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class Level7 : SXBasePanel
{
    List<int> randColorList = new List<int>();
    Dictionary<int, List<int>> randColorIndexDic = new Dictionary<int, List<int>>();

    public DollMachinePanel dollMachine;
    public StickerPanel stickerPanel;

    int gameNum;

    public override void Start()
    {
        base.Start();
        UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "l07_begin" }, SoundType.Scene, false);
        dollMachine.OnDollMachineComplete = OnDollMachineComplete;
        stickerPanel.OnStickerComplete = OnStickerComplete;
        dollMachine.Init();
        dollMachine.SetInfo(randColorIndexDic);
    }

    public override void StartAnimComplete()
    {
        base.StartAnimComplete();
        dollMachine.SetLight();
    }

    public override void OnRestart()
    {
        base.OnRestart();
        // The dictionary is emptied before being handed to the machine again, so grouping starts
        // fresh.
        gameNum = 0;
        randColorList.Clear();
        randColorIndexDic.Clear();
        stickerPanel.gameObject.SetActive(false);
        dollMachine.gameObject.SetActive(true);

        dollMachine.SetInfo(randColorIndexDic);
        dollMachine.SetLight();
    }

    void OnDollMachineComplete(int key, int index)
    {
        // The first index for a key creates its list; the third triggers the sticker step and
        // returns without relighting the machine.
        if (randColorIndexDic.ContainsKey(key))
        {
            randColorIndexDic[key].Add(index);
            if (randColorIndexDic[key].Count == 3)
            {
                UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "l07_q01" }, SoundType.Scene, true);
                stickerPanel.SetStickerInfo(dollMachine.GetSpriteList(key, randColorIndexDic[key]));
                stickerPanel.gameObject.SetActive(true);
                return;
            }
        }
        else
        {
            List<int> list = new List<int>();
            list.Add(index);
            randColorIndexDic.Add(key, list);
        }

        dollMachine.SetInfo(randColorIndexDic);
        dollMachine.SetLight();
    }

    void OnStickerComplete()
    {
        gameNum++;
        SetFillAmount(gameNum);
        if (gameNum == 2)
        {
            ShowEndPanel(gameObject.name, 7, "SmallList");
            return;
        }

        // Groups from earlier rounds stay in the dictionary passed back to the machine.
        stickerPanel.gameObject.SetActive(false);
        dollMachine.gameObject.SetActive(true);

        dollMachine.SetInfo(randColorIndexDic);
        dollMachine.SetLight();
    }

    void OnPlayColorSound(string name)
    {

    }
}
