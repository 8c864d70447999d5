/*
 * Holds the single game-state value that other Scene_1 components read and set; SetState accepts
 * any value with no transition checks.
 */
using UnityEngine;

namespace Scene_1 
{
public class Scene_1_BM_GameState : MonoBehaviour
{
	public	enum GameStates
	{
		kNone, kIntro, kGame,	kEnd, kDisabled, kReset, kWon, kLose, kInit
	}
	
	private GameStates	gameState = GameStates.kNone;
	
	private void Awake()
	{
		gameState = GameStates.kNone;
	}
	
	public void		SetState(GameStates state)
	{
		gameState = state;
	}
	
	public GameStates	GetState()
	{
		return gameState;
	}
}
}
