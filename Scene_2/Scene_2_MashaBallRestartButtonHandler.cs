/*
 * Broadcasts OnRestartBallScene through Scene_2_Common whenever OnClick is invoked.
 */
using UnityEngine;

namespace Scene_2 {
	public class Scene_2_MashaBallRestartButtonHandler : MonoBehaviour{
		
		private void OnClick () {
			Scene_2_Common.SendMessageToAll("OnRestartBallScene");
		}
	}
}
