using UnityEngine;

/// <summary>
/// Shakes the camera it sits on for half a second when a meteor hits the rocket, then puts it back.
/// </summary>
public class ShakeCamera : MonoBehaviour
{
    public float shakeTime = 0.5f;
    public float shakeAmount = 0.2f;
    private float timer;
    private Vector3 startPos;

    public void shake()
    {
        // A shake already running keeps its start position.
        if (timer <= 0f)
        {
            startPos = transform.localPosition;
        }
        timer = shakeTime;
    }

    void Update()
    {
        if (timer > 0f)
        {
            timer -= Time.deltaTime;
            if (timer > 0f)
            {
                Vector3 offset = Random.insideUnitCircle * shakeAmount;
                transform.localPosition = startPos + offset;
            }
            else
            {
                transform.localPosition = startPos;
            }
        }
    }
}
