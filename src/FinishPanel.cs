/*
 * Drives the level-complete screen. Start picks which exit button to show, reports the level to
 * the native side, and launches waves of clickable bubbles. CreateBubble and Wait call each other,
 * five bubbles per wave one second apart, until thirty bubbles exist; the tween object is then
 * shown. Both exit buttons ignore clicks until MoveComplete has set isClick. Level numbers come
 * from the scene name, which must be "Level" followed by digits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class FinishPanel : MonoBehaviour {

    public Button returnMain;
    public Button enterNextLevel;
    public Button shareBtn;
    public List<Vector3> beginPos;
    public List<Vector3> endPos;
    private int num = 0;
    public DOTweenAnimation tweenAnimation;
    private bool isClick = false;

    void Start()
    {
        returnMain.onClick.AddListener(ReturnMainLevel);
        enterNextLevel.onClick.AddListener(EnterNextLevel);

        // Level12 is treated as the last level: its next button is hidden and the queued next
        // level is cleared.
        if (SceneManager.GetActiveScene().name == "Level12")
        {
            GameInstance.Instance.NextLevelName = null;
            enterNextLevel.gameObject.SetActive(false);
            returnMain.gameObject.SetActive(true);
        }
        else
        {
            enterNextLevel.gameObject.SetActive(true);
            returnMain.gameObject.SetActive(false);
        }

        if (GameInstance.Instance.IsPlatform)
        {
            Statistic();
        }

        CreateBubble();

        SoundManager.Instance.PlayOperateSound("level6/太棒了");
        SoundManager.Instance.PlaySceneSound("吹泡泡",null);
    }

    public void MoveComplete()
    {
        // Until this runs, both exit buttons ignore clicks.
        isClick = true;
    }

    void Update () {
		
	}

    private void ReturnMainLevel()
    {
        if (!isClick)
        {
            return;
        }
        GameInstance.Instance.NextLevelName = null;
        SoundManager.Instance.StopAllSound();
        SceneManager.LoadScene("MainLevel");
    }

    private void EnterNextLevel()
    {
        if (!isClick)
        {
            return;
        }
        var levelName = SceneManager.GetActiveScene().name;
        // Reads the digits after the five-letter prefix: Level7 gives 7, so NextLevelName becomes
        // Level8.
        var levelNumber = int.Parse(levelName.Substring(5));
        levelNumber++;
        // The next level is not loaded directly; MainLevel is loaded, and the name is left on the
        // singleton.
        GameInstance.Instance.NextLevelName = "Level" + levelNumber;
        SoundManager.Instance.StopAllSound();
        SceneManager.LoadSceneAsync("MainLevel").completed +=(asyncOperation) =>{
            GameInstance.Instance.loadingComplete = true;
        } ;
    }

    private void OnClickShare()
    {
        var data = new JsonData();
        data["type"] = "levelEndShare";
        data["goName"] = this.gameObject.name;
        data["funcName"] = "CallBackLevelEndShare";
        data["data"] = new JsonData();

        // The message names this object and CallBackLevelEndShare, with the level number as a
        // string taken from the scene name.
        data["data"]["scenceId"] = SceneManager.GetActiveScene().name.Substring(5);

        string str = data.ToJson();
        Debug.Log("Share----------"+str);
        NativeManager.callNativeFunc(str);
    }

    private void Statistic()
    {
        var data = new JsonData();
        data["type"] = "statistic";
        data["data"] = new JsonData();

        data["data"]["s1"] = "EndLevel";
        data["data"]["s2"] = SceneManager.GetActiveScene().name.Substring(5);

        string str = data.ToJson();
        Debug.Log("statistic--------" + str);
        NativeManager.callNativeFunc(str);
    }

    private void CreateBubble()
    {
        for (int i = 0; i < 5; i++)
        {
            GameObject go = Instantiate(Resources.Load("Bubble")) as GameObject;
            go.transform.SetParent(transform);
            // Start and end points are drawn independently from the two lists, so each bubble
            // drifts along a random path for 8 seconds; both lists must be non-empty.
            go.transform.localPosition = beginPos[UnityEngine.Random.Range(0, beginPos.Count)];
            go.transform.localScale = new Vector3(1, 1, 1);
            Vector3 pos = endPos[UnityEngine.Random.Range(0, endPos.Count)];
            go.transform.DOLocalMove(pos, 8).OnComplete(()=> {
            });

            var spine = go.transform.Find("SkeletonGraphic").GetComponent<Spine.Unity.SkeletonGraphic>();
            go.GetComponent<Button>().onClick.AddListener(() => 
            {
                SoundManager.Instance.PlayOperateSound("泡泡碎了");
                // A click plays the bomb animation but leaves the bubble in place and still
                // moving.
                spine.AnimationState.SetAnimation(1, "bomb", false);
            });
        }

        // Five per wave, so 30 is reached after six waves, which ends the loop in Wait.
        num += 5;
        StartCoroutine(Wait());
    }

	IEnumerator Wait()
	{
		yield return new WaitForSeconds(1);

        if(num == 30)
        {
            yield return new WaitForSeconds(2);
            tweenAnimation.gameObject.SetActive(true);
        }
        else
        {
            CreateBubble();
        }
    }
    
}
