/*
 * Relays a trigger hit from a MainBallCollision-tagged collider as an OnMashaBallHookTarget
 * broadcast. isEnabled gates the broadcast: OnEnable_MashaBallHookTarget sets it and
 * OnDisable_MashaBallHookTarget clears it.
 */
using UnityEngine;

namespace Scene_2 {
	public class Scene_2_MashaBallHookTarget : MonoBehaviour {

		bool isEnabled = false;

		/// <summary>
		/// A non-trigger collision is only logged and never broadcasts.
		/// </summary>
		private void OnCollisionEnter(Collision collision) {
			Debug.Log ("Hook");
		}

		private void OnTriggerEnter(Collider collider) {
			Debug.Log("Scene_2_MashaBallHookTarget: << ball hook collider triggered>>");
			
			if(isEnabled) {
				if (collider.gameObject.tag == "MainBallCollision") {
					Scene_2_Common.SendMessageToAll("OnMashaBallHookTarget");
				}
			}
		}

		private void OnEnable_MashaBallHookTarget()  {
			isEnabled = true;
		}

		private void OnDisable_MashaBallHookTarget() {
			isEnabled = false;
		}
	}
}
