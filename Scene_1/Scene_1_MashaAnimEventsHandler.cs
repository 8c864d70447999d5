/*
 * Moves the game from intro to play: StartIdle, when the Masha game root exists and the state is
 * kIntro, sets kGame and cross-fades the parent's animation to idle over 0.3 seconds.
 */
using UnityEngine;

namespace Scene_1 
{
public class Scene_1_MashaAnimEventsHandler : MonoBehaviour 
{
	Scene_1_ASMBehaviour 			parent 											= null;
	Scene_1_BM_GameState			stateObject			 							= null;
	
	private void Awake()
	{
		// Requires a Scene_1_ASMBehaviour on the direct parent.
		parent 			= transform.parent.GetComponent<Scene_1_ASMBehaviour>();
		stateObject		= FindObjectOfType(typeof(Scene_1_BM_GameState)) as Scene_1_BM_GameState;
	}

	private void Start()
	{
	}
	
	private void Update()
	{
	}
	
	private void StartIdle()
	{
		if (Scene_1_MGoRefs.mashaGameRoot && stateObject.GetState() == Scene_1_BM_GameState.GameStates.kIntro)
		{
			stateObject.SetState( Scene_1_BM_GameState.GameStates.kGame );
			parent.SwitchAnimStateTo("idle");
			parent.anim.CrossFade("idle", 0.3f);
		}
	}
}
}
