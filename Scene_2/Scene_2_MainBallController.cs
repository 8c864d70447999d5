/*
 * Runs the main ball's life cycle from messages broadcast by Scene_2_Common: it parks the ball at
 * the object tagged BallMarkPoint, reparents it to initParrent on a hit and to handPoint on hook,
 * and returns it after a throw-back or a miss. MoveToInitPos is the shared reset: it disables the
 * throw controller, repositions the ball, re-enables the controller and then broadcasts
 * OnBallReturnToCamera. OnBallControllerStartInit must run before any reset, because it sets
 * ballMarkPoint and ballParrent.
 */
using UnityEngine;
using System;

namespace Scene_2 {
/// <summary>
/// Scene_2_MainBallController.
/// </summary>
public class Scene_2_MainBallController : MonoBehaviour {

	private Transform 			pivot;

	private Vector3 			initPos;
	private Quaternion 			initRot;

	public Transform			initParrent;

	private Transform 			ballParrent;

	public Transform			ballMarkPoint;
	public Transform			handPoint;

	private bool 				isNeedRotate = true;

	void Awake () {

		gameObject.tag  = "MainBallCollision";
	}

	void Start () {
		
		rigidbody.isKinematic = true;
	}

	public void OnBallControllerStartInit() {		

		GameObject _markGo 	= GameObject.FindGameObjectWithTag("BallMarkPoint");
		
		if (_markGo == null) {
			throw new Exception("BallMarkPoint tag doesn't founded");
		}

		ballMarkPoint 	= _markGo.transform;

		ballParrent			= ballMarkPoint.transform;

		transform.position  = Vector3.zero;
		transform.localPosition  = Vector3.zero;

		MoveToInitPos();
	}



    private void MoveToInitPos()
    {
		Scene_2_SharedGoRefs.ballThrowController.Disable();

		this.transform.position  		= Vector3.zero;
		this.transform.localPosition  	= Vector3.zero;

		this.transform.position			= ballMarkPoint.position; 

		// Parenting after placing keeps the world position at the mark, and from then on the ball
		// follows the mark point.
		transform.parent				= ballParrent;

		Scene_2_SharedGoRefs.ballThrowController.Enable();

		Scene_2_Common.SendMessageToAll("OnBallReturnToCamera");
		return;
    }

	private void OnMainBallHitted() {			

		Scene_2_Common.SendMessageToAll("OnEnable_MashaBallHookGet");
		Scene_2_Common.SendMessageToAll("OnEnable_MashaBallHookTarget");

		transform.parent = initParrent.transform;
	}

	private void OnMashaBallHookTarget() {

		transform.parent = handPoint;
	}

	private void OnNeedToTrowBack() {

		StartCoroutine(Scene_2_Common.WaitAndCall(0.6f, () => {

			// After 0.6 s, this tweens the shared main ball to the mark over 0.5 s, and iTween's
			// oncomplete then invokes MoveToInitPos by name on the tweened object.
			iTween.MoveTo( Scene_2_SharedGoRefs.Scene2MainBall.gameObject, iTween.Hash("position", ballMarkPoint.transform.position, "time", 0.5f, "easetype", "easeOutQuint", "oncomplete", "MoveToInitPos"));

			Scene_2_Common.SendMessageToAll("OnDisable_MashaBallHookGet");
			Scene_2_Common.SendMessageToAll("OnDisable_MashaBallHookTarget");

			transform.parent = ballMarkPoint;
		}));
	}

	private void OnNeedToMiss() {		

		// A miss waits one second and then resets directly, with no tween.
		StartCoroutine(Scene_2_Common.WaitAndCall(1.0f, () => {

			MoveToInitPos();
		}));
	}

	private void OnBallMarkFound() {
		
		this.renderer.enabled = true;
	}

	// masha code
	private void OnNeedToResetMashaBall() {
		
		MoveToInitPos();
		
		this.renderer.enabled 		= false;
	}

	// masha code
	private void OnNeedToWakeMashaBall() {
		
		MoveToInitPos();
		
		this.renderer.enabled 		= true;
	}



}
}
