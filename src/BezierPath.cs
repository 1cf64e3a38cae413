using System;
using System.Collections.Generic;
using UnityEngine;

// A timed path of cubic bezier segments: each point has a position, an outgoing handle and a time.
public class BezierPath : MonoBehaviour
{
    public List<PathPoint> points;

    private Vector3[] segmentPoints;

    // Rebuilds the segments' control points from the points.
    public void CalculatePoints()
    {
        segmentPoints = new Vector3[Math.Max(0, points.Count - 1) * 4];
        for (int i = 0; i < points.Count - 1; i++)
        {
            segmentPoints[i * 4] = points[i].p1;
            segmentPoints[i * 4 + 1] = points[i].p1 + points[i].h1;
            segmentPoints[i * 4 + 2] = points[i + 1].p1 - points[i + 1].h1;
            segmentPoints[i * 4 + 3] = points[i + 1].p1;
        }
    }

    public Vector3 GetPositionByTime(float time)
    {
        CalculatePoints();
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
                return segmentPoints[i * 4] * (u * u * u) + segmentPoints[i * 4 + 1] * (3 * u * u * t)
                    + segmentPoints[i * 4 + 2] * (3 * u * t * t) + segmentPoints[i * 4 + 3] * (t * t * t);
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
