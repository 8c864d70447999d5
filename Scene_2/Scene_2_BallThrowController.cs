using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Scene_2 {
public class Scene_2_BallThrowController : MonoBehaviour {

	public Rigidbody rbody;

	private bool 				isEnabled 		= true;
	private bool				isThrowingNow	= false;

	private Vector3 			target_;
	private Vector3				direction_;
	private float 				speed_;

	private Queue 				velocityQ = new Queue();
	private float 				velQueueSize;
	private float 				toVel = 1000.5f;

	public void ThrowBall(Vector3 target, float speed) {

		target_ 		= target;

		speed_ 			= Mathf.Clamp(speed, 1, 120);

		isThrowingNow	= true;
		
		rbody.isKinematic 	= false;
		rbody.useGravity 	= true;

		rbody.AddForce(direction_);
	}

	public void Disable() {
		isThrowingNow = false;
		isEnabled = false;	

		rbody.isKinematic 	= true;
		rbody.useGravity 	= false;
	}

	public void Enable() {
		isEnabled = true;		
		
	}
	void Start () {	
		
		rbody.isKinematic 	= true;
		rbody.useGravity 	= false;
	}
	
	// Update is called once per frame
	void Update () {
    }

	void FixedUpdate() {

		direction_		= ((Camera.mainCamera.transform.up / 3.7f) + Camera.mainCamera.transform.forward).normalized * 700f;

		if ( isEnabled && isThrowingNow ) {

			float __maxForceMagnitude 			= 1250;
			float __slowingSpeedCoef 			= 18.5f;
			float __coef 						= 5;

			float __minMagnitudeForMove 		= 1.0f;

			Vector3 __distance 					= target_ - transform.position;

			if( __distance.magnitude < __minMagnitudeForMove ) {

				isThrowingNow = false;				
				
				rbody.isKinematic = true;
				rbody.useGravity = false;
			}

			if( __distance.magnitude > 0 ) {
				speed_ -= speed_ / __distance.magnitude / 4; 
			}

			// first
			__distance.y = 0;

			// second
			Vector3 __requiredVelocity = Vector3.ClampMagnitude(toVel * __distance, __maxForceMagnitude * speed_);

			// third
			Vector3 __dif = __requiredVelocity - rigidbody.velocity;
			
			Vector3 __force = Vector3.ClampMagnitude(__coef * __dif, __slowingSpeedCoef);

			rigidbody.AddForce(__force);
		}



	}

	void OnDrawGizmos() {
		
		Gizmos.color = Color.green;
		
		Gizmos.DrawLine(rbody.transform.position, direction_);
	}
}
}
