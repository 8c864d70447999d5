/*
 * Caps active targets at maxTargets (1) by counting AddTarget and RemoveTarget calls. getId hands
 * out ids 0, 1, 2 and so on. CanActivateTarget is the admission check.
 */
using UnityEngine;
using System.Collections;

namespace Scene_2 {

	public class Scene_2_MaxActiveTargetManager : MonoBehaviour {

		int targetsCount = 0;
		int lastHandlerId = 0;
		int maxTargets = 1;

		int targetIdx = -1;

		public void AddTarget(int handlerId) {
			if(targetsCount < maxTargets) {
				targetsCount++;
				lastHandlerId = handlerId;
			}
				
		}

		public void RemoveTarget() {
			if(targetsCount > 0) {
				targetsCount--;
			}
		}

		public bool CanActivateTarget(int handlerId) {

			//Try remove target
			if(lastHandlerId == handlerId && targetsCount > 0) {
				targetsCount--;
			}

			if(targetsCount < maxTargets) {
				return true;
			}

			return false;
		}

		public int getId() {
			targetIdx++;
			return targetIdx;
		}

		/// <summary>
		/// When run as a coroutine, frees one slot after the given delay.
		/// </summary>
		IEnumerator WaitThenDoThings(float time) {
			yield return new WaitForSeconds(time);
			if(targetsCount>0)
				targetsCount--;
		}
	}
}
