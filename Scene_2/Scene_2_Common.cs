/*
 * Provides scene-wide helpers: one broadcasts a method name, optionally with one argument, to
 * every GameObject found in the scene, and another is a coroutine that waits a number of seconds
 * and then runs a callback.
 */
using UnityEngine;
using System.Collections;

namespace Scene_2 {
public class Scene_2_Common : MonoBehaviour {


	public static void SendMessageToAll(string message) {

		Object[] _gameObjects = FindObjectsOfType(typeof(GameObject));
		
		foreach (GameObject go in _gameObjects) {
			
			// DontRequireReceiver lets objects without a matching method be skipped without error.
			go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		}
	}

	public static void SendMessageToAll<T>(string message, T t) {
		
		Object[] _gameObjects = FindObjectsOfType(typeof(GameObject));
		
		foreach (GameObject go in _gameObjects) {
			
			go.SendMessage(message, t, SendMessageOptions.DontRequireReceiver);
		}
	}
		
	public delegate void Callback();
	
	/// <summary>
	/// Has an effect only when run through StartCoroutine.
	/// </summary>
	public static IEnumerator WaitAndCall(float time, Callback callback) {

		yield return new WaitForSeconds(time);

		callback();
	}
}
}
