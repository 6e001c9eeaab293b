/*
 * A multiplication lock. questionFunc shows two random factors, and setAnswer builds a two-digit
 * answer from button presses. A wrong answer brings a new question. The right one opens the user
 * center through Yingyu_MenuManager on "BGGO" after 0.1 s and destroys this object. The panel's
 * "BG" child scales open on Start and shrinks to zero in hideFunc before the object is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Yingyu_LockManager : MonoBehaviour
{

    public Text text1;
    public Text text2;
    public Text answerText;

    private List<int> numList = new List<int>();
    private int trueAnswer = 0;

    private Transform lockBG;

    void Awake()
    {

        // lockBG is found in Awake so it is ready before the open animation starts in Start.
        lockBG = transform.Find("BG");

    }

    // Use this for initialization
    void Start()
    {

        StartCoroutine(openAnimation());
        questionFunc();
    }

    public void questionFunc()
    {

        // Range on ints excludes the maximum, so each factor is 4 to 9. Every product is then
        // between 16 and 81, always two digits.
        int num1 = UnityEngine.Random.Range(4, 10);
        text1.text = num1.ToString();

        int num2 = UnityEngine.Random.Range(4, 10);
        text2.text = num2.ToString();

        trueAnswer = num1 * num2;

    }

    public void setAnswer(int ans)
    {

        // The first digit is shown alone, and the second completes the answer. After a correct
        // answer the list is not cleared, so further presses are ignored.
        if (numList.Count < 2)
        {
            numList.Add(ans);

            if (numList.Count == 1)
            {
                answerText.text = numList[0].ToString();
            }
            else
            {
                // The first digit is the tens. For example, 5 then 6 gives 56, which matches 7 ×
                // 8.
                int answNum = numList[0] * 10 + numList[1];
                answerText.text = answNum.ToString();
                if (answNum != trueAnswer)
                {
                    // A wrong answer draws new factors and clears the digits before "?" is shown
                    // again.
                    questionFunc();
                    numList.Clear();
                    answerText.text = "?";
                }
                else
                {

                    Debug.Log("-----------调用用户中心");
                    // userCenterFunc is invoked by name after 0.1 s.
                    Invoke("userCenterFunc", 0.1f);

                }
            }



        }

    }

    public void userCenterFunc()
    {

        GameObject.Find("BGGO").GetComponent<Yingyu_MenuManager>().openNativeWindow("openUserCenter");
        Destroy(gameObject);
    }

    public void hideFunc()
    {
        StartCoroutine(closeAnimation());
    }

    IEnumerator openAnimation()
    {
        // The scale moves 8 units per second and is snapped to exactly one once within 0.01.
        while (Vector3.Distance(lockBG.localScale, Vector3.one) > 0.01f)
        {
            lockBG.localScale = Vector3.MoveTowards(lockBG.localScale, Vector3.one, 8 * Time.deltaTime);
            yield return null;
        }
        lockBG.localScale = Vector3.one;
        yield return null;
        StopCoroutine("openAnimation");
    }

    IEnumerator closeAnimation()
    {
        while (Vector3.Distance(lockBG.localScale, Vector3.zero) > 0.01f)
        {
            lockBG.localScale = Vector3.MoveTowards(lockBG.localScale, Vector3.zero, 8 * Time.deltaTime);
            yield return null;
        }
        lockBG.localScale = Vector3.zero;
        yield return null;
        // The lock is destroyed only after it has shrunk to zero.
        Destroy(gameObject);
        StopCoroutine("closeAnimation");
    }

}
