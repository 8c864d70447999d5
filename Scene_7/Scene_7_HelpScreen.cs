/*
 * Help screen controller that passes a "back" click to the scene controller and ignores every
 * other sender and callback.
 */
using UnityEngine;

namespace Scene_7
{
    public class Scene_7_HelpScreen : MonoBehaviour, IGUIController
    {
        #region IGUIController

        public void OnButtonClick(string sender, object userdata)
        {
            switch (sender)
            {
                case "back":
                    Scene_7_Controller.instance.Help_BackButton();
                    break;
                default:
                    break;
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

        #endregion
    }
}
