/*
 * Shows a multiplication question and destroys its own GameObject once the correct product is
 * entered digit by digit. Both factors come from Random.Range(4, 10), so 4 to 9, and every product
 * from 16 to 81 has exactly two digits, which is why setAnswer takes exactly two taps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using DG.Tweening;

public class SW_LockManager : MonoBehaviour
{
	public Text text1;
    public Text text2;
    public Text answerText;
    private Transform lockBG;
    private int trueAnswer = 0;
    private List<int> numList = new List<int>();
    void Awake()
    {
        lockBG = transform.Find("BG");
    }

    void Start()
    {
        StartCoroutine(openAnimation());
        questionFunc();
    }

    public void questionFunc()
    {
        int number1 = Random.Range(4, 10);
		text1.text = number1.ToString();

        int number2 = Random.Range(4, 10);
		text2.text = number2.ToString();
        trueAnswer = number1 * number2;
		
    }
    /// <summary>
    /// The first tap is the tens digit and the second the ones: for 7 x 8, taps 5 then 6 give
    /// 5*10+6=56. A wrong answer draws a new question and clears the input; after a right one the
    /// list stays full, so further taps are ignored until destruction.
    /// </summary>
    public void setAnswer(int ans)
    {
    	if(numList.Count < 2)
    	{
			numList.Add(ans);
	    	if(numList.Count == 1)
	    	{
	    		answerText.text = numList[0].ToString();
	    	}
	    	else 
	    	{
	    		int answer = numList[0] * 10 + numList[1];
	    		answerText.text = answer.ToString();
	    		//判断一下和题目是否相同假如不相同重新加载题目，否则进行用户中心
	    		if(answer != trueAnswer)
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

    public void userCenterFunc()
    {
    	Destroy(this.gameObject);
    }

    //关闭函数
    public void hideFunc()
    {
        StartCoroutine(closeAnimation());
    }
    //打开动画
    private IEnumerator openAnimation()
    {
        // Grows BG toward full scale at 8 units per second from whatever scale it starts with;
        // closeAnimation shrinks it the same way and then destroys the object.
        while (Vector3.Distance(lockBG.localScale, Vector3.one) > 0.01f)
        {
            lockBG.localScale = Vector3.MoveTowards(lockBG.localScale, Vector3.one, 8f * Time.deltaTime);
            yield return null;
        }
		lockBG.localScale = Vector3.one;
        
		yield return null;

        StopCoroutine("openAnimation");
    }
    //关闭动画
    private IEnumerator closeAnimation()
    {
        while (Vector3.Distance(lockBG.localScale, Vector3.zero) > 0.01f)
        {
            lockBG.localScale = Vector3.MoveTowards(lockBG.localScale, Vector3.zero, 8f * Time.deltaTime);
            yield return null;
        }
		lockBG.localScale = Vector3.zero;
        
		yield return null;
        Destroy(this.gameObject);
        StopCoroutine("closeAnimation");
    }
	
}
