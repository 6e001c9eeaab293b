using UnityEngine;

/// <summary>
/// Star bar of the pinyin games: its children are the stars in order, and one more is shown for
/// each right answer.
/// </summary>
public class GameProgressBar : MonoBehaviour
{
    /// <summary>
    /// Shows the first count stars and hides the rest; a count past the number of stars shows them all.
    /// </summary>
    public void SetStarsShowCout(int count)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i < count);
        }
    }
}
