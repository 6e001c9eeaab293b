using UnityEngine;

/// <summary>
/// Manager of a tap-the-picture scene: selectName is the word of the picture on show, whose
/// GOClickManager plays "study_" + selectName on audioSource and the effect on audioEffect, then
/// calls RemoveGO once the picture has flown off.
/// </summary>
public class ClickSceneManager : MonoBehaviour
{
    public string selectName;
    public AudioSource audioSource;
    public AudioSource audioEffect;

    /// <summary>
    /// Destroys the picture named selectName that has flown off screen.
    /// </summary>
    public void RemoveGO()
    {
        GameObject go = GameObject.Find(selectName);
        if (go != null)
        {
            Destroy(go);
        }
    }
}
