/*
 * Drives the AR game overlay. It forwards the help and back buttons to the scene controller and
 * swaps between a target frame, shown while paused, and the game groups, shown while playing. It
 * also formats the timer and score labels and fades the status label each frame. ShowStatusText
 * raises the fade target and resets the hold timer. Update moves the alpha toward that target and,
 * once the label is fully opaque, counts down a hold before fading it out again.
 */
using UnityEngine;

namespace Scene_4
{
public class Scene_4_ARScreen : MonoBehaviour, IGUIController
{
    // gui values
    private float m_AlphaTarget = 0.0f;
    /// <summary>
    /// Seconds the status label has stayed fully opaque; ShowStatusText resets it to zero.
    /// </summary>
    private float m_StatusTimer = 0.0f;

    // private variables
    private bool m_GamePaused = true;

    // public variables
    public GameObject m_TargetFrameParent;
    public GameObject[] m_GameGroupParents;
    public UILabel m_GameTimerLabel;
    public UILabel m_GameScoreLabel;
    public UILabel m_StatusLabel;

    /// <summary>
    /// Button names other than "help" and "back" fall through and do nothing.
    /// </summary>
    public void OnButtonClick(string sender, object userdata)
	{
		switch (sender)
		{
		    case "help": Scene_4_Controller.instance.AR_HelpButton(); break;
		    case "back": Scene_4_Controller.instance.AR_BackButton(); break;
		}
	}

	public void OnMessage(string sender, object userdata)
    {
	}

    public void GameResume()
    {
        m_GamePaused = false;

        UpdateGroupsVisiblity();
    }

    public void GamePause()
    {
        m_GamePaused = true;

        UpdateGroupsVisiblity();
    }

	public void OnShow()
	{
        UpdateGroupsVisiblity();
	}

	public void OnHide()
	{
	}

    private void Update()
    {
        // Fading at 4 per second takes about 0.25 s between 0 and 1, and the clamps stop alpha
        // from overshooting either end.
        if (m_StatusLabel.alpha < m_AlphaTarget)
        {
            m_StatusLabel.alpha += 4.0f * Time.deltaTime;
            if (m_StatusLabel.alpha >= 1.0f)
            {
                m_StatusLabel.alpha = 1.0f;
            }
        }
        else if (m_StatusLabel.alpha > m_AlphaTarget)
        {
            m_StatusLabel.alpha -= 4.0f * Time.deltaTime;
            if (m_StatusLabel.alpha <= 0.0f)
            {
                m_StatusLabel.alpha = 0.0f;
            }
        }
        else if (m_StatusLabel.alpha == 1.0f)
        {
            m_StatusTimer += Time.deltaTime;
            if (m_StatusTimer >= 3.5f)
            {
                m_AlphaTarget = 0.0f;
            }
        }
    }

    /// <summary>
    /// Pause and resume flip between two exclusive layouts: either the target frame or the game
    /// groups are active, never both.
    /// </summary>
    public void UpdateGroupsVisiblity()
    {
        if (m_GamePaused)
        {
            foreach (GameObject gameObject in m_GameGroupParents)
            {
                gameObject.SetActive(false);
            }

            m_TargetFrameParent.SetActive(true);
        }
        else
        {
            foreach (GameObject gameObject in m_GameGroupParents)
            {
                gameObject.SetActive(true);
            }

            m_TargetFrameParent.SetActive(false);
        }
    }

    public void SetGameTimer(float time)
    {
        // Rounds to whole seconds before splitting into minutes and seconds, so 125.4 becomes 125
        // and shows as "02:05".
        int seconds = Mathf.RoundToInt(time);
        m_GameTimerLabel.text = string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
    }

    public void SetGameScore(int score)
    {
        m_GameScoreLabel.text = string.Format("{0}", score);
    }

    public void ShowStatusText(string text)
    {
        m_StatusLabel.text = text;
        m_AlphaTarget = 1.0f;
        m_StatusTimer = 0.0f;
    }

    public void HideStatusText()
    {
        m_AlphaTarget = 0.0f;
    }
}
}
