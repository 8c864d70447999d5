/*
 * Scales its object in from zero and back out to zero along an easing curve, driven by marker
 * found and lost calls. Awake hides the object at zero scale. Appear and Disappear set a direction
 * that Update follows, moving m_Progress over m_Time seconds; the object is deactivated once
 * progress reaches zero.
 */
using UnityEngine;

public class AppearController : MonoBehaviour
{
    private enum State
    {
        None,
        Appear,
        Disappear
    }

    private State m_State;
    /// <summary>
    /// Runs from 0 toward 1 and is not reset by Appear or Disappear, so changing direction
    /// mid-animation reverses from the current scale.
    /// </summary>
    private float m_Progress;
    
    public Vector3 m_InitialLocalScale = Vector3.one;    
    public Ease.Easing m_Easing = Ease.Easing.OutBack;
    public float m_Time = 0.5f;

	void Awake()
	{
        m_InitialLocalScale = transform.localScale;
        gameObject.SetActiveRecursively(false);
        
        transform.localScale = Vector3.zero;        
	}
	
	void Update ()
	{
        switch (m_State)
        {
            case State.None:                
                break;

            case State.Appear:
                {
                    // Example: m_Time 0.5 at 60 frames per second adds about 0.033 per frame, so
                    // the scale-in takes about 30 frames.
                    m_Progress += Time.deltaTime / m_Time;

                    if (m_Progress >= 1)
                    {
                        transform.localScale = m_InitialLocalScale;
                        m_State = State.None;
                    }
                    else
                    {
                        transform.localScale = Ease.EaseByType(m_Easing, Vector3.zero, m_InitialLocalScale, m_Progress);                        
                    }
                    break;
                }

            case State.Disappear:
                {
                    m_Progress -= Time.deltaTime / m_Time;

                    if (m_Progress <= 0)
                    {
                        gameObject.SetActiveRecursively(false);
                        transform.localScale = Vector3.zero;
                        m_State = State.None;
                    }
                    else
                    {
                        transform.localScale = Ease.EaseByType(m_Easing, Vector3.zero, m_InitialLocalScale, m_Progress);                        
                    }
                    break;
                }
        }
	}

    public void Appear()
    {
        gameObject.SetActiveRecursively(true);
        m_State = State.Appear;
    }

    public void Disappear()
    {
        // The object is activated even when hiding, because Update runs only on active objects.
        gameObject.SetActiveRecursively(true);
        m_State = State.Disappear;
    }

    public void FrameMarkerFound()
    {
        Appear();
    }

    public void FrameMarkerLost()
    {
        Disappear();
    }

    public void ImageMarkerFound()
    {
        Appear();
    }

    public void ImageMarkerLost()
    {
        Disappear();
    }
}
