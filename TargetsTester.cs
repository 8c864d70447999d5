/*
 * Debug panel whose two buttons report the image target named by imageTargetName as found or lost
 * to the scene's AppController, without a camera detection.
 */
using UnityEngine;

public class TargetsTester : MonoBehaviour {
	
	private AppController		appController_;

	public  string				imageTargetName	= "cover";		//アクティブにしたいターゲットの名前

	
	// Use this for initialization
	void Start () {
		// Uses the first AppController found; if the scene has none, indexing the empty array
		// throws.
		appController_ = (GameObject.FindObjectsOfType(typeof(AppController))[0]) as AppController;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI() 
	{
		// The button row sits 50 pixels below the top of the screen.
		GUILayout.BeginArea ( new Rect (0, 50f, Screen.width, Screen.height));
		GUILayout.BeginHorizontal();
		if( GUILayout.Button("Activate Image Target"))
		{
			string	targetName	= imageTargetName;
			appController_.ImageMarkerFound(targetName);
			Debug.Log("begin activate '" + targetName + "' target");
		}

		if( GUILayout.Button("Deactivate Image Target"))
		{
			string	targetName	= imageTargetName;
			appController_.ImageMarkerLost(targetName);
			Debug.Log("begin deactivate '" + targetName + "' target");
		}
		GUILayout.EndHorizontal();
	
		GUILayout.EndArea();

	}
}
