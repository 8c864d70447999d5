/*
 * Ends the circus game when a collider tagged Player on a masked layer enters. Layer 8 checks bit
 * 256.
 */
using UnityEngine;

namespace Scene_3
{
	public class Scene_3_Ball_1 : MonoBehaviour
	{
		public Scene_3_Circus m_Circus;
		public LayerMask m_ColliderLayerMask;
		
		private void OnTriggerEnter(Collider cldr)
		{
			if (((1 << cldr.gameObject.layer) & m_ColliderLayerMask.value) > 0 && cldr.tag == "Player")
			{
				m_Circus.EndGame();
			}
		}
	}
}
