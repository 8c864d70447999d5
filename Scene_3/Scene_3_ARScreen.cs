/*
 * Runs the AR heads-up screen: it forwards the help and back buttons to Scene_3_Controller, swaps
 * between the target frame and the game groups by a paused flag, and shows the timer and a status
 * label. Each frame the status label's alpha is eased toward a 0 or 1 target. ShowStatusText
 * starts a fade-in. Once the label is fully shown, a 3.5 s hold ends in a fade-out.
 */
using UnityEngine;

namespace Scene_3
{
	public class Scene_3_ARScreen : MonoBehaviour, IGUIController
	{
		/// <summary>
		/// Starts paused, so OnShow before any GameResume shows only the target frame.
		/// </summary>
		private bool m_GamePaused = true;
		private float m_AlphaTarget;
		private float m_StatusTimer;
		
		public GameObject m_TargetFrameParent;
		public GameObject[] m_GameGroupParents;
		
		public UILabel m_GameTimerLabel;
		public UILabel m_StatusLabel;
		
		public void OnButtonClick(string sender, object userdata)
		{
			switch (sender)
			{
				case "help":
				{
					Scene_3_Controller.instance.AR_HelpButton();
					break;
				}
				case "back":
				{
					Scene_3_Controller.instance.AR_BackButton();
					break;
				}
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
		
		/// <summary>
		/// Alpha moves at 4 per second, so a full fade takes 0.25 s. The clamps stop it
		/// overshooting 0 or 1.
		/// </summary>
		private void Update()
		{
			if (m_StatusLabel.alpha < m_AlphaTarget)
			{
				m_StatusLabel.alpha += 4f * Time.deltaTime;
				
				if (m_StatusLabel.alpha >= 1f)
				{
					m_StatusLabel.alpha = 1f;
				}
			}
			else if (m_StatusLabel.alpha > m_AlphaTarget)
			{
				m_StatusLabel.alpha -= 4f * Time.deltaTime;
				
				if (m_StatusLabel.alpha <= 0f)
				{
					m_StatusLabel.alpha = 0f;
				}
			}
			else if (m_StatusLabel.alpha == 1f)
			{
				// This branch is reached only once alpha equals the target and both are 1. For
				// example, fade in 0.25 s, hold 3.5 s, then fade out 0.25 s.
				m_StatusTimer += Time.deltaTime;
				
				if (m_StatusTimer >= 3.5f)
				{
					m_AlphaTarget = 0f;
				}
			}
		}
		
		/// <summary>
		/// The game groups and the target frame are always set to opposite states, so exactly one
		/// side is visible.
		/// </summary>
		public void UpdateGroupsVisiblity()
		{
			if (m_GamePaused)
			{
				for (int i = 0; i < m_GameGroupParents.Length; i++)
				{
					m_GameGroupParents[i].SetActive(false);
				}
				
				m_TargetFrameParent.SetActive(true);
			}
			else
			{
				for (int i = 0; i < m_GameGroupParents.Length; i++)
				{
					m_GameGroupParents[i].SetActive(true);
				}
				
				m_TargetFrameParent.SetActive(false);
			}
		}
		
		public void SetGameTimer(float time)
		{
			// Two decimals, so 7.5 reads "7.50".
			m_GameTimerLabel.text = string.Format("{0:0.00}", time);
		}
		
		/// <summary>
		/// Resetting the timer restarts the full hold even if a message is already showing.
		/// </summary>
		public void ShowStatusText(string text)
		{
			m_StatusLabel.text = text;
			m_AlphaTarget = 1f;
			m_StatusTimer = 0f;
		}
		
		public void HideStatusText()
		{
			m_AlphaTarget = 0f;
		}
	}
}
