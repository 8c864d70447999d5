/*
 * Moves a rigidbody ball toward a target point: ThrowBall hands the body to physics and gives it
 * an initial push, and FixedUpdate then steers it with clamped forces until it is within one unit
 * of the target, where it is frozen again. Disable cancels any throw and freezes the body, while
 * Enable only allows steering again.
 */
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

		// Out-of-range speeds are clamped to 1..120, so 200 becomes 120 and 0 becomes 1.
		speed_ 			= Mathf.Clamp(speed, 1, 120);

		isThrowingNow	= true;
		
		rbody.isKinematic 	= false;
		rbody.useGravity 	= true;

		// The push uses direction_ from the most recent FixedUpdate, not the target.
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

		// The push aims along the camera's forward, tilted up by a third of a unit of up per 1.0
		// of forward (up/3.7), with length 700.
		direction_		= ((Camera.mainCamera.transform.up / 3.7f) + Camera.mainCamera.transform.forward).normalized * 700f;

		if ( isEnabled && isThrowingNow ) {

			float maxForceMagnitude 			= 1250;
			float slowingSpeedCoef 			= 18.5f;
			float coef 						= 5;

			float minMagnitudeForMove 		= 1.0f;

			Vector3 distance 					= target_ - transform.position;

			if( distance.magnitude < minMagnitudeForMove ) {

				isThrowingNow = false;				
				
				rbody.isKinematic = true;
				rbody.useGravity = false;
			}

			if( distance.magnitude > 0 ) {
				// Speed decays faster near the target: at distance 2, a speed of 40 loses 40 / 2 /
				// 4 = 5 in that step.
				speed_ -= speed_ / distance.magnitude / 4; 
			}

			// first
			distance.y = 0;

			// second
			Vector3 requiredVelocity = Vector3.ClampMagnitude(toVel * distance, maxForceMagnitude * speed_);

			// third
			Vector3 dif = requiredVelocity - rigidbody.velocity;
			
			// Steering is horizontal only, since the height difference is dropped and gravity
			// handles the vertical. The wanted velocity is capped at 1250 × speed, and the applied
			// force is five times the velocity gap, capped at 18.5.
			Vector3 force = Vector3.ClampMagnitude(coef * dif, slowingSpeedCoef);

			rigidbody.AddForce(force);
		}



	}

	void OnDrawGizmos() {
		
		Gizmos.color = Color.green;
		
		Gizmos.DrawLine(rbody.transform.position, direction_);
	}
}
}
