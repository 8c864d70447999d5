/*
 * Runs the third AR scene around a Scene_3_Circus. The circus is hidden at start and shown while
 * the image marker is tracked, with the AR screen's game paused on loss and resumed on finding.
 * Taps go to the circus, the end of a game opens the result screen, and restart resets the circus
 * before returning to the AR screen.
 */
using UnityEngine;

namespace Scene_3
{
	public class Scene_3_Controller : MonoBehaviour, ISceneController
	{
		private static Scene_3_Controller s_Instance = null;
		
		public BaseGUIScreen m_ARScreen;
		public BaseGUIScreen m_HelpScreen;
		public BaseGUIScreen m_ResultScreen;
		public Scene_3_Circus m_Circus;
		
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
			// Hidden until the marker is found, so nothing shows without a tracked target.
			m_Circus.Hide();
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
			m_Circus.Show();
			ARScreenController.GameResume();
		}
		
		public void OnImageMarkerLost(BaseAppController.ImageMarkerObject imo)
		{
			m_Circus.Hide();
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
			m_Circus.Tap();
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
		
		public void Circus_EndGame()
		{
			GUIManager.instance.SwitchToScreenProgressive(m_ResultScreen);
		}
		
		public void Result_RestartButton()
		{
			// The circus is reset before the AR screen starts showing again.
			m_Circus.RestartGame();
			GUIManager.instance.SwitchToScreenProgressive(m_ARScreen);
		}
		
		public Scene_3_ARScreen ARScreenController
		{
			get
			{
				// The explicit cast throws if the AR screen's controller is not a
				// Scene_3_ARScreen.
				return (Scene_3_ARScreen)m_ARScreen.m_GUIController;
			}
		}
		
		public Scene_3_ResultScreen ResultScreen
		{
			get
			{
				return (Scene_3_ResultScreen)m_ResultScreen.m_GUIController;
			}
		}
		
		public static Scene_3_Controller instance
		{
			get
			{
				return s_Instance;
			}
		}
	}
}
