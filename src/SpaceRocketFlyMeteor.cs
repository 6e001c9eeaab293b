/*
 * Moves a spawned meteor down each frame once isShoot is set, and reacts to 2D collisions by the
 * first six letters of the other object's name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class SpaceRocketFlyMeteor : MonoBehaviour {
    private float speed = 3.0f;   
    public bool isShoot;
    public Camera mainCamera;
    public GameObject redEffect;
    // Use this for initialization
    void Start () {
        StartCoroutine(animationFunc());
    }
    IEnumerator animationFunc()
    {
        while (true)
        {
            if (isShoot)
            {
                transform.Translate(Vector3.down * Time.fixedDeltaTime * speed);
            }
            yield return 1;
        }
    }
    //碰撞检测
    public void OnCollisionEnter2D(Collision2D coll)
    {
      
        // Any name starting with Rocket counts as a hit; a name shorter than six characters makes
        // Substring throw.
        string name = coll.transform.name.Substring(0, 6);
        //撞上火箭
        if (name.Equals("Rocket"))
        {
            // A hit plays the BoomGO sound, shakes the camera and shows the damage effect.
            GameObject.Find("BoomGO").GetComponent<AudioSource>().Play();
            mainCamera.GetComponent<ShakeCamera>().shake();
            redEffect.GetComponent<PlayerDamageAnim>().TakeDamage();
            Destroy(gameObject);
        }
        else if (name.Equals("WallGO"))//撞上墙壁
        {
            Destroy(gameObject);
        }
    }
    private void DestroySelf()
    {
        Destroy(gameObject);
    }
}
