/*
 * Moves one meteor sprite back and forth along x while it spins. A random isStart from 1 to 4 sets
 * both its spin rate and which way it first travels. It turns around at x = 13 and x = -13 and
 * keeps its starting y and z.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpaceMeteorController : MonoBehaviour
{

    float speed = 3;
    Vector3 _pos;
    float _length;
    int turnFlag = 1;
    bool upOrdown;
    /// <summary>
    /// Int Random.Range excludes the upper bound, so this is 1..4: spin rates of 500, 400, 300 or
    /// 200 degrees per second.
    /// </summary>
    int isStart;
    float turnZ;

    // Start is called before the first frame update
    void Start()
    {
        _pos = transform.position;
        _length = 0;
        upOrdown = true;
        isStart = Random.Range(1, 5);
        StartCoroutine(animationFunc());
    }

    IEnumerator animationFunc()
    {

        while (true)
        {
            // turnZ grows without bound; Euler angles wrap, so only its value modulo 360 shows.
            turnZ += (Time.deltaTime * (600 - (100*isStart)));
            // The Slerp factor is usually above 1, for example 400 / 60 ≈ 6.7 at 60 fps, and Slerp
            // clamps it, so the rotation lands on turnZ each frame.
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, turnZ), (Time.deltaTime*(600-(100*isStart))));

            // Values 1 and 2 head right first; 3 and 4 head left first.
            if (isStart<3) {

                if (turnFlag == 1)
                {
                    if (transform.position.x < 13)
                    {
                        // The step is 0.1 per frame, not scaled by deltaTime, so travel speed
                        // follows the frame rate.
                        _length += 0.1f;
                        // Position comes from the stored start plus _length, so x has no drift
                        // beyond the 0.1 steps.
                        transform.position = new Vector3(_pos.x + _length, _pos.y, _pos.z);
                    }
                    else
                    {
                        turnFlag = 2;
                    }
                }
                else
                {
                    if (transform.position.x > -13)
                    {
                        _length -= 0.1f;
                        transform.position = new Vector3(_pos.x + _length, _pos.y, _pos.z);
                    }
                    else
                    {
                        turnFlag = 1;
                    }
                }

            } else {

                if (turnFlag == 1)
                {
                    if (transform.position.x > -13)
                    {
                        _length -= 0.1f;
                        transform.position = new Vector3(_pos.x + _length, _pos.y, _pos.z);
                    }
                    else
                    {
                        turnFlag = 2;
                    }
                }
                else
                {
                    if (transform.position.x < 13)
                    {
                        _length += 0.1f;
                        transform.position = new Vector3(_pos.x + _length, _pos.y, _pos.z);
                    }
                    else
                    {
                        turnFlag = 1;
                    }
                }

            }
            

            yield return null;
        }
    }

}
