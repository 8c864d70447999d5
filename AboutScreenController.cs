/*
 * Routes the about screen's "back" click to AppController.About_BackButton; other button names are
 * ignored, and the show, hide and message hooks do nothing.
 */
using UnityEngine;

public class AboutScreenController : MonoBehaviour, IGUIController
{
    public void OnButtonClick(string sender, object userdata)
    {
        if (sender == "back")
        {
            AppController.instance.About_BackButton();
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
