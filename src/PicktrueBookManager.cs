/*
 * Loops a wobble over the first four children in turn. For each child it moves the finger onto
 * that child, sends the finger "startAction", and rocks the child back and forth around z. When a
 * wobble ends, index advances and playAnimation is invoked one second later, which starts the next
 * child. The object needs at least four children.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class PicktrueBookManager : MonoBehaviour {

    public GameObject finger;

    private float speed = 40f;

    private int index = 0;

	// Use this for initialization
	void Start () {

        playAnimation();
		
	}

    private void playAnimation()
    {
        // After child 3 the index wraps to 0, so children 0 to 3 repeat forever.
        if (index > 3)
        {
            index = 0;
        }
        StartCoroutine(RotateFunc());
    }

    IEnumerator RotateFunc()
    {

        finger.transform.position = transform.GetChild(index).position;
        finger.SendMessage("startAction");
        int step = 1;
        // step 1 turns positive until the quaternion's z reaches 0.1, which is about 11.5 degrees.
        // Step 2 turns negative to -0.1, step 3 turns positive to 0.1 again, and step 4 turns back
        // until z is at most 0. At 40 degrees per second each swing takes a fraction of a second.
        while (step < 5)
        {
            if (step == 1)
            {
                if (transform.GetChild(index).localRotation.z < 0.1f)
                {
                    transform.GetChild(index).Rotate(Vector3.forward * Time.deltaTime * speed);
                }
                else
                {
                    step++;
                }
            }
            else if (step == 2)
            {
                if (transform.GetChild(index).localRotation.z > -0.1f)
                {
                    transform.GetChild(index).Rotate(Vector3.forward * Time.deltaTime * -speed);
                }
                else
                {
                    step++;
                }
            }
            else if (step == 3)
            {
                if (transform.GetChild(index).localRotation.z < 0.1f)
                {
                    transform.GetChild(index).Rotate(Vector3.forward * Time.deltaTime * speed);
                }
                else
                {
                    step++;
                }
            }
            else if (step == 4)
            {
                // The last step stops at z 0 instead of -0.1, so the child ends near its rest
                // angle.
                if (transform.GetChild(index).localRotation.z > 0)
                {
                    transform.GetChild(index).Rotate(Vector3.forward * Time.deltaTime * -speed);
                }
                else
                {
                    step++;
                }
            }

            // Yielding each pass means one rotation step and one check per frame.
            yield return null;

        }
        index++;
        // Invoke finds playAnimation by name, so renaming that method would stop the loop.
        Invoke("playAnimation", 1f);
    }


}
