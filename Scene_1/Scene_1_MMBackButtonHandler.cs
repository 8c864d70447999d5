/*
 * Loads build scene index 1 while Escape is held or when this object receives a click.
 */
using UnityEngine;

namespace Scene_1 
{
	public class Scene_1_MMBackButtonHandler : MonoBehaviour 
	{
		private void Update()
		{
			if (Input.GetKey( KeyCode.Escape ))
			{
				Application.LoadLevel( 1 );
			}
		}
		
		private void OnClick()
		{
			Application.LoadLevel( 1 );
		}
	}
}
