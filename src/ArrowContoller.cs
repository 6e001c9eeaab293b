/*
 * Bobs the object up and down from a per-frame coroutine. _length works as a velocity: it ramps by
 * 0.003 each frame and is added to the y position, so the object speeds up, slows down and
 * reverses.
 */
using Garrovan;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArrowContoller : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        _length = 0; upOrdown = true;
        StartCoroutine(animationFunc());
    }

    private float _length;
    private bool upOrdown;

    /// <summary>
    /// Example: going up, _length runs 0.003, 0.006 and so on to about 0.03, and then the flag
    /// flips. The down branch first adds shrinking positive steps, then negative ones down to about
    /// -0.03.
    /// </summary>
    IEnumerator animationFunc()
    {
        while (true)
        {
            if (upOrdown)
            {
                _length += 0.003f;
                if (_length < 0.03)
                {
                    transform.position = new Vector3(transform.position.x, transform.position.y + _length, transform.position.z);
                }
                else
                {
                    upOrdown = false;
                }
            }
            else
            {
                _length -= 0.003f;
                if (_length > -0.03)
                {
                    transform.position = new Vector3(transform.position.x, transform.position.y + _length, transform.position.z);
                }
                else
                {
                    upOrdown = true;
                }
            }

            yield return null;
        }
    }
}
