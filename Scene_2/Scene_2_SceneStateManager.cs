/*
 * Holds the current SceneType behind a plain property, which is written through
 * Scene_2_SharedGoRefs. Update accumulates frame time and resets the sum each time it passes 2
 * seconds.
 */
using UnityEngine;

namespace Scene_2 {
	public class Scene_2_SceneStateManager : MonoBehaviour {

		public enum SceneType {			
			kNone = 0,
			kLogo,
			kCover,
			kButterflyGame,
			kCircusGame
		}
			
		private SceneType sceneType_;
		public SceneType sceneType {
			set {
					sceneType_ = value;
			}

			get {
					return sceneType_;
			}
		}
		
		float storeTime = 0;
		void Update() {
			storeTime += Time.deltaTime;
			if(storeTime > 2.0f) {
				storeTime = 0;
				
			}
		}
	}
}
