/*
 * Shared helpers: a SendMessage broadcast to every active GameObject, with or without an argument,
 * and a coroutine that calls a callback after a delay.
 */
using UnityEngine;
using System.Collections;

namespace Scene_1 
{
public class Scene_1_Common : MonoBehaviour
{
	public delegate void Callback();
	
	public static void SendMessageToAll(string message)
	{
		Object[] objects = FindObjectsOfType(typeof(GameObject));
		foreach (GameObject gameObject in objects)
		{
			gameObject.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		}
	}

	public static void SendMessageToAll<T>(string message, T t)
	{
		Object[] objects = FindObjectsOfType(typeof(GameObject));
		foreach (GameObject gameObject in objects)
		{
			gameObject.SendMessage(message, t, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// As an iterator it runs only when passed to StartCoroutine; time is in seconds.
	/// </summary>
	public static IEnumerator WaitAndCall(float time, Callback callback)
	{
		yield return new WaitForSeconds(time);
		callback();
	}

}
}
