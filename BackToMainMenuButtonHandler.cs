/*
 * Loads level index 1 through Common when NGUI sends OnClick to this object.
 */
using UnityEngine;

public class BackToMainMenuButtonHandler : MonoBehaviour
{
	void OnClick()
	{
        Common.LoadLevelWorkaround(1);
	}
}
