/*
 * Moves this object one curve point per frame and mirrors x when the side is "left". A timer that
 * runs independently of the movement starts the first FindEgg step after one second. Its callback
 * jumps the object beside the Act child of Velvavia, and the end of that jump starts a second
 * FindEgg step whose callback shows the letter panel and destroys the parent.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System.Collections;

/// <summary>
/// Moves an egg along a quadratic Bezier curve built from three node transforms, then jumps it to
/// the Velvavia character and opens the letter-finding panel.
/// </summary>
public class TrailManager : MonoBehaviour
{
    #region Values
    //结点列表
    public List<Transform> gameOjbet_tran = new List<Transform>();
    private List<Vector3> gameOjbet_List = new List<Vector3>();
    //曲线最终的点集
    private List<Vector3> point = new List<Vector3>();

    public List<Transform> gameOjbet_tran1 = new List<Transform>();
    private List<Vector3> gameOjbet_List1 = new List<Vector3>();
    //曲线最终的点集
    private List<Vector3> point1 = new List<Vector3>();
    //曲线分片
    public float Speed = 10;
    private int ii = 1;

    // 半圆弧度步进值
    private float perRadian = 0.03f;
    // 半圆半径
    private float radius = 0.2f;

    // 弧度进程
    private float paramPos;

    private float radian;


    private Vector3 oldPos;
    #endregion

    /// <summary>
    /// 初始化曲线的点
    /// </summary>
    private void Init()
    {
        // Each point lerps two lerps with the same t = i / Speed, the quadratic Bezier form; i = 5
        // with Speed 10 gives t = 0.5.
        point = new List<Vector3>();
        //为Bezier曲线添加200个点
        for (int i = 0; i < (200); i++)
        {
            Vector3 Point3 = Vector3.Lerp((gameOjbet_tran[0]).position, (gameOjbet_tran[1]).position, i / Speed);
            Vector3 Point4 = Vector3.Lerp((gameOjbet_tran[1]).position, (gameOjbet_tran[2]).position, i / Speed);
            Vector3 PointLerp = Vector3.Lerp(Point3, Point4, i / Speed);
            point.Add(PointLerp);
        }
    }

    /// <summary>
    /// 绘制
    /// </summary>
    void OnDrawGizmos()
    {
        // Rebuilds the points on every gizmo draw, so the editor preview follows moved nodes.
        Init();
        Gizmos.color = Color.yellow;
        for (int i = 0; i < point.Count - 1; i++)
        {
            Gizmos.DrawLine(point[i], point[i + 1]);
        }
    }

    void Awake()
    {
        Init();
    }

    public void Jump(string leftOrRight)
    {
        StartCoroutine(jump(leftOrRight));
        Invoke("Speak", 1);
    }

    IEnumerator jump(string leftOrRight)
    {
        GameObject.Find("RockerBefore").GetComponent<LittleEnglishFindLetterManager>().PlayAudio("YY"+Yingyu_Const.abSound,"SoundEffect/sound_egg1");
        // "left" negates x about the world origin and any other value keeps it; moveToVelvavia
        // reuses this sign to choose the side of its offset.
        if (leftOrRight.Equals("left"))
        {
            paramPos = -1;
        }
        else
        {
            paramPos = 1;
        }
        // ii starts at 1 so that point[ii - 1] is valid, and it keeps its value as a field.
        while (ii < point.Count)
        {
            Vector3 oldPos = Vector3.Lerp(point[ii - 1], point[ii], Time.time);

            this.transform.position = new Vector3(oldPos.x * paramPos, oldPos.y, oldPos.z);
            // Grows scale 0.08 per frame and clamps at 0.8, so growing from zero takes ten frames.
            if (this.transform.localScale.x < 0.8f)
            {
                this.transform.localScale += new Vector3(0.08f, 0.08f, 0.08f);
            }
            else
            {
                this.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            }
            ii++;
            yield return null;
        }

        yield return null;
    }

    void Speak()
    {
        GameObject.Find("RockerBefore").GetComponent<LittleEnglishFindLetterManager>().FindEgg(startMove, 5);
    }

    void startMove(bool _enabled)
    {
        StartCoroutine(moveToVelvavia(paramPos));
    }
    IEnumerator moveToVelvavia(float _paramPos)
    {
        Vector3 velvaviaPos = GameObject.Find("Velvavia").transform.Find("Act").position;
        Debug.Log(velvaviaPos);
        // Offsets the target 5 units toward the paramPos side. DOJump arcs there with jump power
        // 2, one jump and one second, and the completion handler sets the exact position before
        // the next FindEgg.
        velvaviaPos = new Vector3(velvaviaPos.x+_paramPos * 5, velvaviaPos.y,velvaviaPos.z);
        Debug.Log(velvaviaPos);
        this.transform.DOJump(velvaviaPos, 2, 1, 1).SetEase(Ease.Linear).OnComplete(() =>
        {
            Debug.Log("跳动完毕");
            this.transform.position = velvaviaPos;
            GameObject.Find("RockerBefore").GetComponent<LittleEnglishFindLetterManager>().FindEgg(showFindPannel, 20);
        });
        yield return null;
    }

    void showFindPannel(bool _enabled)
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        GameObject.Find("RockerBefore").GetComponent<LittleEnglishFindLetterManager>().FindLetterPannel.SetActive(true);
        GameObject.Find("RockerBefore").GetComponent<LittleEnglishFindLetterManager>().FindLetterPannel.GetComponent<FindLetterGOManager>().addLetter();
        GameObject.Find("RockerBefore").GetComponent<LittleEnglishFindLetterManager>().ShuShuFunc("bplay_item_s2");
        // Destroying the parent removes this component too, so this is the last step.
        Destroy(transform.parent.gameObject);
    }
}
