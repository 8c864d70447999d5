using UnityEngine;

namespace Scene_2 {
public class Scene_2_AnimationsSpeed : MonoBehaviour {
	
	void Start () {
		// Plays these five clips at double speed; each clip must exist on this Animation.
		animation["throw"].speed = 2;
		animation["pickupBall"].speed 	= 2;
		animation["waitForBall"].speed 	= 2;
		animation["ballCatch"].speed 	= 2;
		animation["ballIdle"].speed		= 2;
	}
}
}
