/*
 * Moves a finger image along a curve built from the control transforms, fades it out at the
 * curve's end and starts it over, in an endless loop. Awake samples the curve into point, using
 * InitS when letter is "S" and Init otherwise, and then starts the Move coroutine. Move walks
 * theIndex through point one sample per frame. Both builders evaluate a Bezier curve by repeated
 * linear interpolation: Init uses degree four and five controls, and InitS uses degree seven and
 * eight controls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FingerPointOut : MonoBehaviour
{
    /// <summary>
    /// Control points of the curve in order; Init needs at least 5 entries and InitS at least 8,
    /// and the last entry the curve uses is the point where the finger's trip ends.
    /// </summary>
    public List<Transform> gameOjbet_tran = new List<Transform>();
    /// <summary>
    /// Must carry a CanvasGroup, because Move lowers and restores its alpha.
    /// </summary>
    public GameObject finger;

    /// <summary>
    /// Holds the curve samples, 200 per build; each Init or InitS call replaces the whole list.
    /// </summary>
    private List<Vector3> point = new List<Vector3>();
    /// <summary>
    /// Index of the sample the finger moves to next; it starts at 1 because Move also reads the
    /// sample before it.
    /// </summary>
    private int theIndex = 1;
    public string letter;
    private float Timer;
    /// <summary>
    /// Turns the loop counter into the curve parameter: with 50, i = 25 gives t = 0.5. Vector3.Lerp
    /// clamps t to 1, so from i = 50 on every sample equals the last control point the curve uses.
    /// </summary>
    private float Speed = 50;


    void Init()
    {
        point = new List<Vector3>();
        // Each level lerps neighbouring points of the level before, shrinking five points to one;
        // at t = 0 the result is gameOjbet_tran[0] and at t = 1 it is gameOjbet_tran[4].
        for (int i = 0; i < 200; i += 1)
        {
            Vector3 p10 = Vector3.Lerp(gameOjbet_tran[0].position, gameOjbet_tran[1].position, i / Speed);
            Vector3 p11 = Vector3.Lerp(gameOjbet_tran[1].position, gameOjbet_tran[2].position, i / Speed);
            Vector3 p12 = Vector3.Lerp(gameOjbet_tran[2].position, gameOjbet_tran[3].position, i / Speed);
            Vector3 p13 = Vector3.Lerp(gameOjbet_tran[3].position, gameOjbet_tran[4].position, i / Speed);
            Vector3 P20 = Vector3.Lerp(p10, p11, i / Speed);
            Vector3 p21 = Vector3.Lerp(p11, p12, i / Speed);
            Vector3 p22 = Vector3.Lerp(p12, p13, i / Speed);
            Vector3 p30 = Vector3.Lerp(P20, p21, i / Speed);
            Vector3 p31 = Vector3.Lerp(p21, p22, i / Speed);
            Vector3 P40 = Vector3.Lerp(p30, p31, i / Speed);
            point.Add(P40);
        }
    }
    void InitS()
    {
        point = new List<Vector3>();

        // Uses the same scheme as Init over eight controls, reducing seven levels down to one
        // point.
        for (int i = 0; i < 200; i += 1)
        {

            Vector3 q10 = Vector3.Lerp(gameOjbet_tran[0].position, gameOjbet_tran[1].position, i / Speed);
            Vector3 q11 = Vector3.Lerp(gameOjbet_tran[1].position, gameOjbet_tran[2].position, i / Speed);
            Vector3 q12 = Vector3.Lerp(gameOjbet_tran[2].position, gameOjbet_tran[3].position, i / Speed);
            Vector3 q13 = Vector3.Lerp(gameOjbet_tran[3].position, gameOjbet_tran[4].position, i / Speed);
            Vector3 q14 = Vector3.Lerp(gameOjbet_tran[4].position, gameOjbet_tran[5].position, i / Speed);
            Vector3 q15 = Vector3.Lerp(gameOjbet_tran[5].position, gameOjbet_tran[6].position, i / Speed);
            Vector3 q16 = Vector3.Lerp(gameOjbet_tran[6].position, gameOjbet_tran[7].position, i / Speed);

            Vector3 q20 = Vector3.Lerp(q10, q11, i / Speed);
            Vector3 q21 = Vector3.Lerp(q11, q12, i / Speed);
            Vector3 q22 = Vector3.Lerp(q12, q13, i / Speed);
            Vector3 q23 = Vector3.Lerp(q13, q14, i / Speed);
            Vector3 q24 = Vector3.Lerp(q14, q15, i / Speed);
            Vector3 q25 = Vector3.Lerp(q15, q16, i / Speed);

            Vector3 q30 = Vector3.Lerp(q20, q21, i / Speed);
            Vector3 q31 = Vector3.Lerp(q21, q22, i / Speed);
            Vector3 q32 = Vector3.Lerp(q22, q23, i / Speed);
            Vector3 q33 = Vector3.Lerp(q23, q24, i / Speed);
            Vector3 q34 = Vector3.Lerp(q24, q25, i / Speed);

            Vector3 Q40 = Vector3.Lerp(q30, q31, i / Speed);
            Vector3 Q41 = Vector3.Lerp(q31, q32, i / Speed);
            Vector3 Q42 = Vector3.Lerp(q32, q33, i / Speed);
            Vector3 Q43 = Vector3.Lerp(q33, q34, i / Speed);

            Vector3 Q50 = Vector3.Lerp(Q40, Q41, i / Speed);
            Vector3 Q51 = Vector3.Lerp(Q41, Q42, i / Speed);
            Vector3 Q52 = Vector3.Lerp(Q42, Q43, i / Speed);

            Vector3 Q60 = Vector3.Lerp(Q50, Q51, i / Speed);
            Vector3 Q61 = Vector3.Lerp(Q51, Q52, i / Speed);

            Vector3 Q70 = Vector3.Lerp(Q60, Q61, i / Speed);

            point.Add(Q70);
        }
    }

    /// <summary>
    /// Stacks the controls in a vertical column 60 units apart in local space; five controls get y
    /// values of 0, -60, -120, -180 and -240.
    /// </summary>
    void resetLine()
    {
        float y = 0;
        for (int i = 0; i < gameOjbet_tran.Count; i++)
        {
            gameOjbet_tran[i].localPosition = new Vector3(0, y, 0);
            y -= 60;
        }
    }

    void Awake()
    {
        // letter must be assigned, since Equals is called on it.
        if (letter.Equals("S"))
        {
            InitS();
        }
        else
        {
            Init();
        }
        StartCoroutine(Move());
    }

    IEnumerator Move()
    {
        while (true)
        {
            Debug.Log(finger.transform.position);
            Debug.Log(gameOjbet_tran[gameOjbet_tran.Count - 1].position);
            Debug.Log(Vector3.Distance(finger.transform.position, gameOjbet_tran[gameOjbet_tran.Count - 1].position));
            Debug.Log(theIndex);
            Debug.Log(point.Count);
            // The finger counts as finished once it is within 0.01 of the curve's end point, and
            // while it is there it fades out over frames.
            if (Vector3.Distance(finger.transform.position,
                    point[point.Count - 1]) < 0.01f)
            {
                // Alpha drops by 0.1 per frame, so a fully visible finger fades out in about ten
                // frames before the restart.
                if (finger.GetComponent<CanvasGroup>().alpha > 0)
                {
                    finger.GetComponent<CanvasGroup>().alpha -= 0.1f;
                }
                else
                {
                    theIndex = 1;
                    // Lerp clamps Time.time to 1, so after the first second this places the finger
                    // right on a sample; here it puts the finger back at the curve's start for the
                    // next run.
                    finger.transform.position = Vector3.Lerp(point[theIndex - 1], point[theIndex], Time.time);
                    finger.GetComponent<CanvasGroup>().alpha = 1;
                }
            }
            else
            {
                // Advances one sample per frame; since samples 50 onward all sit on the end point,
                // the finger reaches it about 50 frames after a restart.
                finger.transform.position = Vector3.Lerp(point[theIndex - 1], point[theIndex], Time.time);
                theIndex++;
            }

            yield return null;
        }
    }
}
