/*
 * Shows the message pop-up on click; Awake throws if no Scene_1_MessagePopUphandler exists in the
 * scene, so the button cannot work without one.
 */
using UnityEngine;

namespace Scene_1 
{
public class Scene_1_HelpButton : MonoBehaviour 
{
	Scene_1_MessagePopUphandler 	messagePopUphandler;
	
	private void Awake()
	{
		messagePopUphandler		= FindObjectOfType(typeof(Scene_1_MessagePopUphandler)) as Scene_1_MessagePopUphandler;

		if (messagePopUphandler == null)
		{ throw( new System.ArgumentNullException("MessagePopUphandler is not founded", "messagePopUphandler") ); }	
	}
	
	private void OnClick()
	{
		messagePopUphandler.Show();
	}
}
}
