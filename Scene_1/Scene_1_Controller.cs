/*
 * Scene controller singleton for Scene_1: OnStart shows the AR screen and instantiates the content
 * prefab, image-marker events reparent that content onto the found marker and broadcast activation
 * messages, and GUI buttons and taps route here to switch screens, stop the scene or play a touch
 * animation. OnStart must run before any marker event, since those use the content instance it
 * creates.
 */
using UnityEngine;

namespace Scene_1 
{
	public class Scene_1_Controller : MonoBehaviour, ISceneController
	{
		private static Scene_1_Controller s_Instance = null;
		
		private Scene_1_CoverMashaAnimController m_CoverMashaAnimController;
		
		private GameObject m_Scene1ContentInstance;

		public 	BaseGUIScreen m_ARScreen;
		public 	BaseGUIScreen m_HelpScreen;
        public 	GameObject	  m_Scene1ContentPrefab;
		
		private void Awake()
		{
			// The first instance to wake keeps the static slot; later ones still run but instance
			// does not point at them.
			if( s_Instance == null )
			{
				s_Instance = this;
			}

			m_CoverMashaAnimController =  FindObjectOfType(typeof(Scene_1_CoverMashaAnimController)) as Scene_1_CoverMashaAnimController;
		}

		public	void OnStart()
		{
			GUIManager.instance.SwitchToScreenProgressive( m_ARScreen );
            m_Scene1ContentInstance = (GameObject)Instantiate(m_Scene1ContentPrefab);
            
			s_Instance.transform.localScale = Vector3.one;
    		s_Instance.transform.position.Scale( Vector3.one );
		}
		
		public	void OnStop()
		{
			// Destroying s_Instance removes this controller component, not its GameObject.
			Destroy( m_Scene1ContentInstance );
			Destroy( s_Instance );
		}

		public	void InitImageMarker( BaseAppController.ImageMarkerObject imo )
		{
		}
		
		public	void DeInitImageMarker( BaseAppController.ImageMarkerObject imo )
		{
		}
		
		public	void InitFrameMarker( BaseAppController.FrameMarkerObject fmo )
		{
		}
		
		public	void DeInitFrameMarker( BaseAppController.FrameMarkerObject fmo )
		{
		}
		
		public void OnImageMarkerFound( BaseAppController.ImageMarkerObject imo )
		{
			Debug.Log("Scene_1 image marker found: " + imo.id);
			
			Scene_1_Common.SendMessageToAll( "OnFrameTargetHide" );
			Scene_1_Common.SendMessageToAll( "OnTrackableIsActivated" );
			
			// Parenting to the marker makes the content follow it; the position is then divided by
			// 130 on each axis, so (130, 0, 260) becomes (1, 0, 2).
			m_Scene1ContentInstance.transform.parent = imo.gameObject.transform;
			m_Scene1ContentInstance.transform.position = Vector3.Scale( m_Scene1ContentInstance.transform.position, Vector3.one / 130f );
			
			s_Instance.transform.localScale = Vector3.one;
    		s_Instance.transform.position.Scale( Vector3.one );
		}
		
		public void OnImageMarkerLost( BaseAppController.ImageMarkerObject imo )
		{
			Debug.Log("Scene_1 image marker lost: " + imo.id);
			
			// Unparenting keeps the content at its world position before listeners are told the
			// marker is gone.
			m_Scene1ContentInstance.transform.parent = null;
			
			Scene_1_Common.SendMessageToAll( "OnFrameTargetShow" );
			Scene_1_Common.SendMessageToAll( "OnTrackableIsDeactivated" );
		}
		
		public void OnFrameMarkerFound( BaseAppController.FrameMarkerObject fmo )
		{
		}
		
		public void OnFrameMarkerLost( BaseAppController.FrameMarkerObject fmo )
		{
		}

		public 	void OnSwipeStart(SwipeInfo sw)
		{}
		
		public 	void OnSwiping(SwipeInfo sw)
		{}

		public 	void OnSwipeEnd(SwipeInfo sw)
		{}

		public 	void OnSwipe(SwipeInfo sw)
		{}
		
		public 	void OnPinch(PinchInfo pi)
		{}

		public 	void OnRotate(RotateInfo ri)
		{}
		
		public	void OnShortTap(Vector2 pos)	
		{
			Debug.Log("==OnShortTap==");
			// The cover animation controller is looked up once in Awake and may be absent.
			if (m_CoverMashaAnimController) {				
				m_CoverMashaAnimController.StartRandomTouchAnimation();
			}
		}
		
		public void AR_BackButton()
		{
			AppController.instance.StopScene();
		}
		
		public void AR_HelpButton()
		{
			GUIManager.instance.SwitchToScreenProgressive( m_HelpScreen );
		}
		
		public void Help_BackButton()
		{
			GUIManager.instance.SwitchToScreenProgressive( m_ARScreen );
		}
		
		public static Scene_1_Controller instance { get {return s_Instance;} }
	}
}
