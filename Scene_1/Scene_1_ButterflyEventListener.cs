/*
 * Turns tracking status changes of the TrackableBehaviour on the same object into scene-wide
 * broadcasts: OnPlayMark when detected or tracked, OnStopMark for every other status.
 */
using UnityEngine;

namespace Scene_1 
{
public class Scene_1_ButterflyEventListener : MonoBehaviour, ITrackableEventHandler
{
	private TrackableBehaviour mTrackableBehaviour;

	public void OnTrackableStateChanged(
		TrackableBehaviour.Status previousStatus,
		TrackableBehaviour.Status newStatus)
	{
		if (newStatus == TrackableBehaviour.Status.DETECTED ||
			newStatus == TrackableBehaviour.Status.TRACKED)
		{
			SendMessageToAll("OnPlayMark");
		}else{
			SendMessageToAll("OnStopMark");
		}
	}

	void Awake()
	{
	}
	
	void Start()
	{
		mTrackableBehaviour = GetComponent<TrackableBehaviour>();
		// Registration happens only when a TrackableBehaviour sits on this GameObject; without one
		// no broadcasts are sent.
		if (mTrackableBehaviour)
		{
			mTrackableBehaviour.RegisterTrackableEventHandler(this);
		}
	}
	
	void Update()
	{
	}

	public static void SendMessageToAll(string message)
	{
		Object[] objects = FindObjectsOfType(typeof(GameObject));
		foreach (GameObject gameObject in objects)
		{
			gameObject.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		}
	}
}
}
