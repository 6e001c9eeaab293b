/*
 * Runs a five-round drag-and-drop game on sets of four pictures. Rounds 0 to 3 use one layout and
 * the last round uses another. Start groups the sprites into sets and routes both drop lists'
 * callbacks to OnDropComplete, and Init fills the drop slots and draggable pieces from the set for
 * the current round. In rounds 0 to 3 a single OnDropComplete call plays a season clip and pulse
 * and then advances; in the last round four calls are counted before FontScale pulses the font
 * images one by one and the end panel opens.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MiddleLevel5Panel : SXBasePanel
{
    /// <summary>
    /// Groups sprites by round: sprList index i goes to key i / 4, so index 9 lands in set 2 at
    /// position 1, and rounds 0 to 4 need five sets.
    /// </summary>
    Dictionary<int, List<Sprite>> sprDic = new Dictionary<int, List<Sprite>>();

    public GameObject p1_4;
    public GameObject p5;
    public List<GameObject> seasonList;
    public List<Sprite> sprList;
    public List<M5Drop> p1_4DropList;
    public List<M5Drop> p5DropList;
    public List<M5Drag> dragList;
    public List<GameObject> fontImgList;
    public SkeletonGraphic passSG;

    int completeNum;

    /// <summary>
    /// Counts drops finished in the last round; the round ends when it reaches four.
    /// </summary>
    int p5CompleteNum;

    /// <summary>
    /// Marks which font image FontScale is pulsing; it returns to 0 only when the chain reaches the
    /// last image.
    /// </summary>
    int scaleIndex;

    public override void Start()
    {
        base.Start();

        for (int i = 0; i < sprList.Count; i++)
        {
            if (sprDic.ContainsKey(i / 4))
            {
                sprDic[i / 4].Add(sprList[i]);
            }
            else
            {
                sprDic.Add(i / 4, new List<Sprite>() { sprList[i] });
            }
        }

        // Loops over p5DropList's count for both lists, so p1_4DropList must be at least as long.
        for (int i = 0; i < p5DropList.Count; i++)
        {
            p1_4DropList[i].OnDropComplete = OnDropComplete;
            p5DropList[i].OnDropComplete = OnDropComplete;
        }

        Init();
    }

    public override void OnRestart()
    {
        base.OnRestart();

        completeNum = 0;
        p5CompleteNum = 0;

        Init();
    }

    void Init()
    {
        ShowTypePanel();

        if (completeNum < 4)
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "m05_q01" }, SoundType.Scene, true, null);

            // The slot at this index is the only one given false as the last SetInfo argument.
            int index = Random.Range(0, 4);

            List<int> randList = new List<int>();

            for (int i = 0; i < p1_4DropList.Count; i++)
            {
                // Each piece gets a position 0..3 in the round's set, with earlier picks passed to
                // Util.Random, while the drop slots keep the set's order.
                int drag = Util.Random(0, 4, randList);
                randList.Add(drag);

                p1_4DropList[i].SetInfo(i, sprDic[completeNum][i], (!(i == index)));
                dragList[i].gameObject.SetActive(true);
                dragList[i].SetInfo(drag, sprDic[completeNum][drag]);
            }
        }
        else
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "m05_q02" }, SoundType.Scene, true, null);

            List<int> randList = new List<int>();

            for (int i = 0; i < p5DropList.Count; i++)
            {
                int drag = Util.Random(0, 4, randList);
                randList.Add(drag);

                dragList[i].gameObject.SetActive(true);
                // In the last round every slot gets false as the last SetInfo argument, and
                // sprites come from set 4.
                p5DropList[i].SetInfo(i, sprDic[completeNum][i], false);
                dragList[i].SetInfo(drag, sprDic[completeNum][drag]);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void ShowTypePanel()
    {
        // completeNum 0 to 3 shows the four-round layout; 4 and above shows the final one.
        bool flag = (completeNum < 4);
        p1_4.SetActive(flag);
        p5.SetActive(!flag);

        for (int i = 0; i < p1_4DropList.Count; i++)
        {
            p1_4DropList[i].gameObject.SetActive(flag);
        }

        for (int i = 0; i < p5DropList.Count; i++)
        {
            p5DropList[i].gameObject.SetActive(!flag);
        }
    }

    void OnDropComplete()
    {
        if (completeNum < 4)
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "m05_" + GetSoundName(completeNum) }, SoundType.Scene);

            seasonList[completeNum].SetActive(true);

            // The lambdas read completeNum when each tween ends; it is raised only in the
            // innermost callback, so all three steps use the same season.
            seasonList[completeNum].transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.5f).OnComplete(() =>
            {
                seasonList[completeNum].transform.DOScale(new Vector3(1, 1, 1), 0.5f).OnComplete(() =>
                {
                    seasonList[completeNum].SetActive(false);

                    completeNum++;
                    SetProgress(completeNum / 5f);

                    passSG.gameObject.SetActive(true);
                    // Init runs before passSG starts, so the next round is built while the pass
                    // animation plays.
                    Init();
                    passSG.Initialize(true);
                    passSG.AnimationState.SetAnimation(1, "stand", false).Complete += delegate (Spine.TrackEntry trackEntry)
                    {
                        passSG.gameObject.SetActive(false);
                    };
                });
            });
        }
        else
        {
            p5CompleteNum++;

            if (p5CompleteNum == 4)
            {
                completeNum++;
                SetProgress(completeNum / 5f);

                StartCoroutine(Scale());
            }
        }
    }

    /// <summary>
    /// Waits until the end of the current frame, then starts the font sequence at scaleIndex.
    /// </summary>
    IEnumerator Scale()
    {
        yield return new WaitForEndOfFrame();

        FontScale(fontImgList[scaleIndex], scaleIndex);
    }

    void FontScale(GameObject go, int index)
    {
        UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "m05_" + GetSoundName(index) }, SoundType.Operate);
        go.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.5f).OnComplete(() =>
        {
            go.transform.DOScale(new Vector3(1, 1, 1), 0.5f).OnComplete(() =>
            {
                // Steps through fontImgList in order; each image grows to 1.5 and back over one
                // second with the clip for its index.
                if (scaleIndex < fontImgList.Count - 1)
                {
                    scaleIndex++;
                    FontScale(fontImgList[scaleIndex], scaleIndex);
                }
                else
                {
                    ShowEndPanel(gameObject.name, 5, "SmallList");
                    scaleIndex = 0;
                }
            });
        });
    }

    string GetSoundName(int index)
    {
        string name = string.Empty;

        // Maps indexes 0 to 3 to the season names used in clip names; any other index leaves the
        // name empty.
        switch (index)
        {
            case 0:
                name = "spring";
                break;
            case 1:
                name = "summer";
                break;
            case 2:
                name = "autumn";
                break;
            case 3:
                name = "winter";
                break;
        }

        return name;
    }
}
