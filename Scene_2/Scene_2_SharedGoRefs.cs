/*
 * Finds scene objects once in Awake and publishes them as static fields, so other Scene_2 scripts
 * can reach them without searching. This Awake must run before any script reads these fields. Each
 * lookup that fails throws, and that stops Awake, so the fields after the failing lookup stay
 * unassigned.
 */
using UnityEngine;

namespace Scene_2 {
	public class Scene_2_SharedGoRefs : MonoBehaviour {
		public static Scene_2_SceneStateManager sceneStateManager;
		public static Scene_2_BallThrowController ballThrowController = null;
		public static Scene_2_MainBallController Scene2MainBall;
		public static Scene_2_MashaBallController mashaBallController;
		public static Scene_2_MainBallController mainBallController;
		public static GameObject mainBallTarget;
		public static GameObject ballRootNode;
		
		public static UILabel scoresLabel;
		public static UIPanel scoresPanel;
		public static UILabel docLabel;
		public static UIPanel wonPanel;


		void Awake(){
			// The three controller lookups here are not checked. FindObjectOfType returns null
			// when no instance exists, so these fields can stay null.
			ballThrowController =  FindObjectOfType(typeof(Scene_2_BallThrowController)) as Scene_2_BallThrowController;

			sceneStateManager = FindObjectOfType(typeof(Scene_2_SceneStateManager)) as Scene_2_SceneStateManager;
			
			mashaBallController = FindObjectOfType(typeof(Scene_2_MashaBallController)) as Scene_2_MashaBallController;

			mainBallController = FindObjectOfType(typeof(Scene_2_MainBallController)) as Scene_2_MainBallController;

			// Only the state manager is required among the first lookups.
			// Scene_2_MashaBallTargetsHandler writes through it.
			if(sceneStateManager == null) {
				throw new System.ArgumentNullException("SceneStateManager is not found");
			}
			
			// GameObject.Find matches only active objects by name, so each of these UI objects
			// must be active when Awake runs.
			scoresLabel = GameObject.Find("BallScoresLabel").GetComponent<UILabel>();
			if(scoresLabel == null) {
				throw new System.ArgumentNullException("BallScoresLabel is not found");
			}
			
			scoresPanel = GameObject.Find("BallScoresPanel").GetComponent<UIPanel>();
			if(scoresPanel == null) {
				throw new System.ArgumentNullException("BallScoresPanel is not found");
			}
			
			docLabel = GameObject.Find("BallDocLabel").GetComponent<UILabel>();
			if(docLabel == null) {
				throw new System.ArgumentNullException("BallDocLabel is not found");
			}
			
			wonPanel = GameObject.Find("BallWonPanel").GetComponent<UIPanel>();
			if(wonPanel == null) {
				throw new System.ArgumentNullException("BallWonPanel is not found");
			}
			
			// Repeats the mainBallController search, but this time Awake fails if no instance is
			// found.
			Scene2MainBall = FindObjectOfType(typeof(Scene_2_MainBallController)) as Scene_2_MainBallController;
			if(Scene2MainBall == null) {
				throw new System.ArgumentNullException("MainBallController is not found");
			}

			// The object named GetHook is published as mainBallTarget.
			mainBallTarget = GameObject.Find("GetHook");
			if(mainBallTarget == null) {
				throw new System.ArgumentNullException("mainBallTarget is not found");
			}
			
			// The object named BallRoot is published as ballRootNode. This is the last lookup, so
			// the fields are complete only if this check passes.
			ballRootNode = GameObject.Find("BallRoot");
			if(ballRootNode == null) {
				throw new System.ArgumentNullException("ballRootNode is not found");
			}
		}
	}
}
