/*
 * Runs the fourth AR scene around a Scene_4_Meadow. The meadow is hidden at start and shown while
 * the image marker is tracked, with the AR screen's game paused on loss and resumed on finding. A
 * tap either passes the tapped ground point to GoTo or counts as a plain tap. Game over opens the
 * success or fail result screen, and both restart buttons reset the meadow and return to the AR
 * screen.
 */
using UnityEngine;

namespace Scene_4
{
public class Scene_4_Controller : MonoBehaviour, ISceneController
{
    private static Scene_4_Controller s_Instance = null;

    // public variables
    public BaseGUIScreen m_ARScreen;
    public BaseGUIScreen m_HelpScreen;
    public BaseGUIScreen m_SuccessResultScreen;
    public BaseGUIScreen m_FailResultScreen;
    public Scene_4_Meadow m_Meadow;
    public LayerMask m_GroundLayerMask;

    private void Awake()
    {
        // The first instance to wake keeps the static slot.
        if (s_Instance == null)
        {
            s_Instance = this;
        }
    }

    public void OnStart()
    {
        GUIManager.instance.SwitchToScreenProgressive(m_ARScreen);
        m_Meadow.Hide();
    }

    public void OnStop()
    {
        // Destroys only this component; the static field keeps pointing at it.
        Destroy(s_Instance);
    }

    public void InitImageMarker(BaseAppController.ImageMarkerObject imo)
    {
    }

    public void DeInitImageMarker(BaseAppController.ImageMarkerObject imo)
    {
    }

    public void InitFrameMarker(BaseAppController.FrameMarkerObject fmo)
    {
    }

    public void DeInitFrameMarker(BaseAppController.FrameMarkerObject fmo)
    {
    }

    public void OnImageMarkerFound(BaseAppController.ImageMarkerObject imo)
    {
        m_Meadow.Show();
        ARScreenController.GameResume();
    }

    public void OnImageMarkerLost(BaseAppController.ImageMarkerObject imo)
    {
        m_Meadow.Hide();
        ARScreenController.GamePause();
    }

    public void OnFrameMarkerFound(BaseAppController.FrameMarkerObject fmo)
    {
    }

    public void OnFrameMarkerLost(BaseAppController.FrameMarkerObject fmo)
    {
    }

    public void OnSwipeStart(SwipeInfo sw)
    {
    }

    public void OnSwiping(SwipeInfo sw)
    {
    }

    public void OnSwipeEnd(SwipeInfo sw)
    {
    }

    public void OnSwipe(SwipeInfo sw)
    {
    }

    public void OnPinch(PinchInfo pi)
    {
    }

    public void OnRotate(RotateInfo ri)
    {
    }

    public void OnShortTap(Vector2 pos)
    {
        RaycastHit hit;
        // The raycast runs only while the meadow is playing: it goes from the main camera through
        // the tap point, against layers in m_GroundLayerMask, at any distance, and a hit passes
        // its point to GoTo.
        if (m_Meadow.playing && Physics.Raycast(Camera.main.ScreenPointToRay(pos), out hit, Mathf.Infinity, m_GroundLayerMask.value))
        {
            m_Meadow.GoTo(hit.point);
        }
        else
        {
            // Reached when the meadow is not playing or the ray hits no ground, so a missed ground
            // tap still counts as a tap.
            m_Meadow.Tap();
        }
    }

    public void AR_HelpButton()
    {
        GUIManager.instance.SwitchToScreenProgressive(m_HelpScreen);
    }

    public void AR_BackButton()
    {
        AppController.instance.StopScene();
    }

    public void Help_BackButton()
    {
        GUIManager.instance.SwitchToScreenProgressive(m_ARScreen);
    }

    public void Meadow_SuccessGameOver()
    {
        GUIManager.instance.SwitchToScreenProgressive(m_SuccessResultScreen);
    }

    public void Meadow_FailGameOver()
    {
        GUIManager.instance.SwitchToScreenProgressive(m_FailResultScreen);
    }

    public void SuccessResult_RestartButton()
    {
        // Both restart buttons do the same thing: reset the meadow, then show the AR screen again.
        m_Meadow.RestartGame();
        GUIManager.instance.SwitchToScreenProgressive(m_ARScreen);
    }

    public void FailResult_RestartButton()
    {
        m_Meadow.RestartGame();
        GUIManager.instance.SwitchToScreenProgressive(m_ARScreen);
    }

    public Scene_4_ARScreen ARScreenController
    {
        // Explicit cast; it throws if the controller is of another type.
        get { return (Scene_4_ARScreen)m_ARScreen.m_GUIController; }
    }

    public Scene_4_SuccessResultScreen SuccessResultScreen
    {
        get { return (Scene_4_SuccessResultScreen)m_SuccessResultScreen.m_GUIController; }
    }

    public static Scene_4_Controller instance
    {
        get { return s_Instance; }
    }
}
}
