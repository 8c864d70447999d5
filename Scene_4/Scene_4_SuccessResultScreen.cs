/*
 * A result screen that forwards the "restart" button to the scene controller. It also shows the
 * final score, which the meadow sets when a round ends at or above its success score.
 */
using UnityEngine;

namespace Scene_4
{
public class Scene_4_SuccessResultScreen : MonoBehaviour, IGUIController
{
    public UILabel m_GameScoreLabel;

    public void OnButtonClick(string sender, object userdata)
	{
		switch (sender)
		{
		    case "restart": Scene_4_Controller.instance.SuccessResult_RestartButton(); break;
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

    /// <summary>
    /// Called by the meadow's EndGame before the success screen is shown.
    /// </summary>
    public void SetGameScore(int score)
    {
        m_GameScoreLabel.text = string.Format("{0}", score);
    }
}
}
