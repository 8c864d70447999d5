/*
 * Drives an AR overlay panel. "help" and "back" clicks go to Scene_6_Controller, and flags for the
 * stop sprite, find frame and target frame let OnShow reapply the last requested visibility. The
 * setters toggle objects only when a flag changes, and they keep the state label visible exactly
 * when the target frame is hidden. SetFindFrameRect places and sizes the find frame from a
 * screen-pixel rectangle.
 */
using UnityEngine;

namespace Scene_6
{
	public class Scene_6_ARScreen : MonoBehaviour, IGUIController
	{
		public GameObject m_StopSprite;
		public GameObject m_TargetFrame;
		public GameObject m_FindFrameSprite;
		public UILabel m_StateLabel;

		/// <summary>
		/// The setters update these flags whether or not the panel is shown, so OnShow restores the
		/// latest requested state.
		/// </summary>
		private bool m_FindFrameVisible = false;
		private bool m_StopVisible = false;
		private bool m_TargetFrameVisible = false;

		public void OnButtonClick( string sender, System.Object userdata )
		{
			switch( sender )
			{
				case "help":
				{
					Scene_6_Controller.instance.AR_HelpButton();
					break;
				}
				case "back":
				{
					Scene_6_Controller.instance.AR_BackButton();
					break;
				}
			}
		}

		public void OnMessage( string sender, System.Object userdata )
		{
		}

		public void OnShow()
		{
			NGUITools.SetActive( m_StopSprite, m_StopVisible );
			NGUITools.SetActive( m_FindFrameSprite, m_FindFrameVisible );
			NGUITools.SetActive( m_TargetFrame, m_TargetFrameVisible );
			NGUITools.SetActive( m_StateLabel.gameObject, !m_TargetFrameVisible );
		}

		public void OnHide()
		{
		}

		public void SetFindFrameRect( Rect r )
		{
			Vector3 center = r.center;
			// Dividing by screen size turns pixels into viewport coordinates, and the clamp to
			// 0..1 pins an off-screen rect to the edge.
			center.x = Mathf.Clamp01( center.x / Screen.width );
			center.y = Mathf.Clamp01( center.y / Screen.height );
			center = UICamera.currentCamera.ViewportToWorldPoint( center );
			m_FindFrameSprite.transform.position = center;

			// Scale is the pixel size times 768 over screen height: on a 1536-pixel-tall screen, a
			// 200 by 100 rect gives a scale of 100 by 50.
			float k = 768.0f / Screen.height;
			m_FindFrameSprite.transform.localScale = new Vector3( k * r.width, k * r.height, 1.0f );
		}

		public bool FindFrameVisible
		{
			get { return true; }
			set
			{
				if( m_FindFrameVisible != value )
				{
					NGUITools.SetActive( m_FindFrameSprite, value );
				}
				m_FindFrameVisible = value;
			}
		}

		public bool StopVisible
		{
			get { return true; }
			set
			{
				if( m_StopVisible != value )
				{
					NGUITools.SetActive( m_StopSprite, value );
				}
				m_StopVisible = value;
			}
		}

		public bool TargetFrameVisible
		{
			get { return true; }
			set
			{
				if( m_TargetFrameVisible != value )
				{
					NGUITools.SetActive( m_TargetFrame, value );
					NGUITools.SetActive( m_StateLabel.gameObject, !value );
				}
				m_TargetFrameVisible = value;
			}
		}

		public void SetStateText( string statetext )
		{
			m_StateLabel.text = statetext;
		}
	}
}
