/*
 * A help screen whose only action forwards the "back" button to the scene controller.
 */
using UnityEngine;

namespace Scene_4
{
public class Scene_4_HelpScreen : MonoBehaviour, IGUIController
{
	public void OnButtonClick(string sender, object userdata)
	{
		switch (sender)
		{
		    case "back": Scene_4_Controller.instance.Help_BackButton(); break;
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
