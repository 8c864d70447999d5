/*
 * Shows or hides this object's children as a pop-up in response to game state changes. Awake
 * publishes the game root reference that other scripts wait on. Update uses three one-shot flags
 * so that entering the start, intro or game phase enables or disables the children once rather
 * than every frame, and it forces them hidden on win or lose. A click hides them and Show reopens
 * them.
 */
using UnityEngine;

namespace Scene_1
{
	/// <summary>
	/// Mm message pop uphandler.
	/// </summary>
	public class Scene_1_MessagePopUphandler : MonoBehaviour 
	{
		private Scene_1_BM_GameState stateObject = null;
		
		/// <summary>
		/// Each flag is cleared when its branch fires and is re-armed by the intro or game branch,
		/// so returning to that phase fires it again.
		/// </summary>
		private bool startFlag = true;
		private bool introFlag = true;
		private bool gameFlag = true;

		// Use this for initialization
		void Awake () 
		{
			Scene_1_MGoRefs.mashaGameRoot = GameObject.Find("MashaButterfly");  
			stateObject = FindObjectOfType(typeof(Scene_1_BM_GameState)) as Scene_1_BM_GameState;
		}
		
		// Update is called once per frame
		void Update () 
		{
			if(Scene_1_MGoRefs.mashaGameRoot)
			{
				// The start branch fires for any state outside intro, game, won, lose and reset,
				// for example init.
				if (startFlag && stateObject.GetState() != Scene_1_BM_GameState.GameStates.kIntro &&
					stateObject.GetState() != Scene_1_BM_GameState.GameStates.kGame &&
				    stateObject.GetState() != Scene_1_BM_GameState.GameStates.kWon &&
				    stateObject.GetState() != Scene_1_BM_GameState.GameStates.kLose &&
				    stateObject.GetState() != Scene_1_BM_GameState.GameStates.kReset)
				{
					startFlag = false;
					Enable();
						
				}
				else if(introFlag && stateObject.GetState() == Scene_1_BM_GameState.GameStates.kIntro)
				{
					introFlag = false;
					startFlag = true;
					gameFlag = true;
					Enable();
					
				}
				else if(gameFlag && stateObject.GetState() == Scene_1_BM_GameState.GameStates.kGame)
				{
					gameFlag = false;
					startFlag = true;
					introFlag = true;
					Disable();

				}
				
				if (stateObject.GetState() == Scene_1_BM_GameState.GameStates.kWon
					|| stateObject.GetState() == Scene_1_BM_GameState.GameStates.kLose)
				{
					Disable();
				}
			}
		}
		
		/// <summary>
		/// Raises the click event.
		/// </summary>
		void OnClick()
		{
			Disable();
		}

		/// <summary>
		/// Show this instance.
		/// </summary>
		public void Show()
		{
			Enable();
		}

		/// <summary>
		/// Disable this instance.
		/// </summary>
		void Disable()
		{
			foreach(Transform t in gameObject.transform)
			{
				t.gameObject.SetActiveRecursively(false);
			}
		}

		/// <summary>
		/// Enable this instance.
		/// </summary>
		void Enable()
		{
			foreach(Transform t in gameObject.transform)
			{
				t.gameObject.SetActiveRecursively(true);
			}
		}
	}
}
