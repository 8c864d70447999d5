/*
 * Counts ball catches and shows the count on the shared score label. Its private message handlers
 * reset the count on restart and pass follow-up messages to Scene_2_Common.SendMessageToAll.
 */
using UnityEngine;

namespace Scene_2 {
	public class Scene_2_MashaBallController : MonoBehaviour {

		private int m_Catches = 0;
		private bool m_Started = false;

		private void Start() {
			ShowCatches();
			Scene_2_Common.SendMessageToAll("OnBallControllerStartInit");
			m_Started = true;
		}

		private void OnMainBallGetHook() {
			m_Catches++;
			ShowCatches();
			Scene_2_Common.SendMessageToAll("OnNeedToTrowBack");
		}

		private void OnBallMarkLost() {
			// Before Start has run, a lost ball mark triggers no reset.
			if(m_Started) {
				Scene_2_Common.SendMessageToAll("OnNeedToResetMashaBall");
			}
		}

		private void OnRestartBallScene() {
			m_Catches = 0;
			ShowCatches();
			Scene_2_Common.SendMessageToAll("OnNeedToWakeMashaBall");
		}

		private void ShowCatches() {
			Scene_2_SharedGoRefs.scoresLabel.text = m_Catches.ToString();
		}
	}
}
