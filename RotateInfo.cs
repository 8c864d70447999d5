using UnityEngine;

public class RotateInfo
{
    /// <summary>
    /// Comes from Mathf.DeltaAngle, so it lies between -180 and 180.
    /// </summary>
    public float m_Delta;       // change of the angle between the two touches this frame (degrees, ccw)

    public RotateInfo(float delta)
    {
        m_Delta = delta;
    }
}
