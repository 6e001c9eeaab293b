/*
 * Matches a puzzle slot with a dragged piece by the last character of their names, so "slot3"
 * matches "piece3". When a matching piece enters the collision, its PuzzleDrag is told not to
 * return and is given this slot's position. When it leaves, it is told to return again.
 */
using UnityEngine;

/// <summary>
/// 拼图检测
/// </summary>
public class PuzzleCheck : MonoBehaviour {

    public void OnCollisionEnter2D(Collision2D coll)
    {
        string name = coll.gameObject.name;
        if (gameObject.name.Substring(gameObject.name.Length - 1, 1).Equals(name.Substring(name.Length - 1, 1)))
        {
            Debug.Log(coll.gameObject);
            // On entry the colliding object is assumed to carry PuzzleDrag, unlike the exit path,
            // which checks for it first.
            coll.transform.GetComponent<PuzzleDrag>().SetisBack(false, transform.position);
        }
    }

    public void OnCollisionExit2D(Collision2D coll)
    {
        string name = coll.gameObject.name;
        if (gameObject.name.Substring(gameObject.name.Length - 1, 1).Equals(name.Substring(name.Length - 1, 1)))
        {
            Debug.Log(coll.gameObject);
            if (coll.transform.GetComponent<PuzzleDrag>() != null)
            {
                // Vector3.zero is passed because the piece is going back and needs no snap
                // position.
                coll.transform.GetComponent<PuzzleDrag>().SetisBack(true, Vector3.zero);
            }
        }
    }
}
