/*
 * Screen controller for the AR view that forwards its help and back button clicks to the scene
 * controller singleton; the other interface callbacks do nothing.
 */
using UnityEngine;

namespace Scene_1 
{
	public class Scene_1_ARScreen : MonoBehaviour, IGUIController
	{
		void Start()
		{
			gameObject.transform.localScale = Vector3.one;
    		gameObject.transform.position.Scale( Vector3.one );
		}
		
		public void OnButtonClick(string sender, object userdata)
		{
			// Unrecognised sender names fall through and are ignored; both handled cases need
			// Scene_1_Controller.instance to be set already.
			switch ( sender )
			{
				case "help":  
                    Scene_1_Controller.instance.AR_HelpButton();
					break;
                case "back":
                    Scene_1_Controller.instance.AR_BackButton();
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
