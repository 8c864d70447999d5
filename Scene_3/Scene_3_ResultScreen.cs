using UnityEngine;

namespace Scene_3
{
	public class Scene_3_ResultScreen : MonoBehaviour, IGUIController
	{
		public UILabel m_GameTimerLabel;
		
		public void OnButtonClick(string sender, object userdata) // Scene_3_ResultScreen__OnButtonClick
		{
			switch (sender)
			{
				case "restart":
				{
					Scene_3_Controller.instance.Result_RestartButton();
					break;
				}
			}
		}
		
		public void OnMessage(string sender, object userdata) // Scene_3_ResultScreen__OnMessage
		{
		}
		
		public void OnShow() // Scene_3_ResultScreen__OnShow
		{
		}
		
		public void OnHide() // Scene_3_ResultScreen__OnHide
		{
		}
		
		public void SetGameTimer(float time) // Scene_3_ResultScreen__SetGameTimer
		{
			m_GameTimerLabel.text = string.Format("{0:0.00}", time);
		}
	}
}
