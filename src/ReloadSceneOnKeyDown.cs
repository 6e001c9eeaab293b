/*
 * Reloads the active scene by build index in Single mode, replacing every loaded scene, on the
 * frame the configured key (R by default) goes down.
 */
using UnityEngine.SceneManagement;

public class ReloadSceneOnKeyDown : UnityEngine.MonoBehaviour
{
    public UnityEngine.KeyCode reloadKey = UnityEngine.KeyCode.R;

    void Update()
    {
        if (UnityEngine.Input.GetKeyDown(this.reloadKey))
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex,UnityEngine.SceneManagement.LoadSceneMode.Single);
        }
    }
}
