/*
 * Destroys its own GameObject on the first frame the shared game state is anything but kGame, kWon
 * or kLose, including the initial kNone; Awake throws if no state object exists.
 */
using UnityEngine;

namespace Scene_1 
{
public class Scene_1_DestroyIfItsNotInGameNow : MonoBehaviour 
{
	Scene_1_BM_GameState			stateObject			 							= null;
	
	private void Awake()
	{
		stateObject		= FindObjectOfType(typeof(Scene_1_BM_GameState)) as Scene_1_BM_GameState;
		
		if (stateObject == null)
		{ throw( new System.ArgumentNullException("stateObject is not founded", "stateObject") ); }
	}
	
	private void Start()
	{
	}
	
	private void Update()
	{
		if (stateObject.GetState() != Scene_1_BM_GameState.GameStates.kGame && 
		stateObject.GetState() != Scene_1_BM_GameState.GameStates.kWon && 
		stateObject.GetState() != Scene_1_BM_GameState.GameStates.kLose)
		{
			Destroy(gameObject);
		}
	}
}
}
