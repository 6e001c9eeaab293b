/*
 * Turns this object into a drop target for a bridge piece whose GameObject has the same name. When
 * such a piece enters, it is told to snap to this position; when it leaves, it is told to go back
 * to its start.
 */
using UnityEngine;

public class BridgeCheck : MonoBehaviour {

    //碰撞
    public void OnCollisionEnter2D(Collision2D coll) {
        string name = coll.gameObject.name;
        // Matching is by GameObject name alone, so a piece only fits the target named exactly like
        // it.
        if (gameObject.name.Equals(name)) {
            Debug.Log(coll.gameObject);
            coll.transform.GetComponent<BridgeDrag>().SetisBack(false, transform.position, transform);
        }
    }

    //碰撞
    public void OnCollisionExit2D(Collision2D coll) {
        string name = coll.gameObject.name;
        if (gameObject.name.Equals(name)) {
            Debug.Log(coll.gameObject);
            // Exit checks for BridgeDrag because a placed piece destroys that component, while
            // Enter calls it without a check.
            if (coll.transform.GetComponent<BridgeDrag>() != null) {
                coll.transform.GetComponent<BridgeDrag>().SetisBack(true, Vector3.zero, transform);
            }
        }
    }
}
