/*
 * Runs the rope-spinning game as a state machine: Idle, then GetRope, RotateRope and DropRope, and
 * back to Idle. All transitions go through the state property, which runs the old state's Finish
 * and the new state's Start. Per-state updates run only while Show has made the circus visible.
 * Tap or Space starts a round from Idle. EndGame, called by the ball trigger or by Space, acts
 * only during RotateRope. RestartGame resets timers, speeds and rotation but not the state.
 */
using UnityEngine;

namespace Scene_3
{
	public class Scene_3_Circus : MonoBehaviour
	{
		private enum State
		{
			None,
			Idle,
			GetRope,
			RotateRope,
			DropRope,
		}
		
		/// <summary>
		/// Defaults to None, so the Idle assignment in Start differs and runs IdleStart. No Finish
		/// method matches None.
		/// </summary>
		private State m_State;
		private float m_GameTimer;
		private float m_AccelerationTimer;
		private float m_Rotation;
		private float m_RotationVelocity;
		private bool m_Visible;
		private bool m_StartSoundPlayed;
		private Renderer[] m_Renderers;
		/// <summary>
		/// Counts rounds ended, to play the game-over sound on the 1st, 4th, 7th and so on.
		/// </summary>
		private int m_GameOverCount;
		
		public GameObject m_Masha;
		public GameObject m_Rope;
		public GameObject m_Ball1;
		public GameObject m_Ball2;
		public float m_MinRotationVelocity = 60f;
		public float m_MaxRotationVelocity = 180f;
		public float m_MinRotationAnimSpeed = 0.333f;
		public float m_MaxRotationAnimSpeed = 1f;
		public float m_MinJumpAnimSpeed = 0.5f;
		public float m_MaxJumpAnimSpeed = 1f;
		public AudioSource m_Music;
		public AudioSource m_StartSound;
		public AudioSource m_GameOverSound;
		
		private void Awake()
		{
			// Cached once, so Show and Hide toggle every child renderer found at Awake.
			m_Renderers = GetComponentsInChildren<Renderer>();
		}
		
		private void Start()
		{
			state = State.Idle;
		}
		
		public void Hide()
		{
			foreach (Renderer renderer in m_Renderers)
			{
				renderer.enabled = false;
			}
			
			m_Visible = false;
			m_Music.Pause();
		}
		
		public void Show()
		{
			foreach (Renderer renderer in m_Renderers)
			{
				renderer.enabled = true;
			}
			
			m_Visible = true;
			
			// The start sound plays only on the first Show. Later shows resume the music instead.
			if (!m_StartSoundPlayed)
			{
				m_StartSoundPlayed = true;
				m_StartSound.Play();
			}
			else if (!m_Music.isPlaying)
			{
				m_Music.Play();
			}
			
			if (m_State == State.Idle)
			{
				Scene_3_Controller.instance.ARScreenController.ShowStatusText("Прикоснись к экрану");
			}
		}
		
		/// <summary>
		/// Cuts the start sound short so the music begins at once.
		/// </summary>
		public void Tap()
		{
			if (m_StartSound.isPlaying)
			{
				m_StartSound.Stop();
				m_Music.Play();
			}
			
			StartGame();
		}
		
		private void Update()
		{
			if (m_Visible)
			{
				// Keeps music playing after the start sound ends, but only while visible. Hide
				// pauses it.
				if (!m_Music.isPlaying && !m_StartSound.isPlaying)
				{
					m_Music.Play();
				}
				
				switch (m_State)
				{
					case State.Idle:
					{
						IdleUpdate();
						break;
					}
					case State.GetRope:
					{
						GetRopeUpdate();
						break;
					}
					case State.RotateRope:
					{
						RotateRopeUpdate();
						break;
					}
					case State.DropRope:
					{
						DropRopeUpdate();
						break;
					}
				}
			}

			// Space is read even while hidden. It starts a round from Idle or ends one while
			// rotating.
			if (Input.GetKeyUp(KeyCode.Space))
			{
				if (m_State == State.Idle)
				{
					StartGame();
				}
				else if (m_State == State.RotateRope)
				{
					EndGame();
				}
			}
		}
		
		private void IdleStart()
		{
			m_Masha.animation.Play("idle");
		}
		
		private void IdleUpdate()
		{
		}
		
		private void IdleFinish()
		{
		}
		
		private void GetRopeStart()
		{
			m_Masha.animation.CrossFade("take_rope");
			m_Rope.animation.Play("take");
		}
		
		private void GetRopeUpdate()
		{
			// The legacy clip state disables when take_rope finishes, which moves the game into
			// rotation.
			if (!m_Masha.animation["take_rope"].enabled)
			{
				state = State.RotateRope;
			}
		}
		
		private void GetRopeFinish()
		{
		}
		
		private void RotateRopeStart()
		{
			m_Masha.animation.Play("rotate_rope");
			m_Rope.animation.Play("rotate");
		}
		
