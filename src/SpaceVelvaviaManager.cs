using UnityEngine;

/// <summary>
/// Keeps the dressed guide alive across the space scenes, as SpaceRocketManager keeps the rocket;
/// each scene places it, and it must be destroyed when the job is left.
/// </summary>
public class SpaceVelvaviaManager : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
    }

    //移动贝乐虎位置
    public void resetPostion(Vector3 localPos, Vector3 localScale)
    {
        transform.localPosition = localPos;
        transform.localScale = localScale;
    }

    public void DestroySelf()
    {
        Destroy(transform.gameObject);
    }
}
