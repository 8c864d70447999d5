/*
 * Static references shared across Scene_1; Awake finds the scene state manager and throws if there
 * is none, while the two GameObject fields start null here.
 */
using UnityEngine;

namespace Scene_1 
{
public class Scene_1_SharedGoRefs : MonoBehaviour
{
	public static Scene_1_SceneStateManager		sceneStateManager									= null;
	public static GameObject 					mainBallTarget										= null;
	public static GameObject 					ballRootNode										= null;

	private void Awake()
	{
		sceneStateManager		= FindObjectOfType(typeof(Scene_1_SceneStateManager)) as Scene_1_SceneStateManager;
	
		if (sceneStateManager == null)
		{ throw( new System.ArgumentNullException("SceneStateManager is not found") ); }
	}
}
}
