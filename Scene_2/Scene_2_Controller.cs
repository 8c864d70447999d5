/*
 * Runs the second AR scene: on start it shows the AR screen, instantiates the scene content and
 * looks up the cover animation controller. When the image marker is found, the content is parented
 * to the marker's GameObject and activation messages go out. When the marker is lost, the content
 * is detached and the opposite messages go out. Taps start a random touch animation, and the
 * button methods switch screens or stop the scene.
 */
using UnityEngine;

namespace Scene_2 {
public class Scene_2_Controller : MonoBehaviour, ISceneController {

	private static Scene_2_Controller s_Instance = null;

	private Scene_2_CoverMashaAnimController m_CoverMashaAnimController;

	private GameObject m_Scene2ContentInstance;

	public BaseGUIScreen m_ARScreen;
	public BaseGUIScreen m_HelpScreen;
	public GameObject m_Scene2ContentPrefab;

	void Awake() {
		// The first instance to wake keeps the static slot; later ones leave it.
		if (s_Instance == null) {
			s_Instance = this;
		}
	}

	public void OnStart() {
		GUIManager.instance.SwitchToScreenProgressive(m_ARScreen);
		m_Scene2ContentInstance = (GameObject)Instantiate(m_Scene2ContentPrefab);

		m_CoverMashaAnimController = FindObjectOfType(typeof(Scene_2_CoverMashaAnimController)) as Scene_2_CoverMashaAnimController;
	}

	public void OnStop() {
		Destroy(m_Scene2ContentInstance);
		// Destroy removes only this component, not its GameObject, and the static field still
		// references it.
		Destroy(s_Instance);
	}

	public void InitImageMarker(BaseAppController.ImageMarkerObject imo) {}

	public void DeInitImageMarker(BaseAppController.ImageMarkerObject imo) {}

	public void InitFrameMarker(BaseAppController.FrameMarkerObject fmo) {}

	public void DeInitFrameMarker(BaseAppController.FrameMarkerObject fmo) {}

	public void OnImageMarkerFound(BaseAppController.ImageMarkerObject imo) {
		Debug.Log("Scene_2 image marker found: " + imo.id);

		Scene_2_Common.SendMessageToAll("OnFrameTargetHide");
		Scene_2_Common.SendMessageToAll("OnTrackableIsActivated");

		// Parenting keeps the content's world pose at that moment and makes it follow the marker
		// from then on.
		m_Scene2ContentInstance.transform.parent = imo.gameObject.transform;
	}

	public void OnImageMarkerLost(BaseAppController.ImageMarkerObject imo) {
		Debug.Log("Scene_2 image marker lost: " + imo.id);

		// Detached before the messages go out, so the content no longer follows the lost marker.
		m_Scene2ContentInstance.transform.parent = null;

		Scene_2_Common.SendMessageToAll("OnFrameTargetShow");
		Scene_2_Common.SendMessageToAll("OnTrackableIsDeactivated");
	}

	public void OnFrameMarkerFound(BaseAppController.FrameMarkerObject fmo) {}

	public void OnFrameMarkerLost(BaseAppController.FrameMarkerObject fmo) {}

	public void OnSwipeStart(SwipeInfo sw) {}

	public void OnSwiping(SwipeInfo sw) {}

	public void OnSwipeEnd(SwipeInfo sw) {}

	public void OnSwipe(SwipeInfo sw) {}

	public void OnPinch(PinchInfo pi) {}

	public void OnRotate(RotateInfo ri) {}

	public void OnShortTap(Vector2 pos) {
		// Unity's bool test also covers a destroyed or never found controller.
		if (m_CoverMashaAnimController) {
			m_CoverMashaAnimController.StartRandomTouchAnimation();
		}
	}

	public void AR_BackButton() {
		AppController.instance.StopScene();
	}

	public void AR_HelpButton() {
		GUIManager.instance.SwitchToScreenProgressive(m_HelpScreen);
	}

	public void Help_BackButton() {
		GUIManager.instance.SwitchToScreenProgressive(m_ARScreen);
	}

	public static Scene_2_Controller instance { get { return s_Instance; } }
}
}
