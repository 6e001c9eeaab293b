using UnityEngine;
using LitJson;

/// <summary>
/// Hose water: holding it on a fire for 2 seconds destroys that fire and reports it to
/// FireController.
/// </summary>
public class OutFireController : MonoBehaviour
{
    private float stayTime = 0;
    /// <summary>
    /// Parent of the last fire put out; FireController spawns the next stage under it.
    /// </summary>
    public Transform fireGO;

    // Use this for initialization
    void Start()
    {
        stayTime = 0;
    }

    // Update is called once per frame
    void Update()
    {

    }
    private void OnCollisionEnter2D(Collision2D coll)
    {
        // Each new contact starts the 2-second timer from zero.
        stayTime = 0;
        transform.Find("OnfireGO").GetComponent<AudioSource>().Play();
        transform.GetComponent<AudioSource>().Stop();
    }
    private void OnCollisionStay2D(Collision2D coll)
    {
        // Fresh on every call, so this check never blocks; any repeat is stopped because the
        // timer restarts once a fire is destroyed.
        bool boolflag = true;
        if (stayTime < 2f)
        {
            stayTime += Time.deltaTime;
        }
        else
        {
            if (boolflag)
            {
                boolflag = false;
                stayTime = 0;
                fireGO = coll.gameObject.transform.parent;
                Destroy(coll.gameObject);
                transform.Find("OnfireGO").GetComponent<AudioSource>().Stop();
                transform.GetComponent<AudioSource>().Play();

                // One step per fire destroyed; FireController's Update acts on it through addFlag.
                FireController.outFireCount++;
                FireController.addFlag = true;
                Debug.Log("FireController.outFireCount:" + FireController.outFireCount);
            }
        }
    }

    private void OnCollisionExit2D(Collision2D coll)
    {
        transform.Find("OnfireGO").GetComponent<AudioSource>().Stop();
        transform.GetComponent<AudioSource>().Play();
    }
}
