/*
 * Plays one random touch animation at a time on the cover character's Animation and cross-fades
 * back to the idle clip once the touch clip's state is disabled.
 */
using UnityEngine;

namespace Scene_2 {
	public class Scene_2_CoverMashaAnimController : MonoBehaviour {
		public string[]		m_TouchAnimations;
		public string		m_IdleAnimation		= "idle";

		private Animation	m_Animation;
		private string		m_TouchAnimation	= null;

		void Awake() {
			m_Animation = GetComponentInChildren<Animation>();
		}

		void Update() {
			if (m_TouchAnimation != null && !m_Animation[m_TouchAnimation].enabled) {
				m_TouchAnimation = null;
				m_Animation.CrossFade(m_IdleAnimation);
			}
		}

		public void StartRandomTouchAnimation() {
			// A touch during a touch animation, or with no clips or no Animation, is ignored.
			if (m_TouchAnimation != null || m_Animation == null || m_TouchAnimations.Length == 0) {
				return;
			}

			m_TouchAnimation = m_TouchAnimations[Random.Range(0, m_TouchAnimations.Length)];
			m_Animation.CrossFade(m_TouchAnimation);
		}
	}
}
