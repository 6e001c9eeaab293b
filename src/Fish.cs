/*
 * Moves a numbered fish back and forth along a row with chained DOTween moves between x = -888 and
 * 888. The sprite and number badge flip to face the direction of travel. SetFishInfo sets the
 * number and row and restarts the movement, and OnStart shows the fish and plays the current
 * tween. A click pauses the tween and passes the fish to OnClickFish. Each leg is stored in tw, so
 * pause, play and kill reach whichever leg is running.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Fish : MonoBehaviour {

    public delegate void ClickFish(GameObject obj);
    public ClickFish OnClickFish;
    public Image fishImg;
    public Image numImg;
    public SkeletonGraphic skeletonGraphic;
    public Button button;
    private Tweener tw;
    public int selfNum = 0;
    private int needNum = 0;
    public bool isClick = true;
    public bool isRot = true;
    private int dir = 1;
    public Vector3 leftPos;
    public Vector3 rightPos;

    void Start () {
        button.onClick.AddListener(OnClick);
    }

    void Update () {
		
	}

    private void OnClick()
    {
        if(!isClick)
        {
            return;
        }
        // Pauses before notifying, so the listener receives a stopped fish; OnStart's Play resumes
        // it.
        tw.Pause();
        if (OnClickFish != null)
        {
            OnClickFish(gameObject);
        }
    }

    public void OnStart()
    {
        gameObject.SetActive(true);
        // Needs SetFishInfo first, since tw is only created there.
        tw.Play();
    }

    public void SetFishInfo(int num,int need,Sprite numSprite,int layer)
    {
        numImg.sprite = numSprite;
        selfNum = num;
        needNum = need;

        if (tw != null)
        {
            // Kills the tween without completing it, so the old leg's OnComplete does not fire and
            // start a second chain.
            tw.Kill(false);
        }
        StartMove(layer);
    }

    private void StartMove(float y)
    {
        float x = Random.Range(-600, 600);
        // layer picks the row: layer 2 puts the fish at y = -400.
        transform.localPosition = new Vector3(x, y * -200, 0);
        dir = 1;
        // dir is -1 on the left half, so the first leg heads for the far edge at -888 * dir: a
        // fish starting at x = -300 swims to 888.
        if(x < 0)
        {
            dir = -1;
        }
        
        // The first leg lasts 5 to 9 seconds; the legs in ForMove last 10 to 19.
        int rand1 = Random.Range(5, 10);

        if (isRot)
        {
            skeletonGraphic.transform.localScale = new Vector3(dir * -1, 1, 1);
            SetNumLoaction(dir * -1);
        }
        tw = transform.DOLocalMoveX(-888 * dir, rand1,false).OnComplete(()=> {
            ForMove();
            if (isRot)
            {
                skeletonGraphic.transform.localScale = new Vector3(dir, 1, 1);
                SetNumLoaction(dir);
            }
        });
    }

    /// <summary>
    /// Repeats without end: one leg to 888 * dir, then back to -888 * dir, then recurses. Both legs
    /// share one random duration until ForMove runs again.
    /// </summary>
    private void ForMove()
    {
        int rand = Random.Range(10, 20);
        tw = transform.DOLocalMoveX(888 * dir, rand, true).OnComplete(() => {
            if (isRot)
            {
                skeletonGraphic.transform.localScale = new Vector3(-1 * dir, 1, 1);
                SetNumLoaction(dir * -1);
            }
             tw = transform.DOLocalMoveX(-888 * dir, rand).OnComplete(() => {
                if (isRot)
                {
                    skeletonGraphic.transform.localScale = new Vector3(dir, 1, 1);
                    SetNumLoaction(dir);
                }
                ForMove(); });
        });
    }

    private void SetNumLoaction(int fishDir)
    {
        // fishDir 1 puts the badge at leftPos; any other value puts it at rightPos.
        if (fishDir == 1)
        {
            numImg.transform.localPosition = leftPos;
        }
        else
        {
            numImg.transform.localPosition = rightPos;
        }

    }
}
