/*
 * Runs a timed balloon-popping round. Start builds the item pools once per run and plays a
 * countdown animation; when it completes, the timer and the spawn coroutine start. Update ticks
 * the visible timer once a second through SetTime, which ends the round at zero by stopping
 * spawning and handing the score label's value to the end panel. Spawned items report clicks back
 * through HandlerOnClickItem, which raises the score, pops every item for a bomb, or adds five
 * seconds for a time item. time can be extended by bonuses, while realTime only falls and sets the
 * spawn and rise speeds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BalloonPanel : MonoBehaviour
{
    public AudioClip startAudioClip;
    public AudioClip bgAudioClip;

    public List<Item> itemList;
    public Text timeText;
    public GameObject flashing;
    public GameObject dialog;
    public int time = 0;
    public Text numText;
    public Transform parent;
    public SkeletonGraphic addTimeSkeleton;
    public SkeletonGraphic downTimeSkeleton;
    public BalloonEndPanel endPanel;
    public Button homeBtn;
    /// <summary>
    /// One x slot per item in each spawn wave; CreateItem indexes it 0 to 4, so it needs at least
    /// five entries.
    /// </summary>
    public List<int> randomPos = new List<int> { -750, -270, 125, 555, 925 };
    private float lastTime = 0;
    private int curRand = 0;
    private int curCreateNum = 0;
    private bool isStop = false;
    /// <summary>
    /// Counts down like time but ignores the +5 bonuses and stops at 0, so the difficulty curves
    /// keep advancing even when the clock is extended.
    /// </summary>
    private int realTime = 0;
    private bool startTime = false;

    void Start()
    {
        SoundManager.Instance.PlaySceneAudioClip(startAudioClip);
        realTime = time;
        homeBtn.onClick.AddListener(OnClickHome);

        // The flag lives on the GameInstance singleton, which outlives scene loads, so pools are
        // created only on the first round of a run.
        if (GameInstance.Instance.IsObjectPool)
        {
            GameInstance.Instance.IsObjectPool = false;
            for (int i = 0; i < itemList.Count; i++)
            {
                ObjectPoolManager.Instance.CreatePool(itemList[i].name, 5, 10, itemList[i].gameObject);
            }
        }

        downTimeSkeleton.Initialize(true);

        // Nothing moves until the countdown animation finishes: its Complete callback enables the
        // timer in Update and starts spawning.
        downTimeSkeleton.AnimationState.SetAnimation(1, "stand", false).Complete += (trackEntry) =>
        {
           startTime = true;
           downTimeSkeleton.gameObject.SetActive(false);
           StartCoroutine(CreateItem());
       };

        if (GameInstance.Instance.IsPlatform)
        {
            Statistic("ChallengeClick");
        }
    }

    private void Statistic(string strType)
    {
        var data = new JsonData();
        data["type"] = "statistic";
        data["goName"] = gameObject.name;
        data["data"] = new JsonData();

        data["data"]["s1"] = strType;
        data["data"]["s2"] = "1";

        string str = data.ToJson();
        Debug.Log("statistic--------" + str);
        NativeManager.callNativeFunc(str);
    }
    
    private void PlayComplete()
    {
        StartCoroutine(CreateItem());
    }

    void Update()
    {
        if (!startTime)
        {
            return;
        }
        // After the final tick the field is -1, so this stops all further ticks.
        if(time < 0)
        {
            return;
        }
        lastTime += Time.deltaTime;
        if (lastTime >= 1)
        {
            lastTime = 0;
            // Post-decrement: SetTime gets the value before the drop, e.g. 0, while the field
            // becomes -1.
            SetTime(time--);
            realTime--;
            if(realTime <= 0)
            {
                realTime = 0;
            }
            // Checked after the drop, so the warning fires when five seconds remain, and fires
            // again if a bonus carries the clock back through 5.
            if(time == 5)
            {
                SoundManager.Instance.PlaySceneSound("game/notmuchtime",null);
                flashing.SetActive(true);
            }
        }

    }

	IEnumerator CreateItem()
	{
		// Each wave places one item at each of the five slots. Between items it waits an interval
		// that shrinks as realTime falls: 50 seconds left gives 0.5 s, and 20 gives 0.35 s.
		for (int i = 0; i < 5; i++)
        {
			int randomIndex = UnityEngine.Random.Range(0, 12);
            int x = UnityEngine.Random.Range(-860, 860);

            GameObject go = GetGameObject();
            GameObject balloon = GameObject.Instantiate(go);
            balloon.name = go.name;

            balloon.transform.SetParent(parent);
            balloon.transform.localPosition = new Vector3(randomPos[i], UnityEngine.Random.Range(-800, -1200),0);
            balloon.transform.localScale = new Vector3(1,1,1);

            var item = balloon.GetComponent<Item>();
            item.moveSpeed = GameInstance.Instance.GetBalloonSpeedValue(realTime);
            item.HandlerOnClickItem = HandlerOnClickItem;
            item.OnCreate();

            yield return new WaitForSeconds(GameInstance.Instance.GetCreateSpeedValue(realTime));

        }

		yield return new WaitForSeconds(GameInstance.Instance.GetCreateSpeedValue(realTime));
        // The coroutine queues a new wave after each one until SetTime sets isStop at the end of
        // the round.
        if(!isStop)
        {
            StartCoroutine(CreateItem());
        }
	}

    private void OnClickHome()
    {
        dialog.SetActive(true);
        // A time scale of 0 freezes the timer, the item rise that uses Time.deltaTime, and the
        // scaled WaitForSeconds in CreateItem.
        Time.timeScale = 0;
    }

    public void OnClickReturn()
    {
        // Time.timeScale persists across scene loads, so it is restored before leaving.
        Time.timeScale = 1;
        GameInstance.Instance.NextLevelName = null;
        SoundManager.Instance.StopAllSound();
        SceneManager.LoadSceneAsync("MainLevel").completed += (asyncOperation) =>
        {
            GameInstance.Instance.loadingComplete = true;
        };
    }

    public void OnClickContinue()
    {
        dialog.SetActive(false);
        Time.timeScale = 1;
    }

    private GameObject GetItemObject(int index)
    {
        // An index past the end falls back to the first item.
        if(index >= itemList.Count)
        {
            return itemList[0].gameObject;
        }
        return itemList[index].gameObject;
    }

    private GameObject GetGameObject()
    {
        // Usually returns the first item. A special pick happens only when the running count is a
        // multiple of a fresh random m from 10 to 14, e.g. count 24 with m 12.
        curCreateNum += 1;
        int m = UnityEngine.Random.Range(10, 15);
        if (curCreateNum%m == 0)
        {   
            // The int Range excludes its max, so divide is 1 or 2, and rand below is 1 or 2. Half
            // the special picks return item 0 and the rest item 1 or 2, so itemList needs three
            // entries.
            int divide = UnityEngine.Random.Range(1, 3);
            if (divide == 1)
            {
                return itemList[0].gameObject;
            }
            else
            {
                int rand = UnityEngine.Random.Range(1, 3);
                return itemList[rand].gameObject;
            }
        }
        return itemList[0].gameObject;
    }

    private int GetPosX()
    {
        var radom = UnityEngine.Random.Range(0, 5);
        // Re-rolls until the slot differs from the previous one, so two calls in a row never
        // return the same x.
        while(radom == curRand)
        {
            radom = UnityEngine.Random.Range(0, 5);
        }

        curRand = radom;
        return randomPos[radom];
    }

    private void SetTime(int time)
    {
        // Adds the seconds to a midnight DateTime only to format them: 75 becomes 1:15. The minute
        // field wraps at an hour.
        System.DateTime time1 = new System.DateTime(1970, 1, 1).AddSeconds(time);
        timeText.text = time1.ToString("m:ss");
        

        if(time == 0)
        {
            // Stops CreateItem from queuing another wave; items already spawned keep moving.
            isStop = true;
            time = -1;
            flashing.SetActive(false);
            // An empty label counts as 0.
            endPanel.SetCurNum(string.IsNullOrEmpty(numText.text) ? 0 : Convert.ToInt32(numText.text));
            endPanel.gameObject.SetActive(true);
            if (GameInstance.Instance.IsPlatform)
            {
                Statistic("ChallengeEnd");
            }
        }
    }

    private void HandlerOnClickItem(Item.ItemType itemType)
    {
        switch (itemType)
        {
            case Item.ItemType.Balloon:
                // The label doubles as the score store; an empty label means no balloons yet.
                if (string.IsNullOrEmpty(numText.text))
                {
                    numText.text = 1.ToString();
                }
                else
                {
                    numText.text = (Convert.ToInt32(numText.text) + 1).ToString();
                }
                SoundManager.Instance.PlayOperateSound("game/item_01");
                break;
            case Item.ItemType.Bomb:
                // AllBomb pops every item under parent, and each one reports back here, so
                // balloons caught in the blast also add to the score.
                AllBomb();
                SoundManager.Instance.PlayOperateSound("game/item_02");
                break;
            case Item.ItemType.Time:
                addTimeSkeleton.gameObject.SetActive(true);
                addTimeSkeleton.AnimationState.SetAnimation(1, "stand",false);
                // Only time is extended; realTime is not, so the speed curves still follow the
                // unextended countdown.
                time += 5;
                SoundManager.Instance.PlayOperateSound("game/item_03");
                break;
            default:
                break;
        }
    }

    private void AllBomb()
    {
        // Each item sets its own isClick before calling the handler. The bomb itself and any item
        // already popped therefore return at once, and a bomb popped here starts another AllBomb
        // that also ends. Every child of parent must carry an Item.
        for (int i = 0; i < parent.transform.childCount; i++)
        {
            var item = parent.GetChild(i).GetComponent<Item>();
            item.OnClickItem();
        }
    }
}
