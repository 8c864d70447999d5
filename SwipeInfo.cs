using UnityEngine;

/// <summary>
/// Nothing here keeps m_Delta in step with the positions; whoever fills them must.
/// </summary>
public class SwipeInfo
{
    public Vector2 m_StartPosition;     // where the pointer went down (screen pixels)
    public Vector2 m_Position;          // where it is now, or where it was released
    public Vector2 m_Delta;             // m_Position - m_StartPosition
    public float m_Duration;            // seconds since it went down
}
