using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Slide path: a Catmull-Rom spline through the child transforms in order (the ends extended
/// straight), travelled in duration seconds.
/// </summary>
public class SplineController : MonoBehaviour
{
    public float duration = 1f;
    List<Vector3> points = new List<Vector3>();

    // Reads the control points; closed makes the path return to its first point.
    public void Setup(bool closed)
    {
        points.Clear();
        foreach (Transform t in transform)
            points.Add(t.position);
        if (closed && points.Count > 1)
            points.Add(points[0]);
    }

    // Position after elapsed seconds; before 0 or past duration it stays on the end points.
    public Vector3 getPointAtTime(float elapsed)
    {
        int n = points.Count;
        if (n == 0)
            return transform.position;
        if (n == 1)
            return points[0];
        float u = Mathf.Clamp01(duration > 0f ? elapsed / duration : 1f) * (n - 1);
        int i = Mathf.Min((int)u, n - 2);
        float t = u - i;
        Vector3 b = points[i], c = points[i + 1];
        Vector3 a = i > 0 ? points[i - 1] : 2f * b - c, d = i + 2 < n ? points[i + 2] : 2f * c - b;
        return 0.5f * (2f * b + (c - a) * t + (2f * a - 5f * b + 4f * c - d) * t * t + (3f * b - a - 3f * c + d) * t * t * t);
    }
}
