using UnityEngine;
using DG.Tweening;

/// <summary>
/// Pulses a sight-word picture's scale up by a tenth and back, over and over, until StopAnimation
/// (GOClickManager stops it when the picture is tapped).
/// </summary>
public class SW_GOScaleAnimation : MonoBehaviour
{
    Vector3 startScale;
    Tweener scaleTween;

    void Start()
    {
        startScale = transform.localScale;
        scaleTween = transform.DOScale(startScale * 1.1f, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }

    /// <summary>
    /// Stops the pulse and puts the scale back where it started.
    /// </summary>
    public void StopAnimation()
    {
        if (scaleTween == null)
            return;
        scaleTween.Kill();
        scaleTween = null;
        transform.localScale = startScale;
    }
}
