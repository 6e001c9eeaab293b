// Stand-in for the Curvy spline plug-in (FluffyUnderware.Curvy[.Controllers]): a spline drawn as straight
// segments through its control points, which are its child transforms in order (children carrying a
// MonoBehaviour, such as a controller or drag handle riding on the spline, are not control points).
// TF runs 0..1 over the segments, each segment an equal share.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FluffyUnderware.Curvy
{
    public class CurvySpline : MonoBehaviour
    {
        List<Vector3> Points()
        {
            var points = new List<Vector3>();
            foreach (Transform c in transform)
                if (c.GetComponent<MonoBehaviour>() == null) points.Add(c.localPosition);
            return points;
        }

        public bool IsInitialized => Points().Count > 1;

        // The TF of the point on the spline nearest to a point in the spline's local space,
        // searched over segments startSegmentIndex..stopSegmentIndex (-1: to the last).
        public float GetNearestPointTF(Vector3 localPosition, int startSegmentIndex = 0, int stopSegmentIndex = -1)
        {
            var p = Points();
            int n = p.Count - 1, stop = stopSegmentIndex < 0 ? n - 1 : Math.Min(stopSegmentIndex, n - 1);
            float best = float.MaxValue, tf = 0f;
            for (int i = Math.Max(0, startSegmentIndex); i <= stop; i++)
            {
                Vector3 a = p[i], ab = p[i + 1] - a;
                float len2 = Vector3.Dot(ab, ab);
                float u = len2 > 0f ? Mathf.Clamp01(Vector3.Dot(localPosition - a, ab) / len2) : 0f;
                Vector3 d = a + ab * u - localPosition;
                if (Vector3.Dot(d, d) < best) { best = Vector3.Dot(d, d); tf = (i + u) / n; }
            }
            return tf;
        }

        // The point at `tf` in the spline's local space.
        public Vector3 InterpolateFast(float tf)
        {
            var p = Points();
            int n = p.Count - 1;
            if (n < 1) return n == 0 ? p[0] : Vector3.zero;
            float s = Mathf.Clamp01(tf) * n;
            int i = Math.Min((int)s, n - 1);
            return Vector3.Lerp(p[i], p[i + 1], s - i);
        }
    }

    public class CurvyUISpline : CurvySpline { }
}

namespace FluffyUnderware.Curvy.Controllers
{
    // Moves an object along a spline in the real plug-in; the game only removes it.
    public class SplineController : MonoBehaviour { }
}
