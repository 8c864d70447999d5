/*
 * Plays one random touch animation at a time on a cover character and returns to the idle clip
 * when it ends. It also shows or hides the character's renderers as its trackable is activated or
 * deactivated. Activation also sets the scene state to the cover type and passes
 * "OnCoverTargetShow" to Scene_1_Common.SendMessageToAll.
 */
using UnityEngine;

namespace Scene_1 
{
	public class Scene_1_CoverMashaAnimController : MonoBehaviour, Scene_1_ITrackableEventLisenerForGameObject
	{
		public string[]		m_TouchAnimations;
		public string		m_IdleAnimation		= "idle";
		
		private Animation	m_Animation;
		private string		m_TouchAnimation	= null;
		
		private void Awake()
		{
			m_Animation = GetComponentInChildren<Animation>();
		}
		
		private void Update()
		{
			// The touch clip's state being disabled marks it as stopped; only then is idle
			// restored and a new touch allowed.
			if (m_TouchAnimation != null && !m_Animation[m_TouchAnimation].enabled)
			{
				m_TouchAnimation = null;
				m_Animation.CrossFade( m_IdleAnimation );
			}
		}
		
		public void StartRandomTouchAnimation()
		{
			if (m_TouchAnimation != null || m_Animation == null || m_TouchAnimations.Length == 0)
			{
				return;
			}
			
			// Random.Range with ints excludes the upper bound, so with three clips the index is 0,
			// 1 or 2.
			m_TouchAnimation = m_TouchAnimations[Random.Range(0, m_TouchAnimations.Length)];
			m_Animation.CrossFade( m_TouchAnimation );
		}
		
		public void OnTrackableIsActivated()
		{
			Scene_1_SharedGoRefs.sceneStateManager.sceneType = Scene_1_SceneStateManager.SceneType.kCover;
			EnableRenderer( true );
			Scene_1_Common.SendMessageToAll( "OnCoverTargetShow" );
		}
		
		public void OnTrackableIsDeactivated()
		{
			EnableRenderer( false );
		}
		
		private void EnableRenderer(bool flag)
		{
			foreach (Renderer r in GetComponentsInChildren<Renderer>())
			{
				r.enabled = flag;
			}
		}
	}
}
