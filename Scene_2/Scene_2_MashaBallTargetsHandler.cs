/*
 * Reacts to tracking events for a marker. Activation sets the shared scene type to kLogo, shows
 * every child renderer and broadcasts OnBallMarkFound. Deactivation hides those renderers and
 * broadcasts OnBallMarkLost.
 */
using UnityEngine;

namespace Scene_2 {
	public class Scene_2_MashaBallTargetsHandler : MonoBehaviour, Scene_2_ITrackableEventLisenerForGameObject	{
		public void OnTrackableIsActivated() {		

			// Relies on Scene_2_SharedGoRefs.Awake having already filled sceneStateManager.
			Scene_2_SharedGoRefs.sceneStateManager.sceneType = Scene_2_SceneStateManager.SceneType.kLogo;

			EnableRenderer(true);
			
			Scene_2_Common.SendMessageToAll("OnBallMarkFound");
		}
		
		public void OnTrackableIsDeactivated() {
			EnableRenderer(false);

			Scene_2_Common.SendMessageToAll("OnBallMarkLost");			
		}		
		
		void EnableRenderer(bool flag) {
			Renderer[] allRendererComponents = GetComponentsInChildren<Renderer>();
			foreach(Renderer r in allRendererComponents) {	
				if(r.gameObject.renderer){
					r.gameObject.renderer.enabled = flag;
				}
			}
		}

		/// <summary>
		/// When hiding, deactivates each descendant but not this object itself, so this component
		/// keeps receiving events. When showing, reactivates the whole hierarchy from this object
		/// down.
		/// </summary>
		void SetActiveForChilds(bool flag) {
			if(!flag) {			
				Transform[] allChildren = GetComponentsInChildren<Transform>();
				foreach (Transform child in allChildren) {
					if(child.gameObject != this.gameObject) {
						child.gameObject.SetActiveRecursively(flag);
					}
			    }
			}else {
				this.gameObject.SetActiveRecursively(true);
			}
		}
	}
}
