using UnityEngine;

namespace Scene_3
{
	public class Scene_3_HelpScreen : MonoBehaviour, IGUIController
	{
		public void OnButtonClick(string sender, object userdata) // Scene_3_HelpScreen__OnButtonClick
		{
			switch (sender)
			{
				case "back":
				{
					Scene_3_Controller.instance.Help_BackButton();
					break;
				}
			}
		}
		
		public void OnMessage(string sender, object userdata) // Scene_3_HelpScreen__OnMessage
		{
		}
		
		public void OnShow() // Scene_3_HelpScreen__OnShow
		{
		}
		
		public void OnHide() // Scene_3_HelpScreen__OnHide
		{
		}
	}
}
