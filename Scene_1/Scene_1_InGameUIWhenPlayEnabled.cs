/*
 * Each frame shows this object's children only while the Masha game root exists and the game state
 * is kGame, hiding them otherwise.
 */
using UnityEngine;

namespace Scene_1 
{
public class Scene_1_InGameUIWhenPlayEnabled : MonoBehaviour 
{	
	Scene_1_BM_GameState 	stateObject					= null;

	private void Start()
	{
		stateObject		= FindObjectOfType(typeof(Scene_1_BM_GameState)) as Scene_1_BM_GameState;
	}
	
	private void Update()
	{
		if (Scene_1_MGoRefs.mashaGameRoot)
		{
			if (stateObject.GetState() == Scene_1_BM_GameState.GameStates.kGame) 
			{
				Enable();
			}
			else
			{
				Disable();
			}
		}
		else
		{
			Disable();
		}
	}
	
	private void Disable()
	{		
		foreach (Transform child in transform)
		{
			// SetActiveRecursively also switches every descendant, and this runs every frame even
			// when nothing changed.
			child.gameObject.SetActiveRecursively( false );
		}			
	}
	
	private void Enable()
	{
		foreach (Transform child in transform)
		{
			child.gameObject.SetActiveRecursively( true );
		}
	}
}
}
