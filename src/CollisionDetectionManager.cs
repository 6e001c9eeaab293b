/*
 * While StaticManager.collideEnabled is set, the first stay contact clears that flag and passes
 * the other object's name to the callback given to Init. A null argument to Init keeps the earlier
 * callback.
 */
using UnityEngine;

public class CollisionDetectionManager : MonoBehaviour
{
    System.Action<string> callBack;
    public void Init(System.Action<string> _callBack = null)
    {
        if (_callBack != null)
        {
            callBack = _callBack;
        }
    }
    public void OnCollisionStay2D(Collision2D coll)
    {
        if (StaticManager.collideEnabled)
        {
            StaticManager.collideEnabled = false;
            callBack(coll.gameObject.name);
        }
    }
}
