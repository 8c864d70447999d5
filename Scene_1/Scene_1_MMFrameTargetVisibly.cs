using UnityEngine;

namespace Scene_1
{
	/// <summary>
	/// Mm frame target visibly.
	/// </summary>
	public class Scene_1_MMFrameTargetVisibly : MonoBehaviour
	{
		/// <summary>
		/// Raises the frame target hide event.
		/// </summary>
		void OnFrameTargetHide()
		{
			Debug.Log("Frame Target is hided");
			Disable ();

		}

		/// <summary>
		/// Raises the frame target show event.
		/// </summary>
		void OnFrameTargetShow()
		{
			Debug.Log("Frame Target is showed");
			Enable ();
			
		}

		/// <summary>
		/// Disable this instance.
		/// </summary>
		void Disable()
		{
			// Only the children are toggled. This object stays active, so it still receives the
			// show and hide messages and can re-enable them.
			foreach(Transform t in gameObject.transform)
			{
				t.gameObject.SetActiveRecursively(false);
			}
		}

		/// <summary>
		/// Enable this instance.
		/// </summary>
		void Enable()
		{
			foreach(Transform t in gameObject.transform)
			{
				t.gameObject.SetActiveRecursively(true);
			}
		}
	}
}
