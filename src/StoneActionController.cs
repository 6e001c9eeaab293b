/*
 * Animates a released stone into BarrelGO. Once moveToBarrelFlag is set, the stone moves toward
 * the barrel at 15 units per second while shrinking. It is then hidden under the barrel, and
 * closeFunc is scheduled for 0.3 s later to close the barrel sprite and add one to
 * CleanBoneManager.stoneCount.
 */
using UnityEngine;

public class StoneActionController : MonoBehaviour
{
    public bool moveToBarrelFlag;
    public Transform barrelGO;
    void Start()
    {
        barrelGO = GameObject.Find("BarrelGO").transform;
    }

    void Update()
    {
        if (moveToBarrelFlag)
        {
            // Only the horizontal distance decides arrival, within 0.1 units.
            if (Mathf.Abs(transform.position.x - barrelGO.transform.position.x) > 0.1f)
            {
                transform.position = Vector3.MoveTowards(transform.position, barrelGO.transform.position, Time.deltaTime * 15);
                if (transform.localScale.x > 0.1f)
                {
                    // Shrinks by 0.08 per frame, stopping once x is 0.1 or less.
                    transform.localScale = transform.localScale - new Vector3(0.08f, 0.08f, 0.08f);
                }
            }
            else
            {
                moveToBarrelFlag = false;
                Invoke("closeFunc", 0.3f);
                transform.parent = barrelGO;
                gameObject.SetActive(false);
            }
        }
    }

    public void closeFunc()
    {
        barrelGO.Find("BarrelCloseGO").gameObject.SetActive(true);
        barrelGO.Find("BarrelOpenGO").gameObject.SetActive(false);
        GameObject.Find("BGGO").GetComponent<CleanBoneManager>().stoneCount += 1;
    }
}
