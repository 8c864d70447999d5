/*
 * Controls the main AR screen: "back" clicks go to AppController.MainAR_BackButton, and the
 * loading label appears on a "show_loading" message and is hidden whenever the screen is shown or
 * hidden.
 */
using UnityEngine;

public class MainARScreenController : MonoBehaviour, IGUIController
{
    public GameObject m_LoadingLabel;

    public void OnButtonClick(string sender, object userdata)
    {
        if (sender == "back")
        {
            AppController.instance.MainAR_BackButton();
        }
    }

    public void OnMessage(string sender, object userdata)
    {
        if (sender == "show_loading")
        {
            SetLoading(true);
        }
    }

    public void OnShow()
    {
        SetLoading(false);
    }

    public void OnHide()
    {
        SetLoading(false);
    }

    /// <summary>
    /// The label is optional; without one, loading messages do nothing.
    /// </summary>
    private void SetLoading(bool active)
    {
        if (m_LoadingLabel != null)
        {
            m_LoadingLabel.SetActive(active);
        }
    }
}
