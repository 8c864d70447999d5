/*
 * Switches the visible GUI screen, either at once or as a transition that Update drives from 0 to
 * 1 over m_SwitchTime seconds. It also routes button clicks to the current screen's controller.
 * Both switch methods first finish any running transition, so at most one screen is hiding at a
 * time. Controllers get OnHide when their screen starts hiding, and OnShow when an instant show
 * happens or a progressive show has ended. BaseAppController hears when a progressive switch
 * completes.
 */
using UnityEngine;

public class GUIManager : MonoBehaviour
{
    public static GUIManager instance;

    public bool inputEnabled = true;
    public float m_SwitchTime = 0.3f;

    private BaseGUIScreen m_CurrentScreen;
    private BaseGUIScreen m_HidingScreen;
    private bool m_Switching = false;
    private float m_Timer;

    public BaseGUIScreen currentScreen
    {
        get
        {
            return m_CurrentScreen;
        }
    }

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (m_Switching)
        {
            m_Timer += Time.deltaTime;
            // With m_SwitchTime 0.3, after 0.15 s t is 0.5; Min caps t at 1, so the last frame
            // lands exactly on the end state.
            float t = Mathf.Min(1f, m_Timer / m_SwitchTime);

            if (m_HidingScreen != null)
            {
                m_HidingScreen.HideProgress(false, t);
            }

            if (m_CurrentScreen != null)
            {
                m_CurrentScreen.ShowProgress(false, t);
            }

            if (t >= 1f)
            {
                FinishSwitch();
            }
        }
    }

    public void SwitchToScreenInstant(BaseGUIScreen scr)
    {
        FinishSwitch();

        // Re-showing the current screen skips the hide; passing null hides the current screen and
        // leaves none.
        if (m_CurrentScreen != null && m_CurrentScreen != scr)
        {
            m_CurrentScreen.HideInstant();
            NotifyController(m_CurrentScreen, false);
        }

        m_CurrentScreen = scr;

        if (scr != null)
        {
            scr.ShowInstant();
            NotifyController(scr, true);
        }
    }

    public void SwitchToScreenProgressive(BaseGUIScreen scr)
    {
        FinishSwitch();

        // During the transition m_CurrentScreen is already the incoming screen, so clicks go to
        // its controller.
        m_HidingScreen = (m_CurrentScreen != scr) ? m_CurrentScreen : null;
        m_CurrentScreen = scr;

        if (m_HidingScreen != null)
        {
            m_HidingScreen.BeginHide(false);
            NotifyController(m_HidingScreen, false);
        }

        if (scr != null)
        {
            scr.BeginShow(false);
        }

        m_Timer = 0f;
        m_Switching = true;
    }

    // ends a running progressive switch at once
    private void FinishSwitch()
    {
        if (!m_Switching)
        {
            return;
        }

        m_Switching = false;
        BaseGUIScreen scr = m_CurrentScreen;

        if (m_HidingScreen != null)
        {
            m_HidingScreen.EndHide(false);
            m_HidingScreen = null;
        }

        // For a progressive switch OnShow is sent only here, after the show animation has ended.
        if (scr != null)
        {
            scr.EndShow(false);
            NotifyController(scr, true);
        }

        // An instant switch with no transition running returns early above, so it never reports
        // completion.
        if (BaseAppController.baseinstance != null)
        {
            BaseAppController.baseinstance.OnScreenSwitchComplete(scr);
        }
    }

    private void NotifyController(BaseGUIScreen scr, bool show)
    {
        IGUIController controller = scr.m_GUIController as IGUIController;

        if (controller != null)
        {
            if (show)
            {
                controller.OnShow();
            }
            else
            {
                controller.OnHide();
            }
        }
    }

    public void OnButtonClick(string name)
    {
        if (inputEnabled && m_CurrentScreen != null)
        {
            IGUIController controller = m_CurrentScreen.m_GUIController as IGUIController;

            if (controller != null)
            {
                controller.OnButtonClick(name, null);
            }
        }
    }
}
