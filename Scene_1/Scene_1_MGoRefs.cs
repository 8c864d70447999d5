/*
 * Stores the GameObject named MashaButterfly in a static field at Awake, null if none is found.
 */
using UnityEngine;

namespace Scene_1 
{
public class Scene_1_MGoRefs : MonoBehaviour
{
	public static GameObject 		mashaGameRoot						= null;	
	
	void Awake()
	{
		 mashaGameRoot					= GameObject.Find("MashaButterfly");
	}
}
}
