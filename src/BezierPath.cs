using System;
using System.Collections.Generic;
using UnityEngine;

// A timed path of cubic bezier segments: each point has a position, an outgoing handle and a time.
public class BezierPath : MonoBehaviour
{
    public List<PathPoint> points;

    // GameOverStars calls this after it sets the points; positions are taken from the current points,
    // so nothing is kept that would need rebuilding.
    public void CalculatePoints()
    {
    }

    public Vector3 GetPositionByTime(float time)
    {
        if (points.Count == 0)
        {
            return Vector3.zero;
        }
        if (time <= points[0].pointTime)
        {
            return points[0].p1;
        }
        for (int i = 0; i < points.Count - 1; i++)
        {
            if (time < points[i + 1].pointTime)
            {
                float t = (time - points[i].pointTime) / (points[i + 1].pointTime - points[i].pointTime);
                float u = 1 - t;
                PathPoint from = points[i], to = points[i + 1];
                return from.p1 * (u * u * u) + (from.p1 + from.h1) * (3 * u * u * t)
                    + (to.p1 - to.h1) * (3 * u * t * t) + to.p1 * (t * t * t);
            }
        }
        return points[points.Count - 1].p1;
    }

    [Serializable]
    public class PathPoint
    {
        public Vector3 p1;

        public Vector3 h1;

        public float pointTime;

        private BezierPath path;

        public PathPoint(BezierPath path)
        {
            this.path = path;
        }
    }
}
