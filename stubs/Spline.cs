// Stand-in for the UniSpline spline library: Catmull-Rom spline through points, iterated by arc length: written from the calls the scripts make.
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseSpline
{
    public enum SplineWrapMode { Once, Loop, PingPong, Repeat }
    public enum SplineReparamType { None, Simple, LinearDistance }

    public SplineReparamType ReparamType;
    public SplineWrapMode WrapMode;

    internal abstract float Length { get; }
    internal abstract Vector3 Position(float offset);
    internal abstract Vector3 Tangent(float offset);

    public SplineIterator GetIterator() { return new SplineIterator(this); }

    // Walks the spline by offset (arc length with LinearDistance, else the point parameter).
    public class SplineIterator
    {
        private readonly BaseSpline m_Spline;
        private float m_Offset;

        internal SplineIterator(BaseSpline spline) { m_Spline = spline; }

        public void Iterate(float distance) { m_Offset += distance; }

        public Vector3 GetPosition() { return m_Spline.Position(Wrapped()); }

        public Vector3 GetTangent() { return m_Spline.Tangent(Wrapped()); }

        public float GetOffsetPercent() { return m_Spline.Length > 0f ? Wrapped() / m_Spline.Length : 1f; }

        public bool IsOnceOut() { return m_Spline.WrapMode == SplineWrapMode.Once && m_Offset >= m_Spline.Length; }

        private float Wrapped()
        {
            float len = m_Spline.Length;
            if (len <= 0f)
            {
                return 0f;
            }
            switch (m_Spline.WrapMode)
            {
                case SplineWrapMode.Once:
                    return Mathf.Clamp(m_Offset, 0f, len);
                case SplineWrapMode.PingPong:
                    return len - Mathf.Abs(Mathf.Repeat(m_Offset, 2f * len) - len);
                default:
                    return Mathf.Repeat(m_Offset, len);
            }
        }
    }
}

public class UniSpline : BaseSpline
{
    private const int Steps = 16;
    private readonly List<Vector3> m_Points = new List<Vector3>();
    private float[] m_ArcLength = new float[Steps + 1];

    public void RemoveAllPoints() { m_Points.Clear(); }

    public void AppendPoint(Vector3 p) { m_Points.Add(p); }

    // Arc length at Steps samples per segment (a single point counts as one segment of length 0).
    public void Build()
    {
        m_ArcLength = new float[Mathf.Max(m_Points.Count - 1, 1) * Steps + 1];
        for (int i = 1; i < m_ArcLength.Length; i++)
        {
            m_ArcLength[i] = m_ArcLength[i - 1] + (Point((float)i / Steps, false) - Point((float)(i - 1) / Steps, false)).magnitude;
        }
    }

    internal override float Length
    {
        get { return ReparamType == SplineReparamType.LinearDistance ? m_ArcLength[m_ArcLength.Length - 1] : (m_ArcLength.Length - 1) / Steps; }
    }

    internal override Vector3 Position(float offset) { return Point(Param(offset), false); }

    internal override Vector3 Tangent(float offset)
    {
        Vector3 d = Point(Param(offset), true);
        return d.magnitude > 1e-5f ? d.normalized : Vector3.forward;
    }

    private float Param(float offset)
    {
        if (ReparamType != SplineReparamType.LinearDistance)
        {
            return offset;
        }
        int i = 1;
        while (i < m_ArcLength.Length - 1 && m_ArcLength[i] < offset)
        {
            i++;
        }
        float a = m_ArcLength[i - 1];
        float b = m_ArcLength[i];
        return (i - 1 + (b > a ? (offset - a) / (b - a) : 0f)) / Steps;
    }

    // Catmull-Rom at parameter u (segment index + fraction), end points repeated; derivative when tangent.
    private Vector3 Point(float u, bool tangent)
    {
        int i = Mathf.Clamp((int)u, 0, Mathf.Max(m_Points.Count - 2, 0));
        float t = u - i;
        Vector3 p0 = At(i - 1);
        Vector3 p1 = At(i);
        Vector3 p2 = At(i + 1);
        Vector3 p3 = At(i + 2);
        Vector3 b = p2 - p0;
        Vector3 c = 2f * p0 - 5f * p1 + 4f * p2 - p3;
        Vector3 d = -p0 + 3f * p1 - 3f * p2 + p3;
        return tangent ? 0.5f * (b + 2f * t * c + 3f * t * t * d) : 0.5f * (2f * p1 + t * b + t * t * c + t * t * t * d);
    }

    private Vector3 At(int i) { return m_Points[Mathf.Clamp(i, 0, m_Points.Count - 1)]; }
}
