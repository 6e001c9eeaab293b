/*
 * Animates an item with DOTween: it rises to local y 0, bobs between 0 and -10, and sinks to -300,
 * with the current tween kept in tweener so it can be stopped. A click after the rise has finished
 * snaps the item down and reports its sprite and selfIndex through OnSelectStump. A rise called
 * with isDown sinks again two seconds later. A sinking item then either asks for a new item
 * through OnRandStump or deactivates itself.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stump : MonoBehaviour
{
    public delegate void SelectStump(Sprite sprite,int index);
    public SelectStump OnSelectStump;

    public delegate void RandStump();
    public RandStump OnRandStump;

    public delegate void WaterHide();
    public WaterHide OnWaterHide;

    public int selfIndex = -1;
    public Image image;
    public Button button;
    /// <summary>
    /// Read once in Start to decide whether the click listener is added. Later clicks are also
    /// ignored while it is false.
    /// </summary>
    public bool isClick = false;

    private int needIndex;
    /// <summary>
    /// Set only when the rise in MoveTopAnim ends, and cleared when the next rise starts.
    /// </summary>
    private bool moveComplete = false;
    //是否停止运行
    public bool stopMove = true;
    private Tweener tweener;
    /// <summary>
    /// When set, Start begins the bobbing.
    /// </summary>
    public bool stand = false;

    #region Initialized
    void Start()
    {
        if (isClick)
        {
            button.onClick.AddListener(OnClickStump); ;
        }
        if (stand)
        {
            StandAnim();
        }
    }

    void Update()
    {
    }
    #endregion

    private void OnClickStump()
    {
        if (isClick == false)
        {
            return;
        }
        if (moveComplete == false)
        {
            return;
        }
        // Stops the bob so it cannot pull the item back up.
        tweener.Kill();
        Vector3 pos = gameObject.transform.localPosition;
        gameObject.transform.localPosition = new Vector3(pos.x, -300, 0);
        if (OnSelectStump != null)
        {
            OnSelectStump(image.sprite, selfIndex);
        }
    }

    public void SetShape(Sprite sprite, int index, int need)
    {
        this.image.sprite = sprite;
        this.selfIndex = index;
        this.needIndex = need;
        image.SetNativeSize();
        if(tweener!=null)
            tweener.Kill();
    }

    public void MoveTopAnim(bool isDown)
    {
        moveComplete = false;
        // Rises from the current y to 0 over 1 second.
        tweener = gameObject.transform.DOLocalMoveY(0, 1).OnComplete(delegate ()
        {
            moveComplete = true;
            StandAnim();
            if (isDown)
            {
                StartCoroutine(Delayd(2));
            }
        });
    }


    public void StandAnim()
    {
        // Each leg stores its tween in tweener before chaining the next, so Kill always stops the
        // leg that is running. The cycle never ends on its own.
        tweener = gameObject.transform.DOLocalMoveY(0, 0.5f).OnComplete(delegate (){

            tweener = gameObject.transform.DOLocalMoveY(-10, 0.5f).OnComplete(delegate () 
            {
                StandAnim();
            });
        });
    }

    IEnumerator Delayd(float time)
    {
        yield return new WaitForSeconds(time);
        // After the wait the bob is stopped, and a sink with isRand true begins.
        tweener.Kill();
        MoveDownAnim(true);
    }

    public void MoveDownAnim(bool isRand, WaterHide waterHide = null)
    {
        //关闭动画销毁
        if(tweener != null)
            tweener.Kill();
        // This tween is not kept in tweener, so Hide and SetShape do not stop it.
        gameObject.transform.DOLocalMoveY(-300, 1).OnComplete(delegate ()
        {
            // If isRand and stopMove are both set, OnRandStump is called and the object stays
            // active; otherwise the object is deactivated. waterHide runs in both cases.
            if (isRand && stopMove)
            {
                if (OnRandStump != null)
                {             
                    OnRandStump();
                }
            }
            else this.gameObject.SetActive(false);

            if (waterHide != null)
            {
                waterHide();
            }
        });
    }

    public void Hide()
    {
        if(tweener != null)
            tweener.Kill();
        // Snaps to y -300 and deactivates without any tween.
        Vector3 pos = gameObject.transform.localPosition;
        gameObject.transform.localPosition = new Vector3(pos.x, -300, 0);
        gameObject.SetActive(false);
    }
}
