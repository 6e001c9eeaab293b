/*
 * Plays a bubble-shooting animation: bubbles bob in place while SetTime fires the gun every five
 * seconds until five shots have popped five bubbles, each pop advancing the progress bar. A target
 * word is also picked from WordInfo's list and removed from it.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine;

public class YYShootBubblePanel : MonoBehaviour
{
    public GameObject[] bubbles;//泡泡节点
    public GameObject gun;//泡泡枪


    private List<string> wordInfoList = new List<string>();
    private List<float> rotateList = new List<float>() { 60f, 30f, 0f, -40f, -70f };
    private string trueAnswer = "";
    private int level;//小泡泡的进度
    // Start is called before the first frame update
    void Start()
    {
        wordInfoList = WordInfo.GetWordList(1);

        if(wordInfoList.Count > 5)
        {
            wordInfoList.RemoveAt(Random.Range(0, wordInfoList.Count));
        }

        InitItem();
    }

    private void InitItem()
    {
        //设定节点动画
        for (int i = 0; i < bubbles.Length; i++)
        {
            // Each bubble moves 10 units up and back forever, starting after a random 0 to 0.9 s
            // delay so they bob out of step.
            float endY = bubbles[i].transform.localPosition.y + 10f;
            bubbles[i].transform.DOLocalMoveY(endY, 1.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetDelay(Random.Range(0, 10) * .1f);
        }
        trueAnswer = wordInfoList[Random.Range(0, wordInfoList.Count)];
        wordInfoList.Remove(trueAnswer);
        Debug.Log("dbgLog:" + trueAnswer);

        StartCoroutine(SetTime());
    }

    //设置时间
    private IEnumerator SetTime()
    {
        while (level < 5)
        {
            ShootBubble();
            yield return new WaitForSeconds(5f);
        }
        yield return null;
    }

    //发射泡泡
    private void ShootBubble()
    {
        // level is raised first, so shot n uses rotateList[n-1], child Bullet plus n and
        // bubbles[n-1]; bubbles needs at least five entries and the gun five numbered bullets.
        level++;
        gun.transform.DORotate(new Vector3(0, 0, rotateList[level - 1]), 1f).OnComplete(() =>
        {
            gun.transform.Find("Gun").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "stand", false);
            Transform bullet = gun.transform.Find("Bullet" + level);
            // These callbacks read the level field when they run, not when the shot began;
            // rotation, delay and flight take 2.1 s, inside the 5 s gap, so they still see this
            // shot's level.
            bullet.DOMove(bubbles[level - 1].transform.position, 0.6f).SetDelay(0.5f).SetEase(Ease.Linear).OnComplete(() =>
            {
                bullet.gameObject.SetActive(false);
                bubbles[level - 1].transform.Find("BubbleImg").gameObject.SetActive(false);
                Transform bubbleBomb = bubbles[level - 1].transform.Find("BubbleBomb");
                bubbleBomb.gameObject.SetActive(true);
                bubbleBomb.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "stand", false).Complete += delegate (TrackEntry trackEntry)
                {
                    bubbles[level - 1].SetActive(false);
                    transform.Find("ProgressBar").GetComponent<ProgressBarManager>().SetProgress(level - 1);
                };
            });
        });
    }
}
