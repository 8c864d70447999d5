/*
 * Crossfades the target's animation to a named clip over 0.5 seconds, but only when a target is
 * set and the name differs from the current one, so repeated calls do nothing.
 */
using UnityEngine;

namespace Scene_6
{
	public class Scene_6_Anim : MonoBehaviour
	{
		[System.Serializable]
		public class ASCState
		{
			public string m_Name;
			public string m_AnimationName;
		}

		public GameObject m_Target = null;

		private string m_CurrentState = string.Empty;

		private void Awake()
		{
		}

		public void ChangeState( string animstate )
		{
			if( m_Target != null && m_CurrentState != animstate )
			{
				m_Target.animation.CrossFade( animstate, 0.5f );
				m_CurrentState = animstate;
			}
		}
	}
}
