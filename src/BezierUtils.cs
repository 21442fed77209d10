/*
 * Samples a quadratic Bezier curve from a start point, a control point and an end point into an
 * array of evenly spaced t values.
 */
using UnityEngine;

public class BezierUtils
{
    static Vector3 CalculateQuadraticBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2)
    {
        // This computes B(t) = u²·p0 + 2ut·p1 + t²·p2 with u = 1 − t.
        float u = 1 - t;
        float tt = t * t;
        float uu = u * u;

        Vector3 p = uu * p0;
        p += 2 * u * t * p1;
        p += tt * p2;

        return p;
    }

    public static Vector3[] GetBeizerList(Vector3 startPoint, Vector3 controlPoint, Vector3 endPoint, int segmentNum)
    {
        Vector3[] path = new Vector3[segmentNum];
        // The loop starts at 1, so the start point is left out and the last entry is the end
        // point. With segmentNum 4, t is 0.25, 0.5, 0.75 and 1. A segmentNum of zero gives an
        // empty array, and a negative one throws.
        for (int i = 1; i <= segmentNum; i++)
        {
            float t = i / (float)segmentNum;
            Vector3 point = CalculateQuadraticBezierPoint(t, startPoint, controlPoint, endPoint);
            path[i - 1] = point;
        }
        return path;
    }
}
