/*
 * Shows or hides every child of this object in response to the OnFrameTargetShow and
 * OnFrameTargetHide messages, logging each change.
 */
using UnityEngine;

namespace Scene_2
{
    public class Scene_2_MMFrameTargetVisibly : MonoBehaviour
    {
        void OnFrameTargetHide()
        {
            Debug.Log("Frame Target is hided");
            Disable();
        }

        void OnFrameTargetShow()
        {
            Debug.Log("Frame Target is showed");
            Enable();
        }

        private void Disable()
        {
            // Iterating transform visits only direct children; SetActiveRecursively carries the
            // state down to their descendants.
            foreach (Transform t in transform)
            {
                t.gameObject.SetActiveRecursively (false);
            }
        }

        private void Enable()
        {
            foreach (Transform t in transform)
            {
                t.gameObject.SetActiveRecursively (true);
            }
        }
    }
}
