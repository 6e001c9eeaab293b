using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Red flash over the screen when a meteor hits the rocket: TakeDamage shows it at full alpha and
/// it fades out over half a second.
/// </summary>
public class PlayerDamageAnim : MonoBehaviour
{
    private float alpha;

    public void TakeDamage()
    {
        alpha = 1f;
        GetComponent<Image>().color = new Color(1f, 0f, 0f, alpha);
    }

    void Update()
    {
        if (alpha > 0f)
        {
            alpha -= Time.deltaTime * 2f;
            if (alpha < 0f)
            {
                alpha = 0f;
            }
            GetComponent<Image>().color = new Color(1f, 0f, 0f, alpha);
        }
    }
}
