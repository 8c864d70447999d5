/*
 * Forwards tracking-state changes of the TrackableBehaviour on the same GameObject to the shared
 * BaseAppController, keyed by the trackable's name rather than a numeric ID. Start registers this
 * component as a handler and OnDestroy unregisters it.
 */
using UnityEngine;

public class ImageMarkerHandler : MonoBehaviour, ITrackableEventHandler {

	TrackableBehaviour m_TrackableBehaviour;

	public void Start() {
		m_TrackableBehaviour = GetComponent<TrackableBehaviour>();
		if(m_TrackableBehaviour != null) {
			m_TrackableBehaviour.RegisterTrackableEventHandler(this);
		}
	}

	public void OnDestroy() {
		m_TrackableBehaviour = GetComponent<TrackableBehaviour>();
		if(m_TrackableBehaviour != null) {
			m_TrackableBehaviour.UnregisterTrackableEventHandler(this);
		}
	}
	
	public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus,
		TrackableBehaviour.Status newStatus) {
		// DETECTED and TRACKED count as found; every other status goes to ImageMarkerLost with the
		// same name.
		if (newStatus == TrackableBehaviour.Status.DETECTED ||
			newStatus == TrackableBehaviour.Status.TRACKED)
		{
			BaseAppController.baseinstance.ImageMarkerFound(m_TrackableBehaviour.TrackableName);
			Debug.Log("Image marker " + m_TrackableBehaviour.TrackableName + " found");
		}
		else
		{
			BaseAppController.baseinstance.ImageMarkerLost(m_TrackableBehaviour.TrackableName);
			Debug.Log("Image marker " + m_TrackableBehaviour.TrackableName + " lost");
		}
	}
}
