using UnityEngine;
using DG.Tweening;

/// <summary>
/// Progress bar of the sight-word topic games: its children are the steps in order (five rounds).
/// </summary>
public class ProgressBarManager : MonoBehaviour
{
    /// <summary>
    /// Lights the steps 0 to index (index is the 0-based round just finished) and hides the rest;
    /// the step just lit pops in.
    /// </summary>
    public void SetProgress(int index)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject step = transform.GetChild(i).gameObject;
            bool wasLit = step.activeSelf;
            step.SetActive(i <= index);
            if (i == index && !wasLit)
            {
                step.transform.localScale = Vector3.zero;
                step.transform.DOScale(Vector3.one, 0.3f);
            }
        }
    }
}
