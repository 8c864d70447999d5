/*
 * Keeps this object's children shown or hidden according to a flag set by the OnCiDocShowPanel and
 * OnCiDocHidePanel messages. Update reapplies that state every frame, so the children stay hidden
 * until a show message arrives.
 */
using UnityEngine;

namespace Scene_2
{
    public class Scene_2_MashaCiDocVisibility : MonoBehaviour
    {
        /// <summary>
        /// Starts false, so the children are hidden from the first Update.
        /// </summary>
        private bool isNeedToShow = false;
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (!isNeedToShow)
            {
                Disable();
            }
            else if (isNeedToShow)
            {
                Enable();
            }
        }
        private void Disable()
        {
            foreach (Transform t in transform)
            {
                t.gameObject.SetActiveRecursively(false);
            }
        }

        private void Enable()
        {
            foreach (Transform t in transform)
            {
                t.gameObject.SetActiveRecursively(true);
            }
        }

        private void OnCiDocShowPanel()
        {
            isNeedToShow = true;
        }

        private void OnCiDocHidePanel()
        {
            isNeedToShow = false;
        }
    }
}
