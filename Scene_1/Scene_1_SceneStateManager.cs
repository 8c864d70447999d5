/*
 * Holds the current scene type for other components and logs it about every two seconds.
 */
using UnityEngine;

namespace Scene_1 
{
public class Scene_1_SceneStateManager : MonoBehaviour
{
	public enum SceneType
	{
		kNone, kLogo, kCover, kButterflyGame, kCircusGame
	}

	private SceneType	sceneType_			= SceneType.kNone;
	public 	SceneType 	sceneType 			{ get	{ return sceneType_; } 	set { sceneType_ = value; } }
	
	float	storeTime			= 0;
	private void Update()
	{
		storeTime += Time.deltaTime;
		// Time beyond 2 is dropped on reset; with 0.5 s frames the log fires on the fifth frame,
		// since 2.0 is not above 2.
		if (storeTime > 2)
		{ 
			storeTime = 0;
			Debug.Log("===>> current active scene = " + (sceneType_) +"<<===");
		}
	}
}
}
