/*
 * Empty MonoBehaviour with no fields or behaviour.
 */
using UnityEngine;

namespace Scene_1 
{
		public class Scene_1_TrackableEventHandlerTester : MonoBehaviour 
		{
		}
}
