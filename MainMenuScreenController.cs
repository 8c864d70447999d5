/*
 * Maps main menu clicks to AppController, where the sender is the clicked object's name. Only
 * "play" and "about" have actions, other names are ignored, and the remaining hooks are empty.
 */
using UnityEngine;

public class MainMenuScreenController : MonoBehaviour, IGUIController
{
    public void OnButtonClick(string sender, object userdata)
    {
        switch (sender)
        {
            case "play":
                AppController.instance.MainMenu_PlayButton();
                break;

            case "about":
                AppController.instance.MainMenu_AboutButton();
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
}
