/*
 * A concrete BaseGUIScreen that adds no members of its own.
 */
using UnityEngine;

public class GUIScreen : BaseGUIScreen
{
}
