/*
 * Forwards the "back" click to Scene_6_Controller.Help_BackButton; other senders and all show,
 * hide and message calls do nothing.
 */
using UnityEngine;

namespace Scene_6
{
	public class Scene_6_HelpScreen : MonoBehaviour, IGUIController
	{
		public void OnButtonClick( string sender, System.Object userdata )
		{
			switch( sender )
			{
				case "back":
				{
					Scene_6_Controller.instance.Help_BackButton();
					break;
				}
			}
		}

		public void OnMessage( string sender, System.Object userdata )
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
