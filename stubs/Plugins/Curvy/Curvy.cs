// Stand-in for the Curvy splines plug-in: splines as polylines through their control-point children, a controller placing an object on one, the generator's spline input.
using System.Collections.Generic;
using UnityEngine;

namespace FluffyUnderware.Curvy
{
    public enum OrientationAxisEnum { Up, Down, Forward, Backward, Left, Right }

    public class CurvySpline : MonoBehaviour
    {
        // The control points: the CurvySplineSegment children, in order.
        internal List<Transform> ControlPoints()
        {
            List<Transform> points = new List<Transform>();
            foreach (Transform child in transform)
                if (child.GetComponent<CurvySplineSegment>())
                    points.Add(child);
            return points;
        }

        internal List<Vector3> Points()
        {
            return ControlPoints().ConvertAll(t => t.position);
        }

        public float Length
        {
            get
            {
                List<Vector3> p = Points();
                float length = 0f;
                for (int i = 1; i < p.Count; i++)
                    length += Vector3.Distance(p[i - 1], p[i]);
                return length;
            }
        }

        // The 0..1 position (by length) of the path point nearest to localPosition (in this spline's space).
        public float GetNearestPointTF(Vector3 localPosition)
        {
            Vector3 target = transform.TransformPoint(localPosition);
            List<Vector3> p = Points();
            float bestDistance = float.MaxValue, bestAlong = 0f, along = 0f;
            for (int i = 1; i < p.Count; i++)
            {
                Vector3 seg = p[i] - p[i - 1];
                float len = seg.magnitude;
                float t = len > 0f ? Mathf.Clamp01(Vector3.Dot(target - p[i - 1], seg) / (len * len)) : 0f;
                float d = (p[i - 1] + seg * t - target).sqrMagnitude;
                if (d < bestDistance)
                {
                    bestDistance = d;
                    bestAlong = along + len * t;
                }
                along += len;
            }
            return along > 0f ? bestAlong / along : 0f;
        }

        // World point at tf (0..1 by length), with the path's direction there.
        internal Vector3 Locate(float tf, out Vector3 direction)
        {
            List<Vector3> p = Points();
            direction = Vector3.zero;
            if (p.Count == 0)
                return transform.position;
            float left = Mathf.Clamp01(tf) * Length;
            for (int i = 1; i < p.Count; i++)
            {
                Vector3 seg = p[i] - p[i - 1];
                float len = seg.magnitude;
                direction = seg.normalized;
                if (left <= len || i == p.Count - 1)
                    return p[i - 1] + seg * (len > 0f ? Mathf.Clamp01(left / len) : 0f);
                left -= len;
            }
            return p[0];
        }
    }

    public class CurvySplineSegment : MonoBehaviour
    {
        // Turns this control point along the path: towards the next point, or on from the previous one for the last.
        public void BakeOrientation(bool setDirection)
        {
            Transform parent = transform.parent;
            if (!setDirection || !parent || !parent.GetComponent<CurvySpline>())
                return;
            List<Transform> p = parent.GetComponent<CurvySpline>().ControlPoints();
            int i = p.IndexOf(transform);
            if (p.Count < 2)
                return;
            Vector3 dir = i < p.Count - 1 ? p[i + 1].position - p[i].position : p[i].position - p[i - 1].position;
            if (dir != Vector3.zero)
                transform.rotation = Quaternion.LookRotation(dir);
        }
    }
}

namespace FluffyUnderware.Curvy.Controllers
{
    public class SplineController : MonoBehaviour
    {
        public CurvySpline Spline;
        public OrientationAxisEnum OrientationAxis = OrientationAxisEnum.Up;
        float initialPosition;

        // Setting it puts the object at that position on the spline, facing along it (the other way for Backward),
        // whether or not the object is shown.
        public float InitialPosition
        {
            get { return initialPosition; }
            set { initialPosition = value; Place(); }
        }

        void Place()
        {
            if (!Spline)
                return;
            Vector3 dir;
            transform.position = Spline.Locate(initialPosition, out dir);
            if (dir != Vector3.zero)
                transform.rotation = Quaternion.LookRotation(OrientationAxis == OrientationAxisEnum.Backward ? -dir : dir);
        }
    }
}

namespace FluffyUnderware.Curvy.Generator.Modules
{
    public class InputSplinePath : MonoBehaviour
    {
        public CurvySpline Spline;
    }
}
