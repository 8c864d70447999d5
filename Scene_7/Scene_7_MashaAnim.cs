/*
 * Runs a character's legacy Animation component as a small state machine. The looping states are
 * "idle" and "base_dance". From base_dance, one-shot moves crossfade in and then return to
 * base_dance. Update follows each move: when its time enters the final blend window, it crossfades
 * to the next state and waits for the clip to stop, raising progress and end events along the way.
 * Pause saves every AnimationState and stops playback. Play restores that snapshot. The state
 * property is the entry point for changing state.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Scene_7
{
    public class Scene_7_MashaAnim : MonoBehaviour
    {
        /// <summary>
        /// Length, in seconds, of the window before a move's end where the crossfade back begins;
        /// Animate sets it.
        /// </summary>
        private float m_AnimBlendTime = 0f;
        private bool m_Animate = false;
        private bool m_AnimWaitEnd = false;

        /// <summary>
        /// Holds the move's name while a move plays. Because ChangeState has no case for move
        /// names, state requests are ignored until the move returns to base_dance.
        /// </summary>
        private string m_State = "idle";
        private string m_NextState = string.Empty;

        /// <summary>
        /// Duration of the crossfade into a move, and also the tail window used for its exit.
        /// </summary>
        public float m_BlendTime = 0.2f;

        /// <summary>
        /// m_AnimStart fires with the move's name when the move begins. m_AnimProgress fires every
        /// frame with the move's normalized time. m_AnimEnd fires when the move's clip stops.
        /// </summary>
        public delegate void AnimStart(string state);
        public event AnimStart m_AnimStart;

        public delegate void AnimProgress(string state, float ntime);
        public event AnimProgress m_AnimProgress;

        public delegate void AnimEnd(string state);
        public event AnimEnd m_AnimEnd;

        void Start()
        {
            // m_State already starts as "idle", so this takes the idle-to-idle branch and plays
            // idle at once.
            ChangeState("idle");

            string[] moves = new string[11] { "full_1", "full_2", "full_3",
                "move_1", "move_2", "move_3", "move_4", "move_5", "move_6", "move_7", "move_8"};

            foreach (var move in moves)
            {
                // Moves use layer 10, above the default layer 0 where idle and base_dance play.
                // Crossfading a move then stops nothing on layer 0, and base_dance shows again as
                // the move fades out.
                animation[move].layer = 10;
            }
        }

        void Update()
        {
            if (m_AnimWaitEnd)
            {
                if (m_AnimProgress != null)
                    m_AnimProgress(m_State, animation[m_State].normalizedTime);

                // The move's state becomes disabled once the move finishes or fades out. State
                // then returns to base_dance, so ChangeState accepts requests again.
                if (!animation[m_State].enabled)
                {
                    if (m_AnimEnd != null)
                        m_AnimEnd(m_State);

                    m_State = m_NextState;
                    m_AnimWaitEnd = false;
                }

            }

            if (m_Animate)
            {
                if (m_AnimProgress != null)
                    m_AnimProgress(m_State, animation[m_State].normalizedTime);

                // Times are compared in seconds. For a 2.0 s clip with a 0.2 s window, the switch
                // triggers at time 1.8 or later. At time 1.85, the fade to base_dance lasts the
                // remaining 0.15 s, so it ends together with the clip.
                if (animation[m_State].length - m_AnimBlendTime <= animation[m_State].time)
                {
                    float time_left = animation[m_State].length - animation[m_State].time;
                    animation.CrossFade(m_NextState, time_left);

                    m_Animate = false;
                    m_AnimWaitEnd = true;
                }
            }
        }

        void ChangeState(string state)
        {
            // From idle, only idle and base_dance are accepted. From base_dance, the full_* and
            // move_* moves are accepted too, and each returns to base_dance. Any other state or
            // request does nothing.
            switch (m_State)
            {
                case "idle":
                    switch (state)
                    {
                        case "idle":
                            animation.Play("idle");
                            m_State = "idle";
                            break;

                        case "base_dance":
                            animation.CrossFade("base_dance");
                            m_State = "base_dance";
                            break;
                    };
                    break;

                case "base_dance":
                    switch (state)
                    {
                        case "idle":
                            animation.CrossFade("idle");
                            m_State = "idle";
                            break;

                        case "base_dance":
                            animation.CrossFade("base_dance");
                            m_State = "base_dance";
                            break;

                        case "full_1":
                            Animate("base_dance", "full_1", "base_dance", m_BlendTime);
                            break;

                        case "full_2":
                            Animate("base_dance", "full_2", "base_dance", m_BlendTime);
                            break;

                        case "full_3":
                            Animate("base_dance", "full_3", "base_dance", m_BlendTime);
                            break;

                        case "move_1":
                            Animate("base_dance", "move_1", "base_dance", m_BlendTime);
                            break;

                        case "move_2":
                            Animate("base_dance", "move_2", "base_dance", m_BlendTime);
                            break;

                        case "move_3":
                            Animate("base_dance", "move_3", "base_dance", m_BlendTime);
                            break;

                        case "move_4":
                            Animate("base_dance", "move_4", "base_dance", m_BlendTime);
                            break;

                        case "move_5":
                            Animate("base_dance", "move_5", "base_dance", m_BlendTime);
                            break;

                        case "move_6":
                            Animate("base_dance", "move_6", "base_dance", m_BlendTime);
                            break;

                        case "move_7":
                            Animate("base_dance", "move_7", "base_dance", m_BlendTime);
                            break;

                        case "move_8":
                            Animate("base_dance", "move_8", "base_dance", m_BlendTime);
                            break;

                        default:
                            break;
                    };
                    break;
            };
        }

        void Blend(string frm, string to, float time)
        {
            m_AnimBlendTime = time;
            animation.Blend(frm, 0f, time);
            animation.Blend(to, 1f, time);
            m_State = to;
        }

        void Animate(string frm, string tru, string to, float time)
        {
            // Crossfades into the move, records its return state, and arms the tracking in Update.
            m_AnimBlendTime = time;

            if (m_AnimStart != null)
                m_AnimStart(tru);

            animation.CrossFade(tru, time);
            m_State = tru;
            m_NextState = to;
            m_Animate = true;
        }

        /// <summary>
        /// A copy of the fields that Pause reads from each AnimationState.
        /// </summary>
        private class ResumeAnimState
        {
            public string m_Name;
            public float m_Time;
            public float m_Speed;
            public float m_Weight;
            public bool m_Enabled;
            public AnimationBlendMode m_BlendMode;
            public WrapMode m_WrapMode;
        }

        private List<ResumeAnimState> m_ResumeAnimState = new List<ResumeAnimState>();

        public void Play()
        {
            // Restores each saved state by name and then clears the list, so a second Play with no
            // Pause in between restores nothing. Re-enabling the component resumes Update.
            foreach (var state in m_ResumeAnimState)
            {
                animation[state.m_Name].enabled = state.m_Enabled;
                animation[state.m_Name].time = state.m_Time;
                animation[state.m_Name].speed = state.m_Speed;
                animation[state.m_Name].weight = state.m_Weight;
                animation[state.m_Name].blendMode = state.m_BlendMode;
                animation[state.m_Name].wrapMode = state.m_WrapMode;
                animation[state.m_Name].enabled = state.m_Enabled;
            }

            m_ResumeAnimState.Clear();
            enabled = true;
        }

        public void Pause()
        {
            ResumeAnimState new_state;
            // Saves every AnimationState on the component. A repeated Pause appends another set of
            // entries, and Play applies the entries in order, so the later entries win.
            foreach (AnimationState state in animation)
            {
                new_state = new ResumeAnimState();
                new_state.m_Name = state.name;
                new_state.m_Time = state.time;
                new_state.m_Enabled = state.enabled;
                new_state.m_Speed = state.speed;
                new_state.m_Weight = state.weight;
                new_state.m_BlendMode = state.blendMode;
                new_state.m_WrapMode = state.wrapMode;

                m_ResumeAnimState.Add(new_state);
            }
            // Stop halts and rewinds all states, so the snapshot is what keeps the positions.
            // Disabling the component also stops the tracking in Update.
            animation.Stop();
            enabled = false;
        }


        public string state
        {
            get
            {
                return m_State;
            }
            set
            {
                // Assigning the current state again is skipped, so setting "idle" while idle does
                // not restart the animation.
                if (m_State != value)
                    ChangeState(value);
            }
        }
    }
}
