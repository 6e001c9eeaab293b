/*
 * Shows the end-of-round score. SetCurNum receives the round's balloon count and shows the stored
 * best. Update then counts the first label up from 0 in steps. When the count reaches the round
 * score, StarSkeleton compares it with the saved best. A higher score plays a record animation,
 * saves it and shows it as the new best; otherwise the home button just appears. The home button
 * loads the main scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Spine;
using Spine.Unity;

public class BalloonEndPanel : MonoBehaviour {

    public Text num1Text;
    public Text num2Text;
    public SkeletonGraphic skeletonGraphic;
    public Button homeBtn;
    private int curNum = 0;
    private float lastTime = 0;
    private bool numJump = false;
    /// <summary>
    /// startNum is never reset here, so the count-up starts from 0 only once per panel instance.
    /// </summary>
    private int startNum;

    void Start()
    {
        SoundManager.Instance.PlaySceneSound("game/gameover",null);
        skeletonGraphic.gameObject.SetActive(false);
        homeBtn.onClick.AddListener(OnClickHome);
    }
	
	void Update () {
        if (numJump)
        {
            lastTime += Time.deltaTime;
            // Integer division: curNum 1 gives a one-second wait, and any larger curNum gives 0,
            // so the label steps every frame. numJump is set only when curNum > 0, so the divisor
            // is never zero.
            if (lastTime >= curNum/(curNum *curNum))
            { 
                lastTime = 0;
                startNum += 1;
                num1Text.text = startNum.ToString();
                if (startNum >= curNum)
                {
                    StarSkeleton();
                    numJump = false;

                }
            }
        }

    }

    private void OnClickHome()
    {
        GameInstance.Instance.NextLevelName = null;
        SoundManager.Instance.StopAllSound();
        SceneManager.LoadSceneAsync("MainLevel").completed += (asyncOperation) =>
        {
            GameInstance.Instance.loadingComplete = true;
        };
    }

    public void SetCurNum(int num)
    {
        curNum = num;

        // Shows the stored best before any save, so this label holds the previous record during
        // the count-up.
        num2Text.text = GameInstance.Instance.GetScore().ToString();
        if (num > 0)
        {
            numJump = true;
            SoundManager.Instance.PlayOperateSound("game/score");
        }
        else
        {
            // A zero score skips the count-up and the record check.
            homeBtn.gameObject.SetActive(true);
        }
    }

    private void StarSkeleton()
    {
        // GetScore still returns the old best here, because SaveScore runs only after the record
        // animation completes.
        if (GameInstance.Instance.GetScore() < curNum)
        {
            SoundManager.Instance.PlayOperateSound("game/record");
            skeletonGraphic.gameObject.SetActive(true);
            skeletonGraphic.AnimationState.SetAnimation(1, "animation",false).Complete += (trackEntry) =>
            {
                num2Text.text = curNum.ToString();
                GameInstance.Instance.SaveScore(curNum);
                homeBtn.gameObject.SetActive(true);
            } ;
        }
        else
        {
            homeBtn.gameObject.SetActive(true);
        }
    }
}
