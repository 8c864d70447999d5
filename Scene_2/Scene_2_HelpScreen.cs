/*
 * Forwards the help screen's "back" button click to the scene controller singleton, and every
 * other sender and interface callback does nothing.
 */
using UnityEngine;

namespace Scene_2 {
public class Scene_2_HelpScreen : MonoBehaviour, IGUIController{
	
	// Use this for initialization
	void Start () {
	}

	public void OnButtonClick(string sender, object userdata) {

		switch (sender)
		{
		case "back":
			Scene_2_Controller.instance.Help_BackButton();
			break;
		}


	}
	
	public void OnMessage(string sender, object userdata) {}
	
	public void OnShow() {}
	
	public void OnHide() {}

}
}
