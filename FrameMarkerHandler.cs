/*
 * Forwards tracking-state changes of the MarkerBehaviour on the same GameObject to the shared
 * BaseAppController, keyed by the marker's numeric ID. Start registers this component as a handler
 * and OnDestroy unregisters it.
 */
using UnityEngine;

public class FrameMarkerHandler : MonoBehaviour, ITrackableEventHandler {

	MarkerBehaviour m_MarkerBehaviour;

	public void Start() {
		m_MarkerBehaviour = GetComponent<MarkerBehaviour>();
		if(m_MarkerBehaviour != null) {
			m_MarkerBehaviour.RegisterTrackableEventHandler(this);
		}
	}

	public void OnDestroy() {
		// Fetches the component again instead of reusing the field set in Start.
		m_MarkerBehaviour = GetComponent<MarkerBehaviour>();
		if(m_MarkerBehaviour != null) {
			m_MarkerBehaviour.UnregisterTrackableEventHandler(this);
		}
	}
	
	public void OnTrackableStateChanged(
		TrackableBehaviour.Status previousStatus,
		TrackableBehaviour.Status newStatus)
	{
		// Any status other than DETECTED or TRACKED is reported as lost.
		if (newStatus == TrackableBehaviour.Status.DETECTED ||
			newStatus == TrackableBehaviour.Status.TRACKED)
		{
			BaseAppController.baseinstance.FrameMarkerFound(m_MarkerBehaviour.Marker.MarkerID);
			Debug.Log("Frame marker " + m_MarkerBehaviour.Marker.MarkerID + " found");
		}
		else
		{
			BaseAppController.baseinstance.FrameMarkerLost(m_MarkerBehaviour.Marker.MarkerID);
			Debug.Log("Frame marker " + m_MarkerBehaviour.Marker.MarkerID + " lost");
		}
	}
}
