using UnityEngine;

/// <summary>
/// Keeps the dressed guide alive across the space scenes, as SpaceRocketManager keeps the rocket:
/// the guide's own canvas (its root) survives scene loads, each scene places the guide, and the
/// canvas must be destroyed when the job is left.
/// </summary>
public class SpaceVelvaviaManager : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(RootGO());
    }

    //移动贝乐虎位置
    public void resetPostion(Vector3 localPos, Vector3 localScale)
    {
        transform.localPosition = localPos;
        transform.localScale = localScale;
    }

    public void DestroySelf()
    {
        Destroy(RootGO());
    }

    private GameObject RootGO()
    {
        Transform root = transform;
        while (root.parent != null)
        {
            root = root.parent;
        }
        return root.gameObject;
    }
}
