/*
 * Fills a help message label and toggles a help button according to the game state. Awake gathers
 * the state object, localization and widgets and throws if a required one is null. Start shows the
 * info panel and counts launches. Once the game root reference is set, Update refreshes the label,
 * lets a press skip the intro and toggles the button each frame. Target show events swap in
 * start-up help text.
 */
using System;
using UnityEngine;

namespace Scene_1
{
	/// <summary>
	/// Mm masha walk help info.
	/// </summary>
	public class Scene_1_MashaWalkHelpInfo : MonoBehaviour 
	{
		
		public string infoButtonName = "ButtonInfo";
		public string infoButtonPanelName = "PanelButtonInfo";
		public UILabel messagesLabel = null;

		private Scene_1_HelpButton helpButton = null;
		private UIPanel infoButtonPanel = null;
		private Localization localization = null;
		private Scene_1_BM_GameState stateObject = null;

		/// <summary>
		/// Awake this instance.
		/// </summary>
		void Awake() 
		{
			stateObject = FindObjectOfType(typeof(Scene_1_BM_GameState)) as Scene_1_BM_GameState;
			
			localization = GameObject.Find("Localization").GetComponent<Localization>();
			helpButton = GameObject.Find(infoButtonName).GetComponent<Scene_1_HelpButton>();
			infoButtonPanel = GameObject.Find(infoButtonPanelName).GetComponent<UIPanel>();
			
			if  (localization == null)
			{
				throw new ArgumentException("some of ui localization object not founded", "localization");
			}
			
			if(helpButton == null)
			{
				throw new ArgumentException("some of ui widgwts not founded", "infoButton");
			}
			if(infoButtonPanel == null)
			{
				throw new ArgumentException("some of ui widgwts not founded", "infoButtonPanel");
			}
			// messagesLabel is assigned in the inspector rather than looked up, so this checks
			// that it was set.
			if(messagesLabel == null)
			{
				throw new ArgumentException("some of ui widgwts not founded", "messagesLabel");
			}
			
			localization.currentLanguage = "Russian";
		}

		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start ()
		{
			infoButtonPanel.gameObject.SetActiveRecursively(true);
			// First run stores 0 and each later run adds one, so the third launch stores 2.
			if (PlayerPrefs.HasKey("LaunchedCount") == true)
			{
				int launchedCount = PlayerPrefs.GetInt("LaunchedCount");
				PlayerPrefs.SetInt("LaunchedCount", launchedCount + 1);
			}
			else
			{
				PlayerPrefs.SetInt("LaunchedCount", 0);
			}
		}

		/// <summary>
		/// Update this instance.
		/// </summary>
		void Update () 
		{
			
			// Nothing runs until the game root reference is set; the pop-up handler's Awake
			// assigns it from a lookup by name.
			if(Scene_1_MGoRefs.mashaGameRoot)
			{
				if (stateObject.GetState() == Scene_1_BM_GameState.GameStates.kGame 
				    || stateObject.GetState() == Scene_1_BM_GameState.GameStates.kIntro)
				{
					// In intro and game states the label is rebuilt every frame, overwriting any
					// start-up help text.
					messagesLabel.text = localization.Get("gameHelp1") + "\n" 
						+ localization.Get("gameHelp2") + "\n"
						+ localization.Get("gameHelp3");
				}
				if (stateObject.GetState() == Scene_1_BM_GameState.GameStates.kIntro)
				{
					if (Input.GetMouseButtonDown(0))
					{
						Scene_1_Common.SendMessageToAll("OnSkipIntro");
					}
				}
				// The button shows in game, init and disabled states and hides in all others, such
				// as intro, won or lose.
				if (stateObject.GetState() == Scene_1_BM_GameState.GameStates.kGame || 
					stateObject.GetState() == Scene_1_BM_GameState.GameStates.kInit || 
					stateObject.GetState() == Scene_1_BM_GameState.GameStates.kDisabled)
				{
					ShowHelpButton();
				}
				else
				{
					HideHelpButton();
				}	
			}
		}

		/// <summary>
		/// Hides the help button.
		/// </summary>
		void HideHelpButton()
		{
			// Only butterfly-game scenes touch the button; in other scene types it keeps its
			// current state.
			if (Scene_1_SharedGoRefs.sceneStateManager.sceneType == Scene_1_SceneStateManager.SceneType.kButterflyGame)
			{
				helpButton.gameObject.SetActiveRecursively(false);
			}
		}

		/// <summary>
		/// Shows the help button.
		/// </summary>
		void ShowHelpButton()
		{
			if (Scene_1_SharedGoRefs.sceneStateManager.sceneType == Scene_1_SceneStateManager.SceneType.kButterflyGame)
			{
				helpButton.gameObject.SetActiveRecursively(true);
			}
		}

		/// <summary>
		/// Raises the frame target show event.
		/// </summary>
		void OnFrameTargetShow()
		{
			SetMessageText();
		}

		/// <summary>
		/// Raises the cover target show event.
		/// </summary>
		void OnCoverTargetShow()
		{
			messagesLabel.text =
				localization.Get("startHelp1") + "\n"
					+ localization.Get("startHelp3");
		}

		/// <summary>
		/// Sets the message text.
		/// </summary>
		void SetMessageText()
		{
			// A value of 0, which GetInt also returns when the key is absent, picks the third
			// start line; any other value picks the second.
			if (PlayerPrefs.GetInt("KindeOfTheScene") == 0)
			{
				messagesLabel.text =
					localization.Get("startHelp1") + "\n"
						+ localization.Get("startHelp3");
			}
			else
			{
				messagesLabel.text =
					localization.Get("startHelp1") + "\n"
						+ localization.Get("startHelp2");
			}
			
		}
	}
}
