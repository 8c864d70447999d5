/*
 * Help screen handler. Only the "back" button acts, calling Scene_3_Controller.Help_BackButton.
 * Its show, hide and message callbacks do nothing.
 */
using UnityEngine;

namespace Scene_3
{
	public class Scene_3_HelpScreen : MonoBehaviour, IGUIController
	{
		public void OnButtonClick(string sender, object userdata)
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
		
		public void OnMessage(string sender, object userdata)
		{
		}
		
		public void OnShow()
		{
		}
		
		public void OnHide()
		{
		}
	}
}
