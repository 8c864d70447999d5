/*
 * Once at start, sets a uniform local scale for this object from the screen width in pixels,
 * shrinking it on narrower screens and enlarging it above 1600.
 */
using UnityEngine;

namespace Scene_1
{
	/// <summary>
	/// Mm ui scale.
	/// </summary>
	public class Scene_1_MMUIScale : MonoBehaviour 
	{
		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start () 
		{
			// Example: a screen 1100 pixels wide lands here and gets 0.8.
			if (Screen.width <= 1136 && Screen.width > 1024)
			{
				gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f); 
			}
			if (Screen.width <= 1024 && Screen.width > 960)
			{
			}
			if (Screen.width > 1600)
			{
				gameObject.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f); 
			}
			if (Screen.width < 960 && Screen.width > 480)
			{
				gameObject.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f); 
			}
			if (Screen.width <= 480)
			{
				gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f); 
			}
		}
	}
}
