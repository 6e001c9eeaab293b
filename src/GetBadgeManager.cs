/*
 * Shows the level badge. On Start, if the saved progress data equals 1, the Cheer child stays
 * hidden until the "badge_" sprite for the current level loads from the SWBadge bundle, then
 * appears at 2.5 times scale. Close destroys the whole object.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetBadgeManager : MonoBehaviour
{
    void Start()
    {
        InitBadge();
    }

    public void InitBadge()
    {
        if (SW_ProgressDataManager.GetProgressData() == 1)
        {
            GameObject honorGO = transform.Find("Cheer").gameObject;
            honorGO.transform.localScale = Vector3.zero;
            UnitySingleton<ResourceManager>.Instance.LoadSprite("SWBadge", new string[] { "badge_" + YY_Util.levelName }, (UnityEngine.Object[] objs) =>
            {
                if (objs.Length == 0)
                {
                    return;
                }
                Sprite sprite = objs[0] as Sprite;
                if (sprite == null)
                {
                    return;
                }
                // Skips the update if this component was destroyed before the load finished.
                if (this == null)
                {
                    return;
                }
                honorGO.GetComponent<Image>().sprite = sprite;
                honorGO.GetComponent<Image>().SetNativeSize();

                honorGO.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
            });
        }
    }
    public void Close()
    {
        Destroy(gameObject);
    }
}
