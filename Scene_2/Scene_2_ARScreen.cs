/*
 * Routes AR screen button clicks by sender name to the scene controller singleton: "help" and
 * "back" each call their own handler, and any other sender is ignored.
 */
using UnityEngine;

namespace Scene_2 {
public class Scene_2_ARScreen : MonoBehaviour, IGUIController{
	
	// Use this for initialization
	void Start () {
	}
	
	public void OnButtonClick(string sender, object userdata) {

		switch (sender)
		{
		case "help":
			Scene_2_Controller.instance.AR_HelpButton();
			break;
		case "back":
			Scene_2_Controller.instance.AR_BackButton();
			break;
		}
	}
	
	public void OnMessage(string sender, object userdata) {}
	
	public void OnShow() {}
	
	public void OnHide() {}

}
}
