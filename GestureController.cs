/*
 * Turns touch and mouse input each frame into gesture calls on BaseAppController.baseinstance.
 * While two or more touches are down it sends pinch and rotate; otherwise it reads one pointer and
 * sends swipe start, swiping, swipe end and short tap. m_Swipe holds the pointer's state from
 * press to release, and two-touch frames drop it. Nothing is processed until an app controller
 * exists.
 */
using UnityEngine;

public class GestureController : MonoBehaviour
{
    public float m_SwipeThreshold = 20f;    // pixels the pointer must move before it is a swipe
    public float m_TapTime = 0.5f;          // longest press that still counts as a short tap

    private SwipeInfo m_Swipe;              // the pointer that is down, or null
    private bool m_Swiping = false;
    private float m_DownTime;
    private bool m_TwoTouches = false;
    private float m_LastDistance;
    private float m_LastAngle;

    void Update()
    {
        BaseAppController app = BaseAppController.baseinstance;

        if (app == null)
        {
            return;
        }

        if (Input.touchCount >= 2)
        {
            // two touches: pinch and rotate; a one-pointer gesture in progress is dropped
            m_Swipe = null;
            Vector2 d = Input.GetTouch(1).position - Input.GetTouch(0).position;
            float distance = d.magnitude;
            float angle = Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg;

            // Deltas need values from a previous frame, so the first two-touch frame only records
            // them.
            if (m_TwoTouches)
            {
                if (distance != m_LastDistance)
                {
                    app.PinchHandler(new PinchInfo(distance - m_LastDistance));
                }

                // DeltaAngle wraps across ±180, so a turn from 179 to -179 degrees gives 2, not
                // -358.
                float da = Mathf.DeltaAngle(m_LastAngle, angle);

                if (da != 0f)
                {
                    app.RotateHandler(new RotateInfo(da));
                }
            }

            m_TwoTouches = true;
            m_LastDistance = distance;
            m_LastAngle = angle;
            return;
        }

        m_TwoTouches = false;

        // one pointer: the first touch, or else the mouse
        Vector2 pos;
        bool down;
        bool up;

        // With no touches, the mouse position and its left button are read instead.
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            pos = touch.position;
            down = touch.phase == TouchPhase.Began;
            up = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
        }
        else
        {
            Vector3 mouse = Input.mousePosition;
            pos = new Vector2(mouse.x, mouse.y);
            down = Input.GetMouseButtonDown(0);
            up = Input.GetMouseButtonUp(0);
        }

        if (down)
        {
            m_Swipe = new SwipeInfo();
            m_Swipe.m_StartPosition = pos;
            m_Swipe.m_Position = pos;
            m_Swiping = false;
            m_DownTime = Time.time;
        }

        if (m_Swipe == null)
        {
            return;
        }

        // Compared before m_Position is updated, so it is false on the press frame.
        bool moved = pos != m_Swipe.m_Position;
        m_Swipe.m_Position = pos;
        m_Swipe.m_Delta = pos - m_Swipe.m_StartPosition;
        m_Swipe.m_Duration = Time.time - m_DownTime;

        // A press at (100,100) that is now at (115,115) has moved about 21.2 px, over the 20 px
        // default, so the swipe starts; SwipingHandler is not called on that same frame.
        if (!m_Swiping && m_Swipe.m_Delta.magnitude > m_SwipeThreshold)
        {
            m_Swiping = true;
            app.SwipeStartHandler(m_Swipe);
        }
        else if (m_Swiping && moved)
        {
            app.SwipingHandler(m_Swipe);
        }

        if (up)
        {
            // A release ends a swipe with both SwipeEndHandler and SwipeHandler; without a swipe
            // it counts as a tap only if held at most m_TapTime, and otherwise nothing is sent.
            if (m_Swiping)
            {
                app.SwipeEndHandler(m_Swipe);
                app.SwipeHandler(m_Swipe);
            }
            else if (m_Swipe.m_Duration <= m_TapTime)
            {
                app.ShortTapHandler(pos);
            }

            m_Swipe = null;
            m_Swiping = false;
        }
    }
}