		private void RotateRopeUpdate()
		{
			m_GameTimer += Time.deltaTime;
			Scene_3_Controller.instance.ARScreenController.SetGameTimer(m_GameTimer);
			
			m_AccelerationTimer += Time.deltaTime;
			
			// Speed ramps linearly over 60 s, then stays at the maximum.
			if (m_AccelerationTimer >= 60f)
			{
				m_RotationVelocity = m_MaxRotationVelocity;
				m_Masha.animation["rotate_rope"].speed = m_MaxRotationAnimSpeed;
			}
			else
			{
				// At 30 s, per is 0.5. Velocity is Lerp(60,180) = 120 deg/s, the rope animation
				// speed is about 0.667 and the ball jump speed is 0.75.
				float per = m_AccelerationTimer / 60f;
				m_RotationVelocity = Mathf.Lerp(m_MinRotationVelocity, m_MaxRotationVelocity, per);
				m_Masha.animation["rotate_rope"].speed = Mathf.Lerp(m_MinRotationAnimSpeed, m_MaxRotationAnimSpeed, per);
				
				m_Ball1.animation["jump_ball_01"].speed = Mathf.Lerp(m_MinJumpAnimSpeed, m_MaxJumpAnimSpeed, per);
				m_Ball2.animation["jump_ball_06"].speed = Mathf.Lerp(m_MinJumpAnimSpeed, m_MaxJumpAnimSpeed, per);
			}
			
			// Rotation accumulates without wrapping. The character and the rope get the same
			// angle, so they stay aligned.
			m_Rotation += m_RotationVelocity * Time.deltaTime;
			m_Masha.transform.localRotation = Quaternion.AngleAxis(m_Rotation, Vector3.down);
			m_Rope.transform.localRotation = Quaternion.AngleAxis(m_Rotation, Vector3.down);
		}
		
		private void RotateRopeFinish()
		{
		}
		
		private void DropRopeStart()
		{
			m_Masha.animation.Play("drop_rope");
			m_Rope.animation.Play("drop");
		}
		
		private void DropRopeUpdate()
		{
			// Returns to Idle once the drop animation ends, which allows a new round.
			if (!m_Masha.animation["drop_rope"].enabled)
			{
				state = State.Idle;
			}
		}
		
		private void DropRopeFinish()
		{
		}
		
		/// <summary>
		/// Exits the current state, stores the new one, then enters it. Start methods see the new
		/// m_State.
		/// </summary>
		private void ChangeState(State newstate)
		{
			switch (m_State)
			{
				case State.Idle:
				{
					IdleFinish();
					break;
				}
				case State.GetRope:
				{
					GetRopeFinish();
					break;
				}
				case State.RotateRope:
				{
					RotateRopeFinish();
					break;
				}
				case State.DropRope:
				{
					DropRopeFinish();
					break;
				}
			}
			
			m_State = newstate;
			
			switch (m_State)
			{
				case State.Idle:
				{
					IdleStart();
					break;
				}
				case State.GetRope:
				{
					GetRopeStart();
					break;
				}
				case State.RotateRope:
				{
					RotateRopeStart();
					break;
				}
				case State.DropRope:
				{
					DropRopeStart();
					break;
				}
			}
		}

		private State state
		{
			get
			{
				return m_State;
			}
			set
			{
				// Assigning the current state again is ignored, so Start methods never rerun.
				if (m_State != value)
				{
					ChangeState(value);
				}
			}
		}

		/// <summary>
		/// True in every state but Idle, including None before Start runs.
		/// </summary>
		public bool playing
		{
			get
			{
				return m_State != State.Idle;
			}
		}
		
		public void StartGame()
		{
			// Ignored unless Idle, so repeated taps mid-round do nothing.
			if (m_State == State.Idle)
			{
				state = State.GetRope;
				Scene_3_Controller.instance.ARScreenController.ShowStatusText("Подбрасывай мячи вверх");
			}
		}
		
		/// <summary>
		/// Does not change the state. If a round is still in DropRope, it finishes and then reaches
		/// Idle.
		/// </summary>
		public void RestartGame()
		{
			m_GameTimer = 0f;
			m_AccelerationTimer = 0f;
			m_Rotation = 0f;
			m_RotationVelocity = m_MinRotationVelocity;
			
			m_Masha.animation["rotate_rope"].speed = m_MinRotationAnimSpeed;
			
			m_Ball1.animation["jump_ball_01"].speed = m_MinJumpAnimSpeed;
			m_Ball2.animation["jump_ball_06"].speed = m_MinJumpAnimSpeed;
			
			m_Masha.transform.localRotation = Quaternion.AngleAxis(m_Rotation, Vector3.down);
			m_Rope.transform.localRotation = Quaternion.AngleAxis(m_Rotation, Vector3.down);
			
			Scene_3_Controller.instance.ARScreenController.SetGameTimer(m_GameTimer);
			Scene_3_Controller.instance.ARScreenController.ShowStatusText("Прикоснись к экрану");
		}
		
		public void EndGame()
		{
			// Only a rotating round can end. Other calls do nothing.
			if (m_State == State.RotateRope)
			{
				state = State.DropRope;
				// The result screen gets the final time before the controller is told the round
				// ended.
				Scene_3_Controller.instance.ResultScreen.SetGameTimer(m_GameTimer);
				Scene_3_Controller.instance.Circus_EndGame();
				
				if (m_GameOverCount % 3 == 0)
				{
					m_GameOverSound.Play();
				}
				
				++m_GameOverCount;
			}
		}
	}
}
