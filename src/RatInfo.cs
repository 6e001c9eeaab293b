using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One rat of the first review: it carries a fruit and a word across its row, and a tap on it
/// reports the rat and its index to the panel.
/// </summary>
public class RatInfo : MonoBehaviour
{
    public delegate void ClickWords(RatInfo info, int index);
    public ClickWords OnClickWords;

    public Text wordsTxt;

    private int index;
    private float startX;
    private Tween moveTween;

    void Awake()
    {
        // The copies start where the template rat stands, so every run across the row starts from
        // there.
        startX = transform.localPosition.x;
        GetComponent<Button>().onClick.AddListener(() =>
        {
            if (OnClickWords != null)
            {
                OnClickWords(this, index);
            }
        });
    }

    public void SetInfo(Sprite fruit, string words, int index)
    {
        this.index = index;
        wordsTxt.text = words;
        transform.Find("Fruits_Image").GetComponent<Image>().sprite = fruit;
    }

    /// <summary>
    /// Runs to the far side of the row in 18 seconds and starts again, so with a new rat every six
    /// seconds three rats share a row.
    /// </summary>
    public void Move()
    {
        StopMove();
        transform.localPosition = new Vector3(startX, transform.localPosition.y, 0);
        moveTween = transform.DOLocalMoveX(1300, 18).SetEase(Ease.Linear).SetLoops(-1);
    }

    public void StopMove()
    {
        if (moveTween != null)
        {
            moveTween.Kill();
            moveTween = null;
        }
    }
}
