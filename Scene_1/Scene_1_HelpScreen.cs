/*
 * Help screen controller whose only handled button, back, asks the scene controller singleton to
 * return to the AR screen; other senders and callbacks are ignored.
 */
using UnityEngine;

namespace Scene_1 
{
	public class Scene_1_HelpScreen : MonoBehaviour, IGUIController
	{
		void Start()
		{
			gameObject.transform.localScale = Vector3.one;
    		gameObject.transform.position.Scale( Vector3.one );
		}
		
		public void OnButtonClick(string sender, object userdata)
		{
			switch ( sender )
			{
                case "back":
                    Scene_1_Controller.instance.Help_BackButton();
                    break; 
			}
		}

		public void  OnMessage(string sender, object userdata)
		{  }
		
		public void  OnShow()
		{	}
		
		public void  OnHide()
		{ }
	}
}
