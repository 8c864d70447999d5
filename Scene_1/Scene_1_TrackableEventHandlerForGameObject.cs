/*
 * Bridges tracking events of the TrackableBehaviour on this object to a listener component on
 * m_TargetObject, gated by the shared Scene_1_MaxActiveTargetManager on the object named
 * ActiveTargetsCounter. A found target is activated only if the manager allows it, after which it
 * is counted and frame targets are hidden; a lost target is uncounted, deactivated and frame
 * targets are shown.
 */
using UnityEngine;
using System;


namespace Scene_1 
{
	public class Scene_1_TrackableEventHandlerForGameObject : MonoBehaviour, ITrackableEventHandler
	{
		public GameObject 						m_TargetObject;
		private Scene_1_ITrackableEventLisenerForGameObject		m_TrackableEventLisener;
		private Scene_1_MaxActiveTargetManager	m_TargetManager;
		private TrackableBehaviour 				m_TrackableBehaviour;
		private int								m_TargetManagerID;
 
 
		void Awake()
		{
			if (m_TargetObject == null)
			{
				throw( new ArgumentException("Target Object is null. You have to setup target object in the editor", "targetObject") );
			}
			
			m_TargetManager = GameObject.Find("ActiveTargetsCounter").GetComponent<Scene_1_MaxActiveTargetManager>();
 
			// If several components implement the listener interface, the last one enumerated is
			// kept.
			foreach(Component component in m_TargetObject.GetComponents<Component>())
			{
				if (component is Scene_1_ITrackableEventLisenerForGameObject)
				{
					m_TrackableEventLisener = component as Scene_1_ITrackableEventLisenerForGameObject;
				}
			}
 
			if (m_TrackableEventLisener == null)
			{
				throw( new ArgumentException("Event Lisener Component is null. You have to add component that has ITrackableEventLisenerForGameObject implementation to the Target Object", "mTrackableEventLisener") );
			}
		}
 
		void Start()
		{
			// Each handler gets a distinct id, counting up from 0 in the order Start runs.
			m_TargetManagerID = m_TargetManager.getId();
			
			m_TrackableBehaviour = GetComponent<TrackableBehaviour>();
			if (m_TrackableBehaviour)
			{
				m_TrackableBehaviour.RegisterTrackableEventHandler(this);
			}
			
			// Starts every target deactivated, which also calls RemoveTarget on the manager once
			// per handler.
			OnTrackingLost();
		}
 
		public void OnTrackableStateChanged(
			TrackableBehaviour.Status previousStatus,
			TrackableBehaviour.Status newStatus)
		{
			if (newStatus == TrackableBehaviour.Status.DETECTED ||
				newStatus == TrackableBehaviour.Status.TRACKED)
			{
				OnTrackingFound();
			}
			else
			{
				OnTrackingLost();
			}
			
			Debug.Log("Trackable State Changed" + m_TrackableBehaviour.TrackableName );
		}
 
		private void OnTrackingFound()
		{
			// CanActivateTarget is evaluated last and may lower the count, so it runs only once
			// the target and listener exist.
			if (m_TargetObject != null && m_TrackableEventLisener != null && m_TargetManager.CanActivateTarget( m_TargetManagerID ))
			{
				if (m_TargetManager != null)
				{
					m_TargetManager.AddTarget( m_TargetManagerID );				
				}
				
    			m_TrackableEventLisener.OnTrackableIsActivated();
				Scene_1_Common.SendMessageToAll( "OnFrameTargetHide" );
			}
		}
 
		private void OnTrackingLost()
		{
			if (m_TargetManager != null)
			{
				m_TargetManager.RemoveTarget();
			}
			
   			if (m_TargetObject != null && m_TrackableEventLisener != null)
			{
			    m_TrackableEventLisener.OnTrackableIsDeactivated();
				Scene_1_Common.SendMessageToAll( "OnFrameTargetShow" );
			}    
		}
	}
}
