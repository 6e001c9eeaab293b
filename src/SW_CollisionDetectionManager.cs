/*
 * Passes the name of an object touching this collider to Init's callback, once: clearing the
 * shared YYStaticManager.collideEnabled flag blocks later reports until it is set true again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SW_CollisionDetectionManager : MonoBehaviour
{
    System.Action<string> callBack;
    public void Init(System.Action<string> _callBack = null)
    {
        if (_callBack != null)
        {
            callBack = _callBack;
        }
    }
	//碰撞检测的监听函数
    public void OnCollisionStay2D(Collision2D coll) {
        if(YYStaticManager.collideEnabled == true)
        {
            YYStaticManager.collideEnabled = false;
            callBack(coll.gameObject.name);
        }
    }
}
