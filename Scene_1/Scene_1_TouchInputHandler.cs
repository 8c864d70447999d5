/*
 * Handles input by the scene type read from the shared scene state manager: only in the cover
 * scene does a primary mouse button press start a random Masha touch animation, and the other
 * types do nothing. Awake requires MashaRoot and a game state object only when the Masha game root
 * reference is set, so Scene_1_MGoRefs must wake first for that check to apply.
 */
using UnityEngine;

namespace Scene_1 
{
public class Scene_1_TouchInputHandler : MonoBehaviour
{
	private	const	string	x_axis			= "Horizontal";
	private const	string	y_axis			= "Vertical";
	
	GameObject  		masha				= null;
	Scene_1_BM_GameState			stateObject			 							= null;
	public Transform				particleFx											= null;
	private	Scene_1_CoverMashaAnimController coverMashaAnimController					= null;
	public Transform				ballTarget											= null;
	
	public	static	float	speed	= 70f; 
		
	private void Awake()
	{
		masha			= GameObject.Find("MashaRoot");
		coverMashaAnimController = FindObjectOfType(typeof(Scene_1_CoverMashaAnimController)) as Scene_1_CoverMashaAnimController;
		
		if (Scene_1_MGoRefs.mashaGameRoot)
		{
			if (masha == null)
			{
				throw( new System.ArgumentException("Target Object is null. You have to setup target object in the editor", "masha") );
			}
			
			stateObject		= FindObjectOfType(typeof(Scene_1_BM_GameState)) as Scene_1_BM_GameState;
			
			if (stateObject == null)
			{ throw( new System.ArgumentNullException("stateObject is not fouded", "stateObject") ); }
		}
	}

	private void Update()
	{
		// Needs Scene_1_SharedGoRefs to have found the manager; kNone has no case and does
		// nothing.
		switch( Scene_1_SharedGoRefs.sceneStateManager.sceneType )
		{
		case Scene_1_SceneStateManager.SceneType.kButterflyGame:
			break;
			
		case Scene_1_SceneStateManager.SceneType.kLogo:
			break;
			
		case Scene_1_SceneStateManager.SceneType.kCover:
			ProcessMashaCoverEvents();
			break;
			
		case Scene_1_SceneStateManager.SceneType.kCircusGame:
			break;
		}
	}
	
	private void ProcessMashaCoverEvents()
	{
		if (coverMashaAnimController)
		{
			if (Input.GetMouseButtonDown(0))
			{
				coverMashaAnimController.StartRandomTouchAnimation();
			}
		}
	}
	
	private bool 	IsItInCamera(Vector3 targetPos)
	{
		Vector3 pos = Camera.main.WorldToViewportPoint(targetPos);
		
		// Strict bounds exclude the viewport edges: (0.5, 0.5) is inside, (1, 0.5) is not; depth
		// is not checked.
		if (pos.x < 1 && pos.x > 0 && pos.y > 0 && pos.y < 1)
		{
			return true;	
		}
		return false;
	}
	
	void DebugDrawRadiusCross(Vector3 pos, float radius)
	{
		// Draws four lines of length radius from pos along plus and minus x and y.
		Debug.DrawLine(new Vector3(pos.x, pos.y, pos.z), new Vector3(pos.x + radius, pos.y, pos.z));
		Debug.DrawLine(new Vector3(pos.x, pos.y, pos.z), new Vector3(pos.x - radius, pos.y, pos.z));
		Debug.DrawLine(new Vector3(pos.x, pos.y, pos.z), new Vector3(pos.x, pos.y + radius, pos.z));
		Debug.DrawLine(new Vector3(pos.x, pos.y, pos.z), new Vector3(pos.x, pos.y - radius, pos.z));
	}
}
}
