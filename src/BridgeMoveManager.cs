using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Moves the finished bridge of BridgeScene off to the left, then calls back; Reset puts it back
/// where it started for the next bridge.
/// </summary>
public class BridgeMoveManager : MonoBehaviour
{
    Vector3 startPos;
    Tween moveTween;

    void Awake()
    {
        startPos = transform.localPosition;
    }

    /// <summary>
    /// The bridge slides one screen width (2208) to the left in 2 s; callBack gets "move" when it
    /// is out of view.
    /// </summary>
    public void Move(Action<string> callBack)
    {
        moveTween = transform.DOLocalMoveX(startPos.x - 2208f, 2f).SetEase(Ease.Linear).OnComplete(() => {
            moveTween = null;
            if (callBack != null)
            {
                callBack("move");
            }
        });
    }

    public void Reset()
    {
        if (moveTween != null)
        {
            moveTween.Kill();
            moveTween = null;
        }
        transform.localPosition = startPos;
    }
}
