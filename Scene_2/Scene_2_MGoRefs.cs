/*
 * Stores the scene object named "MashaButterfly" in a static field during Awake, and the field
 * stays null if no such object exists.
 */
using UnityEngine;

namespace Scene_2 {
public class Scene_2_MGoRefs : MonoBehaviour {

	public static GameObject mashaGameRoot = null; 

	// Use this for initialization
	void Awake () {
		mashaGameRoot 		= GameObject.Find("MashaButterfly");
	}
}
}
