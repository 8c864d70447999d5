/*
 * Declares an empty component with no fields or behaviour.
 */
using UnityEngine;

namespace Scene_2
{
    public class Scene_2_TrackableEventHandlerTester : MonoBehaviour
    {
    }
}
