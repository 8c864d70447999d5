using UnityEngine;

public class PinchInfo
{
    /// <summary>
    /// Positive when the touches move apart. Pinching in gives a negative value.
    /// </summary>
    public float m_Delta;       // change of the distance between the two touches this frame (pixels)

    public PinchInfo(float delta)
    {
        m_Delta = delta;
    }
}
