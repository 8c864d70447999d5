/*
 * Result screen handler. Its "restart" button goes to Scene_3_Controller.Result_RestartButton, and
 * it shows the finished round's time.
 */
using UnityEngine;

namespace Scene_3
{
	public class Scene_3_ResultScreen : MonoBehaviour, IGUIController
	{
		public UILabel m_GameTimerLabel;
		
		public void OnButtonClick(string sender, object userdata)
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
		
		public void OnMessage(string sender, object userdata)
		{
		}
		
		public void OnShow()
		{
		}
		
		public void OnHide()
		{
		}
		
		/// <summary>
		/// Uses the same two-decimal format as the AR screen's timer, so both readings match.
		/// </summary>
		public void SetGameTimer(float time)
		{
			m_GameTimerLabel.text = string.Format("{0:0.00}", time);
		}
	}
}
