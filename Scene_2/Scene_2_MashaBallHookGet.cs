/*
 * Broadcasts OnMainBallGetHook through Scene_2_Common when a MainBallCollision-tagged collider
 * enters this trigger, but only while OnEnable_MashaBallHookGet has set isEnabled and
 * OnDisable_MashaBallHookGet has not cleared it.
 */
using UnityEngine;

namespace Scene_2 {
	public class Scene_2_MashaBallHookGet : MonoBehaviour {
		bool isEnabled = false;

		private void OnTriggerEnter(Collider collider) {
			// Logs every trigger entry, whether or not the hook is enabled.
			Debug.Log("Scene_2_MashaBallHookGet.OnMainBallGetHook");
			if(isEnabled) {
				if (collider.transform.gameObject.tag == "MainBallCollision") {
					Scene_2_Common.SendMessageToAll("OnMainBallGetHook");
				}
			}
		}

		private void OnEnable_MashaBallHookGet()  {
			isEnabled = true;
		}

		private void OnDisable_MashaBallHookGet() {
			isEnabled = false;
		}
	}
}
