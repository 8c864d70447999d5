/*
 * Jump plays this object's default legacy animation clip.
 */
using UnityEngine;

namespace Scene_3
{
	public class Scene_3_Ball_2 : MonoBehaviour
	{
		public void Jump()
		{
			animation.Play();
		}
	}
}
