/*
 * Tween helpers for the attached transform; each runs an optional callback when its tween
 * completes. Scale yoyos between the current scale and endValue, and Move tweens the local Y
 * position with an InOutBack ease.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class ItemAnimation : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    public void Scale(System.Action callBack, float endValue, float duration, int loopCount)
    {
        // With Yoyo loops, an even loopCount ends back at the start scale and an odd one ends at
        // endValue; for example, 2 loops grow and then shrink.
        transform.DOScale(endValue, duration).SetLoops(loopCount, LoopType.Yoyo).SetEase(Ease.Linear).OnComplete(
                () =>
                {
                    if (callBack != null)
                        callBack();
                }
            );
    }

    public void Move(System.Action callBack, float endValue, float duration)
    {
        transform.DOLocalMoveY(endValue, duration).SetEase(Ease.InOutBack).OnComplete(
            () =>
            {
                if (callBack != null)
                    callBack();
            }
            );
    }

}
