/*
 * Gates a callback behind a multiplication question. Digits typed through setAnswer form a
 * two-digit answer. A wrong answer brings a new question, and a right one invokes OnUserCenter and
 * destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG;
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using DG.Tweening;


public class LockManager : MonoBehaviour
{


    #region home键回到大厅 的回调
    public delegate void UserCenter();
    public UserCenter OnUserCenter;

    #endregion


    public Text text1;
    public Text text2;
    public Text answerText;
    List<int> numList = new List<int>();
    Transform lockBG;
    int trueAnswer;

    void Awake()
    {
        // Scale starts at zero so Start can pop the panel in with an OutBack ease.
        lockBG = transform.Find("BG");
        lockBG.transform.localScale = Vector3.zero;
    }
    // Use this for initialization
    void Start()
    {
        lockBG.transform.DOScale(new Vector3(1, 1, 0), 0.5f).SetEase(Ease.OutBack);
        questionFunc();
    }

    public void questionFunc()
    {
        // Range excludes 10, so factors are 4 to 9 and the product, 16 to 81, always has two
        // digits, which setAnswer expects.
        int num1 = UnityEngine.Random.Range(4, 10);
        text1.text = num1.ToString();
        int num2 = UnityEngine.Random.Range(4, 10);
        text2.text = num2.ToString();
        trueAnswer = num1 * num2;
    }


    public void setAnswer(int ans)
    {

        // Digits past the second are ignored. After a correct answer the list stays full, so later
        // input does nothing until the object is destroyed.
        if (numList.Count < 2)
        {
            numList.Add(ans);

            if (numList.Count == 1)
            {
                answerText.text = (numList[0]).ToString();
            }
            else
            {
                // The first digit is the tens: pressing 5 then 6 gives 56.
                int num = numList[0] * 10 + numList[1];
                answerText.text = (num).ToString();
                if (num != trueAnswer)
                {
                    questionFunc();
                    numList.Clear();
                    answerText.text = "?";
                }
                else
                {
                    Debug.Log("-----------调用用户中心");
                    Invoke("userCenterFunc", 0.1f);
                }

            }


        }

    }

    /// <summary>
    /// Calls the subscriber if there is one, then removes the panel.
    /// </summary>
    public void userCenterFunc()
    {
        if (OnUserCenter != null)
        {
            OnUserCenter();
        }
        Destroy(gameObject);

    }

    public void hideFunc()
    {
        lockBG.transform.DOScale(new Vector3(0, 0, 0), 0.5f).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }
    /// <summary>
    /// 锁屏面板出现的动画
    /// </summary>
    IEnumerator openAnimation()
    {
        // Moves the scale toward one by at most 8 units per second, then snaps to exactly one.
        while (Vector3.Distance(lockBG.localScale, Vector3.one) > 0.01f)
        {
            lockBG.localScale = Vector3.MoveTowards(lockBG.localScale, Vector3.one, 8 * Time.deltaTime);
            yield return null;
        }
        lockBG.localScale = Vector3.one;
        yield return null;
        StopCoroutine("openAnimation");
    }
    /// <summary>
    /// 锁屏面板关闭的动画
    /// </summary>
    IEnumerator closeAnimation()
    {
        while (Vector3.Distance(lockBG.localScale, Vector3.zero) > 0.01f)
        {
            lockBG.localScale = Vector3.MoveTowards(lockBG.localScale, Vector3.zero, 8 * Time.deltaTime);
            yield return null;
        }
        lockBG.localScale = Vector3.zero;
        yield return null;
        Destroy(gameObject);
        StopCoroutine("closeAnimation");
    }

}
