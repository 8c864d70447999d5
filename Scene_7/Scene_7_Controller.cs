/*
 * Drives the scene's dance timeline from marker tracking, taps and the AR and help screen buttons.
 * Finding the marker shows and resumes the timeline; losing it pauses and hides it. Both also
 * resume or pause the AR screen's controller. m_MarkerFound records the tracking state, so that
 * opening and closing help pause and resume the timeline only while the marker is in view. A
 * static instance lets other code reach the controller, its timeline and its AR screen controller.
 */
using UnityEngine;

namespace Scene_7
{
    public class Scene_7_Controller : MonoBehaviour, ISceneController
    {
        /// <summary>
        /// Set by the first instance to run Awake; a later instance does not replace it.
        /// </summary>
        private static Scene_7_Controller s_Instance = null;

        public BaseGUIScreen m_ARScreen;
        public BaseGUIScreen m_HelpScreen;
        public Scene_7_Timeline m_Timeline;

        /// <summary>
        /// Also read by the help buttons. It is set even while help is open, so Help_BackButton
        /// knows whether to bring the dance back.
        /// </summary>
        private bool m_MarkerFound = false;

        void Awake()
        {
            if (s_Instance == null)
            {
                s_Instance = this;
            }
        }

        public void OnStart()
        {
            // The timeline stays hidden until OnImageMarkerFound shows it.
            GUIManager.instance.SwitchToScreenProgressive(m_ARScreen);
            m_Timeline.Hide();
        }

        public void OnStop()
        {
            // Unity's Destroy on a component removes only that component, not its GameObject.
            Destroy(s_Instance);
        }

        /// <summary>
        /// This scene takes no action on marker init and deinit, frame markers, swipes, pinches or
        /// rotations; only image markers and short taps matter.
        /// </summary>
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
            // while help is shown the dance stays paused and hidden
            if (!m_MarkerFound && GUIManager.instance.currentScreen != m_HelpScreen)
            {
                m_Timeline.Show();
                m_Timeline.ResumeGame();
            }

            m_MarkerFound = true;
            // Runs even while help is shown, unlike the timeline resume above.
            ARScreenController.GameResume();
        }

        public void OnImageMarkerLost(BaseAppController.ImageMarkerObject imo)
        {
            // hidden, the timeline skips its events: the dance waits for the marker
            if (m_MarkerFound && GUIManager.instance.currentScreen != m_HelpScreen)
                m_Timeline.PauseGame();

            // Cleared after the check above, so a second lost event does not pause twice.
            m_MarkerFound = false;
            m_Timeline.Hide();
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
            // the music plays only while the dance does (StartTimeline does nothing while it is paused)
            if (m_Timeline.m_MusicAudioSource.isPlaying)
                m_Timeline.Tap();
            else
                m_Timeline.StartTimeline();
        }

        public void AR_HelpButton()
        {
            // Pauses only while the marker is tracked, mirroring the resume in Help_BackButton, so
            // the pause and resume calls stay paired.
            if (m_MarkerFound)
                m_Timeline.PauseGame();

            m_Timeline.Hide();
            GUIManager.instance.SwitchToScreenProgressive(m_HelpScreen);
        }

        public void AR_BackButton()
        {
            AppController.instance.StopScene();
        }

        public void Help_BackButton()
        {
            // Resumes only if the marker was found, or is still tracked, while help was shown; a
            // marker found during help did not resume the timeline itself.
            if (m_MarkerFound)
            {
                m_Timeline.Show();
                m_Timeline.ResumeGame();
            }

            GUIManager.instance.SwitchToScreenProgressive(m_ARScreen);
        }

        public Scene_7_Timeline Timeline
        {
            get { return m_Timeline; }
        }

        public Scene_7_ARScreen ARScreenController
        {
            // A plain C# cast: it throws InvalidCastException if the AR screen's controller is
            // another type.
            get { return (Scene_7_ARScreen)m_ARScreen.m_GUIController; }
        }

        public static Scene_7_Controller instance
        {
            get { return s_Instance; }
        }
    }
}
