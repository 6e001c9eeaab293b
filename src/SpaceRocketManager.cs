/*
 * Keeps the rocket alive across scene loads, so each stage can reposition, rotate or destroy the
 * same rocket.
 */
using UnityEngine;
using UnityEngine.UI;
public class SpaceRocketManager : MonoBehaviour {
    //火箭游戏对象
    public GameObject rocketGO;
    void Awake () {
        // Survives loads until DestroySelf or another script destroys it.
        DontDestroyOnLoad(transform.gameObject);
    }
	void Start () {
	}
    //移动火箭位置
    public void resetPostion( Vector3 pos,Vector3 localscale)
    {
        rocketGO.transform.localPosition = pos;
        rocketGO.transform.localScale = localscale;
    }
    //设置火箭旋转角度
    public void setRotation(float rocketAngle)
    {
        rocketGO.transform.eulerAngles = new Vector3(0,0,rocketAngle);
    }
    public void DestroySelf()
    {
        Destroy(transform.gameObject);
    }
}
