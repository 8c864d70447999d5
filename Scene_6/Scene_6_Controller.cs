/*
 * Runs the sixth AR scene around a Scene_6_PathAI object that is active only while the image
 * marker is tracked. It keeps the AR screen's frame and stop indicators in step with tracking. The
 * public setters forward visibility, state text and the find frame rectangle to the AR screen
 * controller, and taps reach the path AI only while it is active.
 */
using UnityEngine;

namespace Scene_6
{
	public class Scene_6_Controller : MonoBehaviour, ISceneController
	{
		private static Scene_6_Controller s_Instance = null;

		public BaseGUIScreen m_ARScreen;
		public BaseGUIScreen m_HelpScreen;
		public Scene_6_PathAI m_PathAI;

		private void Awake()
		{
			// The first instance to wake keeps the static slot.
			if( s_Instance == null )
			{
				s_Instance = this;
			}
		}

		public void OnStart()
		{
			GUIManager.instance.SwitchToScreenProgressive( m_ARScreen );
			// Until the marker is found, the target frame is shown and the path AI stays inactive.
			ARScreenController.TargetFrameVisible = true;
			m_PathAI.gameObject.SetActive( false );
		}

		public void OnStop()
		{
			Destroy( s_Instance );
		}

		public void InitImageMarker( BaseAppController.ImageMarkerObject imo )
		{
		}

		public void DeInitImageMarker( BaseAppController.ImageMarkerObject imo )
		{
		}

		public void InitFrameMarker( BaseAppController.FrameMarkerObject fmo )
		{
		}

		public void DeInitFrameMarker( BaseAppController.FrameMarkerObject fmo )
		{
		}

		public void OnImageMarkerFound( BaseAppController.ImageMarkerObject imo )
		{
			m_PathAI.gameObject.SetActive( true );
			ARScreenController.TargetFrameVisible = false;
		}

		public void OnImageMarkerLost( BaseAppController.ImageMarkerObject imo )
		{
			// Loss resets the screen fully, with the target frame back on and the find frame and
			// stop indicator off, so no stale state remains when tracking resumes.
			m_PathAI.gameObject.SetActive( false );
			ARScreenController.TargetFrameVisible = true;
			ARScreenController.FindFrameVisible = false;
			ARScreenController.StopVisible = false;
		}

		public void OnFrameMarkerFound( BaseAppController.FrameMarkerObject fmo )
		{
		}

		public void OnFrameMarkerLost( BaseAppController.FrameMarkerObject fmo )
		{
		}

		public void OnSwipeStart( SwipeInfo sw )
		{
		}

		public void OnSwiping( SwipeInfo sw )
		{
		}

		public void OnSwipeEnd( SwipeInfo sw )
		{
		}

		public void OnSwipe( SwipeInfo sw )
		{
		}

		public void OnPinch( PinchInfo pi )
		{
		}

		public void OnRotate( RotateInfo ri )
		{
		}

		public void OnShortTap( Vector2 pos )
		{
			// activeSelf checks only this object's own flag, which OnImageMarkerFound and
			// OnImageMarkerLost set.
			if( m_PathAI.gameObject.activeSelf )
			{
				m_PathAI.MashaTap();
			}
		}

		public void AR_HelpButton()
		{
			GUIManager.instance.SwitchToScreenProgressive( m_HelpScreen );
		}

		public void AR_BackButton()
		{
			AppController.instance.StopScene();
		}

		public void Help_BackButton()
		{
			GUIManager.instance.SwitchToScreenProgressive( m_ARScreen );
		}

		public void SetStopVisible( bool visible )
		{
			ARScreenController.StopVisible = visible;
		}

		public void SetStateText( string statetext )
		{
			ARScreenController.SetStateText( statetext );
		}

		public void SetFindFrameVisible( bool visible )
		{
			ARScreenController.FindFrameVisible = visible;
		}

		public void SetFindFrameRect( Rect r )
		{
			ARScreenController.SetFindFrameRect( r );
		}

		private Scene_6_ARScreen ARScreenController
		{
			// Private here; the explicit cast throws if the controller is of another type.
			get { return (Scene_6_ARScreen)m_ARScreen.m_GUIController; }
		}

		public static Scene_6_Controller instance
		{
			get { return s_Instance; }
		}
	}
}
