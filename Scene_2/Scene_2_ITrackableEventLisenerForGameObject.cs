using UnityEngine;

namespace Scene_2
{
    /// <summary>
    /// This interface is used to apply function to Context Gameobject.
    /// </summary>
    public interface Scene_2_ITrackableEventLisenerForGameObject
    {
        /// <summary>
        /// Called on tracking found, only when the target manager accepts this handler's id.
        /// </summary>
        void OnTrackableIsActivated();
        /// <summary>
        /// Called on every lost status, and once from Start.
        /// </summary>
        void OnTrackableIsDeactivated();
    }
}
