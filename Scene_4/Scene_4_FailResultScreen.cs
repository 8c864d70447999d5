/*
 * A result screen whose only action forwards the "restart" button to the scene controller.
 */
using UnityEngine;

namespace Scene_4
{
public class Scene_4_FailResultScreen : MonoBehaviour, IGUIController
{
	public void OnButtonClick(string sender, object userdata)
	{
		switch (sender)
		{
		    case "restart": Scene_4_Controller.instance.FailResult_RestartButton(); break;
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
