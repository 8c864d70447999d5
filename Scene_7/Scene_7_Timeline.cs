/*
 * Runs a tap-along dance game against a music clip, using the music's playback time as the only
 * clock. StartTimeline parses a JSON array from a text asset into events, sorts them by position
 * in seconds, and starts the music. While playing, Update moves each pending event into an active
 * list about two seconds before its position. It then walks each active event through timed
 * states: Event_Start sets a state's time window, Event_Update interpolates visuals by progress,
 * and Event_Finish advances the state or reports the event done. Score, called with a button type,
 * credits matching active events and drives the character, sounds and status text. When not
 * playing, a light runs back and forth across six indicators.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace Scene_7
{
    /// <summary>
    /// Component that owns the timeline state; Awake needs m_Indicator1 and m_Indicator2 to hold at
    /// least three entries each, and needs the Scene_7_Controller singleton to already exist.
    /// </summary>
    public class Scene_7_Timeline : MonoBehaviour
    {
        /// <summary>
        /// Shape that LitJson maps each element of the events array onto, so the public field names
        /// must match the JSON keys pos, type and anim.
        /// </summary>
        private class JsonEvent
        {
            /// <summary>
            /// Position in seconds of music time; it is read as double and narrowed to float when
            /// the Event is built.
            /// </summary>
            public double pos;
            /// <summary>
            /// 0 and 1 are tappable button events and the only ones counted toward the maximum
            /// score; 2 and 3 are two-state animation events; any other value takes the default
            /// five-state path.
            /// </summary>
            public int type;
            /// <summary>
            /// Animation state name handed to the character when a type 2 or type 3 event reaches
            /// its position.
            /// </summary>
            public string anim;
        }

        /// <summary>
        /// Status messages shown on the AR screen; they are only changed through the
        /// statusTextState property, which shows a text only when the value changes.
        /// </summary>
        public enum StatusTextState
        {
            None,
            Start,
            First,
            Bad,
            Good,
            Excellent,
        }

        // Timeline's current status text state
        private StatusTextState m_StatusTextState = StatusTextState.None;

        /// <summary>
        /// Set only by StartTimeline and cleared only by StopTimeline; Update, Score, PauseGame and
        /// ResumeGame all branch on it.
        /// </summary>
        private bool m_Playing = false;                          // defines if timeline is playing
        private bool m_BlockPlayerAnimations = false;            // defines if we can apply "move" animations
        public Scene_7_MashaAnim m_MashaAnim = null;            // animations controller for the dancing character
        public AudioSource m_MusicAudioSource = null;           // music audio source
        public AudioSource m_RightAudioSource = null;           // positive sound audio source
        public AudioSource m_WrongAudioSource = null;           // wrong sound audio source
        /// <summary>
        /// The long move sound is played when a type 2 event reaches its position; the short one is
        /// played by type 3 events and by Score, which limits it to once every four seconds.
        /// </summary>
        public AudioSource m_LongMoveAudioSource = null;        // long masha's move sound source
        public AudioSource m_ShortMoveAudioSource = null;       // small masha's move sound source
        public AudioSource m_DanceTimeAudioSource = null;       // dance time sound source
        /// <summary>
        /// Its text must be a JSON array of objects with pos, type and anim; it is parsed again on
        /// every StartTimeline.
        /// </summary>
        public TextAsset m_EventsAsset = null;                  // events

        /// <summary>
        /// Awake copies only the first three entries into m_Indicators, while the Indicator1 update
        /// and finish methods color every entry in the array.
        /// </summary>
        public LightGlow[] m_Indicator1 = null;                 // info for "indicator1" game object
        public LightGlow[] m_Indicator2 = null;                 // info for "indicator2" game object

        /// <summary>
        /// Direction of the idle running light: true steps the index up, false steps it down.
        /// </summary>
        private bool m_RunLightDir = false;
        /// <summary>
        /// Phase of the current running-light indicator: false while it fades from black up to its
        /// colors, true while it fades back to black; the phase flips every 0.25 seconds.
        /// </summary>
        private bool m_RunLightState = false;
        /// <summary>
        /// Six indicators in a fixed order, 0 to 2 from m_Indicator1 and 3 to 5 from m_Indicator2,
        /// used by the running light and by the reset in StartTimeline.
        /// </summary>
        private LightGlow[] m_Indicators = null;

        // Timeline events
        List<Event> m_Events = new List<Event>();
        // Active timeline events
        private List<Event> m_ActiveEvents = new List<Event>();

        /// <summary>
        /// One light made of three renderers: Renderer1 and Renderer2 are tinted through the
        /// "_TintColor" property and Renderer3 through "_Color"; the attribute lets the inspector
        /// fill the arrays.
        /// </summary>
        [System.Serializable]
        public class LightGlow
        {
            public Renderer m_Renderer1;
            public Renderer m_Renderer2;
            public Renderer m_Renderer3;
            /// <summary>
            /// Lit colors the running light fades to and from; the timeline indicator animations
            /// use fixed colors set in Indicator1_Start and Indicator2_Start instead.
            /// </summary>
            public Color m_Color1;
            public Color m_Color2;
            public Color m_Color3;
        }

        // Timeline event class
        public class Event : System.IComparable<Event>
        {
            /// <summary>
            /// Seconds of music time at which the event's action is due; every state window is an
            /// offset from this value.
            /// </summary>
            public float m_Position = 0.0f;                     // positon on timeline
            public int m_Type = 0;                              // type - index
            public string m_Anim = "";                          // animation name
            public GameObject m_GameObject = null;              // event game object
            public UISprite m_Sprite = null;                    // update data
            /// <summary>
            /// Fraction from 0 to 1 of the current state, recomputed by Update each frame from
            /// music time and clamped.
            /// </summary>
            public float m_Progress = 0.0f;                     // progress of event life
            /// <summary>
            /// Current state index; types 2 and 3 use states 0 and 1, while the default path runs
            /// states 0 to 4, and Score accepts taps only in states 1 to 3.
            /// </summary>
            public int m_State = 0;                             // event life part
            public Vector3 m_StartPos = Vector3.zero;           // position in the start of event
            public Vector3 m_EndPos = Vector3.zero;             // position in the end of event
            public Vector3 m_StartScale = Vector3.one;          // scale in the start of event
            public Vector3 m_EndScale = Vector3.one;            // scale in the end of event
            /// <summary>
            /// Music-time bounds of the current state, written by Event_Start; Update finishes the
            /// state once music time passes m_StateTimeEnd.
            /// </summary>
            public float m_StateTimeStart = 0.0f;               // activation time
            public float m_StateTimeEnd = 0.0f;                 // deactivation time
            /// <summary>
            /// Divisor when progress is computed; every window set in Event_Start gives it a
            /// nonzero value.
            /// </summary>
            public float m_StateTimeLength = 0.0f;              // this life part time period
            /// <summary>
            /// Set the first time a tap credits this event, so later taps cannot score it again.
            /// </summary>
            public bool m_Scored = false;                       // actioned by user
            public float m_StartAlpha = 0.0f;                   // alpha value in the event start
            public float m_EndAlpha = 0.0f;                     // alpha value in the event end
            public Vector3 m_Btn1ScaleStart = Vector3.zero;     // scale1 value in the event start
            public Vector3 m_Btn1ScaleEnd = Vector3.zero;       // scale1 value in the event end
            public Vector3 m_Btn2ScaleStart = Vector3.zero;     // scale2 value in the event start
            public Vector3 m_Btn2ScaleEnd = Vector3.zero;       // scale2 value in the event end
            /// <summary>
            /// Indicator colors for the current state: the "0" pairs tint Renderer1 and Renderer2
            /// and the "1" pairs color Renderer3, interpolated by m_Progress.
            /// </summary>
            public Color m_Ind10Start = Color.black;            // indicator1 value0 in the event start
            public Color m_Ind10End = Color.black;              // indicator1 value0 in the event end
            public Color m_Ind20Start = Color.black;            // indicator2 value0 in the event start
            public Color m_Ind20End = Color.black;              // indicator2 value0 in the event end
            public Color m_Ind11Start = Color.black;            // indicator1 value1 in the event start
            public Color m_Ind11End = Color.black;              // indicator1 value1 in the event end
            public Color m_Ind21Start = Color.black;            // indicator2 value1 in the event start
            public Color m_Ind21End = Color.black;              // indicator2 value1 in the event end
            public Ease.Easing m_Easing = Ease.Easing.Linear;   // easing type

            /// <summary>
            /// Repeats the field initializers; the button, indicator and easing fields keep their
            /// declared defaults.
            /// </summary>
            public Event()
            {
                m_Position = 0.0f;
                m_Type = 0;
                m_Anim = "";
                m_GameObject = null;
                m_Sprite = null;
                m_Progress = 0.0f;
                m_State = 0;
                m_StartPos = Vector3.zero;
                m_EndPos = Vector3.zero;
                m_StartScale = Vector3.one;
                m_EndScale = Vector3.one;
                m_StateTimeStart = 0.0f;
                m_StateTimeEnd = 0.0f;
                m_StateTimeLength = 0.0f;
                m_Scored = false;
                m_StartAlpha = 0.0f;
                m_EndAlpha = 0.0f;
            }

            /// <summary>
            /// Used by StartTimeline with the position already narrowed to float; all timing fields
            /// start at zero until Event_Start fills them.
            /// </summary>
            public Event(float p, int t, string a)
            {
                m_Type = t;
                m_Position = p;
                m_Anim = a;
                m_GameObject = null;
                m_Sprite = null;
                m_Progress = 0.0f;
                m_State = 0;
                m_StartPos = Vector3.zero;
                m_EndPos = Vector3.zero;
                m_StartScale = Vector3.one;
                m_EndScale = Vector3.one;
                m_StateTimeStart = 0.0f;
                m_StateTimeEnd = 0.0f;
                m_StateTimeLength = 0.0f;
                m_Scored = false;
                m_StartAlpha = 0.0f;
                m_EndAlpha = 0.0f;
            }

            /// <summary>
            /// Orders events by position so List.Sort gives ascending time; the pending-event loop
            /// in Update relies on this order to stop at the first event not yet due.
            /// </summary>
            public int CompareTo(Event e)
            {
                return m_Position.CompareTo(e.m_Position);
            }
        }

        /// <summary>
        /// Taken once in Awake from the controller singleton and used for every position, score,
        /// button and icon call.
        /// </summary>
        private Scene_7_ARScreen m_ARScreenController = null;   // AR screen controller reference
        /// <summary>
        /// Music time captured by PauseGame and restored by ResumeGame.
        /// </summary>
        private float m_AudioResumeTime = 0.0f;                  // this time we paused music when we open menu
        /// <summary>
        /// Keeps Update from treating music stopped by PauseGame as music that has finished.
        /// </summary>
        private bool m_Paused = false;                           // music stopped by the menu, not finished

        /// <summary>
        /// Elapsed time of the scale-in effect, which lasts two seconds when m_ScaleAnim is set.
        /// </summary>
        private float m_ShowTimer = 0.0f;                        // object's scale timer
        /// <summary>
        /// Time into the current 0.25-second phase of the running light.
        /// </summary>
        private float m_BlinkTimer = 0.0f;                       // sequence indicator timer
        /// <summary>
        /// Seconds of playing time since Score last played the short move sound.
        /// </summary>
        private float m_MoveSoundTimer = 0.0f;
        private bool m_ScaleAnim = false;                        // show with scale animation
        private bool m_Visible = false;                          // object is visible/hidden
        /// <summary>
        /// Gathered once in Awake, so Show and Hide only toggle renderers present at that time.
        /// </summary>
        private Renderer[] m_Renderers = null;                   // childs renderers

        /// <summary>
        /// Taps credited to events, never below zero; together with m_MaxScore it sets the status
        /// text and the type 3 threshold.
        /// </summary>
        private int m_Score = 0;                                 // user's score
        /// <summary>
        /// Wrong taps since the last penalty; it is cleared only when it reaches three.
        /// </summary>
        private int m_BadCount = 0;                              // count of bad clicks
        /// <summary>
        /// Number of type 0 and type 1 events in the asset, counted in StartTimeline.
        /// </summary>
        private int m_MaxScore = 0;                              // maximum score
        /// <summary>
        /// Index into m_Indicators of the running-light indicator, kept within 0 to 5 by the bounce
        /// logic.
        /// </summary>
        private int m_RunLight = 0;

        // Awake is called when the script instance is being loaded
        void Awake()
        {
            // Init variables
            m_Renderers = GetComponentsInChildren<Renderer>();
            // The singleton must be assigned before this Awake runs, or this access fails.
            m_ARScreenController = Scene_7_Controller.instance.ARScreenController;

            // Set up indicators
            m_Indicators = new LightGlow[6];
            // Fixed indexes 0 to 2 of each inspector array; fewer than three entries makes Awake
            // throw.
            m_Indicators[0] = m_Indicator1[0];
            m_Indicators[1] = m_Indicator1[1];
            m_Indicators[2] = m_Indicator1[2];
            m_Indicators[3] = m_Indicator2[0];
            m_Indicators[4] = m_Indicator2[1];
            m_Indicators[5] = m_Indicator2[2];
        }

        // Hide the object
        public void Hide()
        {
            // Make object invisible
            foreach (Renderer rend in m_Renderers)
                rend.enabled = false;

            // Cleared here so Update does nothing while the object is hidden.
            m_Visible = false;
        }

        // Show the object
        public void Show()
        {
            // Make object visible
            foreach (Renderer rend in m_Renderers)
                rend.enabled = true;

            // Set here so Update runs the scale effect, the timeline or the running light.
            m_Visible = true;
        }

        // Update is called once per frame
        void Update()
        {
            // Nothing below runs while hidden: not the timeline, the stop-on-end check or the
            // Shift-key taps.
            if (m_Visible)
            {
                // Show scale animation
                if (m_ScaleAnim)
                {
                    // Update time
                    m_ShowTimer += Time.deltaTime;

                    // Check time
                    if (m_ShowTimer >= 2.0f)
                    {
                        // Stop animation
                        m_ScaleAnim = false;

                        // Set up scale
                        transform.localScale = Vector3.one;
                    }
                    else
                    {
                        // Scales from 0.05 up to 1 with a back-out ease; multiplying by 0.5 maps
                        // the two-second timer onto 0 to 1, so at 1 second the ease is halfway.
                        transform.localScale = Ease.EaseByType(Ease.Easing.BackOut, 0.05f * Vector3.one, Vector3.one, m_ShowTimer * 0.5f);
                    }
                }
                else
                {
                    // Check if timeline playing and music finished
                    if (m_Playing == true && m_Paused == false && m_MusicAudioSource.isPlaying == false)
                    {
                        // Ends the timeline when the clip stops by itself; without the pause
                        // check, the Stop in PauseGame would look like the clip ending.
                        StopTimeline();
                    }

                    // Playing
                    if (m_Playing == true)
                    {
                        // Update move sound timer
                        m_MoveSoundTimer += Time.deltaTime;

                        // Set current time
                        m_ARScreenController.SetPosition(m_MusicAudioSource.time / m_MusicAudioSource.clip.length);

                        // Events Logic
                        {
                            // Events search
                            for (int i = 0; i < m_Events.Count; )
                            {
                                // Event position range
                                if (m_MusicAudioSource.time >= m_Events[i].m_Position - 2.0f && m_MusicAudioSource.time <= m_Events[i].m_Position)
                                {
                                    // Start event
                                    Event_Start(m_Events[i]);

                                    // Add then RemoveAt at the same index without advancing i, so
                                    // the next pending event slides into slot i; an event becomes
                                    // active once music time is within two seconds before its
                                    // position, e.g. position 10 activates between 8 and 10
                                    // seconds, and an event whose position has already passed also
                                    // stops the loop.
                                    m_ActiveEvents.Add(m_Events[i]);
                                    m_Events.RemoveAt(i);
                                }
                                else
                                {
                                    // If list sorted we can break loop
                                    break;
                                }
                            }

                            // Active events logic
                            for (int i = 0; i < m_ActiveEvents.Count; )
                            {
                                // Event finished
                                if (m_MusicAudioSource.time > m_ActiveEvents[i].m_StateTimeEnd)
                                {
                                    // Finish event
                                    if (Event_Finish(m_ActiveEvents[i]) == true)
                                    {
                                        // Delete event if it is finished
                                        m_ActiveEvents.RemoveAt(i);
                                    }
                                    else
                                    {
                                        // If not start the next event state
                                        Event_Start(m_ActiveEvents[i]);
                                    }
                                }
                                else
                                {
                                    // Update event progress
                                    m_ActiveEvents[i].m_Progress = Mathf.Clamp01((m_MusicAudioSource.time - m_ActiveEvents[i].m_StateTimeStart) / m_ActiveEvents[i].m_StateTimeLength);

                                    // Event update
                                    Event_Update(m_ActiveEvents[i]);

                                    // To next event
                                    i++;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Assigned every idle frame, but the setter acts only on change, so the
                        // start text is shown once after the timeline stops.
                        statusTextState = StatusTextState.Start;


                        // Update delay tiemr
                        m_BlinkTimer += Time.deltaTime;


                        // Blink logic
                        if (m_BlinkTimer >= 0.25f)
                        {
                            // Each indicator fades in for 0.25 seconds and out for 0.25 seconds,
                            // then is forced to black and the index moves; past either end the
                            // direction flips and the index jumps to the inner neighbour, so from
                            // 0 going down the sequence runs 0, 1, 2, 3, 4, 5, 4, 3, 2, 1, 0, 1
                            // without repeating an end.
                            if (true == m_RunLightState)
                            {
                                m_Indicators[m_RunLight].m_Renderer1.material.SetColor("_TintColor", new Color(0.0f, 0.0f, 0.0f, 1.0f));
                                m_Indicators[m_RunLight].m_Renderer2.material.SetColor("_TintColor", new Color(0.0f, 0.0f, 0.0f, 1.0f));
                                m_Indicators[m_RunLight].m_Renderer3.material.SetColor("_Color", new Color(0.0f, 0.0f, 0.0f, 1.0f));


                                m_RunLightState = false;


                                if (true == m_RunLightDir)
                                    m_RunLight++;
                                else
                                    m_RunLight--;


                                if (m_RunLight > 5)
                                {
                                    m_RunLightDir = !m_RunLightDir;

                                    m_RunLight = 4;
                                }

                                if (m_RunLight < 0)
                                {
                                    m_RunLightDir = !m_RunLightDir;

                                    m_RunLight = 1;
                                }

                            }
                            else
                                m_RunLightState = true;


                            m_BlinkTimer = 0.0f;
                        }
                        else
                        {
                            // Multiplying by 4 maps the 0.25-second phase onto 0 to 1; for
                            // example, 0.1 seconds gives 0.4 of the way between black and the
                            // indicator's colors.
                            float progress = m_BlinkTimer * 4.0f;


                            if (true == m_RunLightState)
                            {
                                m_Indicators[m_RunLight].m_Renderer1.material.SetColor("_TintColor", Color.Lerp(m_Indicators[m_RunLight].m_Color1, new Color(0.0f, 0.0f, 0.0f, 1.0f), progress));
                                m_Indicators[m_RunLight].m_Renderer2.material.SetColor("_TintColor", Color.Lerp(m_Indicators[m_RunLight].m_Color2, new Color(0.0f, 0.0f, 0.0f, 1.0f), progress));
                                m_Indicators[m_RunLight].m_Renderer3.material.SetColor("_Color", Color.Lerp(m_Indicators[m_RunLight].m_Color3, new Color(0.0f, 0.0f, 0.0f, 1.0f), progress));
                            }
                            else
                            {
                                m_Indicators[m_RunLight].m_Renderer1.material.SetColor("_TintColor", Color.Lerp(new Color(0.0f, 0.0f, 0.0f, 1.0f), m_Indicators[m_RunLight].m_Color1, progress));
                                m_Indicators[m_RunLight].m_Renderer2.material.SetColor("_TintColor", Color.Lerp(new Color(0.0f, 0.0f, 0.0f, 1.0f), m_Indicators[m_RunLight].m_Color2, progress));
                                m_Indicators[m_RunLight].m_Renderer3.material.SetColor("_Color", Color.Lerp(new Color(0.0f, 0.0f, 0.0f, 1.0f), m_Indicators[m_RunLight].m_Color3, progress));
                            }
                        }
                    }

                    // Temp controll
                    if (Input.GetKeyDown(KeyCode.LeftShift) == true)
                    {
                        Score(0);
                    }

                    // Temp controll
                    if (Input.GetKeyDown(KeyCode.RightShift) == true)
                    {
                        Score(1);
                    }
                }
            }
        }

        /// <summary>
        /// Lets a tap end the timeline early, but only once music time reaches 74 seconds; earlier
        /// taps do nothing here.
        /// </summary>
        public void Tap()
        {
            if (m_MusicAudioSource.time >= 74.0f)
            {
                StopTimeline();
            }
        }

        // Event start
        void Event_Start(Event e)
        {
            // Check type
            switch (e.m_Type)
            {
                // Type 2 has two 2-second windows, before and after its position, and drives no AR
                // screen animation; its effect happens in Event_Finish.
                case 2:
                    {
                        // Check state
                        switch (e.m_State)
                        {
                            // The window ends exactly at the position, so Event_Finish fires the
                            // jump when the music reaches it.
                            case 0:
                                {
                                    // Pre-jump time period
                                    e.m_StateTimeStart = e.m_Position - 2.0f;
                                    e.m_StateTimeEnd = e.m_Position;
                                    e.m_StateTimeLength = 2.0f;
                                }
                                break;

                            case 1:
                                {
                                    // Post-jump time period
                                    e.m_StateTimeStart = e.m_Position;
                                    e.m_StateTimeEnd = e.m_Position + 2.0f;
                                    e.m_StateTimeLength = 2.0f;
                                }
                                break;
                        }
                    }
                    break;

                // Type 3 uses the same two windows as type 2; the difference is only in what
                // Event_Finish does.
                case 3:
                    {
                        switch (e.m_State)
                        {
                            case 0:
                                {
                                    e.m_StateTimeStart = e.m_Position - 2.0f;
                                    e.m_StateTimeEnd = e.m_Position;
                                    e.m_StateTimeLength = 2.0f;
                                }
                                break;

                            case 1:
                                {
                                    e.m_StateTimeStart = e.m_Position;
                                    e.m_StateTimeEnd = e.m_Position + 2.0f;
                                    e.m_StateTimeLength = 2.0f;
                                }
                                break;
                        }
                    }
                    break;

                // Five contiguous windows totalling 4.5 seconds centred on the position; for
                // position 10 they are 7.75–9.25, 9.25–9.75, 9.75–10.25, 10.25–10.75 and
                // 10.75–12.25, so taps can score from 9.25 to 10.75.
                default:
                    {
                        // Check state
                        switch (e.m_State)
                        {
                            case 0:
                                {
                                    // This window opens 0.25 seconds before the event is
                                    // activated, so progress starts above zero: activated at 8.0
                                    // with position 10, progress is (8 − 7.75) / 1.5 ≈ 0.17.
                                    e.m_StateTimeStart = e.m_Position - 1.5f - 0.75f;
                                    e.m_StateTimeEnd = e.m_Position - 0.75f;
                                    e.m_StateTimeLength = 1.5f;
                                }
                                break;

                            case 1:
                                {
                                    e.m_StateTimeStart = e.m_Position - 0.75f;
                                    e.m_StateTimeEnd = e.m_Position - 0.25f;
                                    e.m_StateTimeLength = 0.5f;
                                }
                                break;

                            case 2:
                                {
                                    e.m_StateTimeStart = e.m_Position - 0.25f;
                                    e.m_StateTimeEnd = e.m_Position + 0.25f;
                                    e.m_StateTimeLength = 0.5f;
                                }
                                break;

                            case 3:
                                {
                                    e.m_StateTimeStart = e.m_Position + 0.25f;
                                    e.m_StateTimeEnd = e.m_Position + 0.75f;
                                    e.m_StateTimeLength = 0.5f;
                                }
                                break;

                            case 4:
                                {
                                    e.m_StateTimeStart = e.m_Position + 0.75f;
                                    e.m_StateTimeEnd = e.m_Position + 1.5f + 0.75f;
                                    e.m_StateTimeLength = 1.5f;
                                }
                                break;
                        }

                        // DanceIcon animation start
                        m_ARScreenController.DanceIcon_Start(e);

                        // If not SimpleMove
                        if (e.m_State > 0 && e.m_State < 4)
                        {
                            // Check type
                            if (e.m_Type == 0)
                            {
                                // Button1 animation start
                                m_ARScreenController.Button1_Start(e);

                                // Indicator1 animation start
                                Indicator1_Start(e);
                            }
                            else if (e.m_Type == 1)
                            {
                                // Button2 animation start
                                m_ARScreenController.Button2_Start(e);

                                // Indicator2 animation start
                                Indicator2_Start(e);
                            }
                        }
                    }
                    // Each state end equals the next state start, so when Event_Finish returns
                    // false and Event_Start runs again, the event hands over without a gap.
                    break;
            }
        }

        // Event update
        void Event_Update(Event e)
        {
            // Only types below 2 get per-frame visuals; types 2 and 3 do nothing between their
            // state changes.
            if (e.m_Type < 2)
            {
                // DanceIcon animation update
                m_ARScreenController.DanceIcon_Update(e);

                // If not SimpleMove
                if (e.m_State > 0 && e.m_State < 4)
                {
                    // Check type
                    if (e.m_Type == 0)
                    {
                        // Button1 animation update
                        m_ARScreenController.Button1_Update(e);

                        // Indicator1 animation update
                        Indicator1_Update(e);
                    }
                    else if (e.m_Type == 1)
                    {
                        // Button2 animation update
                        m_ARScreenController.Button2_Update(e);

                        // Indicator2 animation update
                        Indicator2_Update(e);
                    }
                }
            }
        }


        // Return false if event is not finished
        bool Event_Finish(Event e)
        {
            // Check type
            switch (e.m_Type)
            {
                // At the end of state 0, which is the event's position, the character plays the
                // event's animation and the long move sound; at the end of state 1 no case
                // matches, so the method returns true and the event is dropped.
                case 2:
                    // State machine
                    switch (e.m_State)
                    {
                        case 0:
                            {
                                // Start jump
                                e.m_State = 1;

                                // Play animation
                                m_MashaAnim.state = e.m_Anim;

                                // Play music
                                m_LongMoveAudioSource.Play();
                            }
                            return false;
                    }
                    break;

                case 3:
                    // State machine
                    switch (e.m_State)
                    {
                        // The animation plays only if the score is at least 90% of the maximum,
                        // e.g. 9 of 10 qualifies but 8 of 10 does not; the state still advances
                        // either way.
                        case 0:
                            {
                                // Start jump
                                e.m_State = 1;

                                // Play animation
                                if ((float)m_Score / (float)m_MaxScore >= 0.9f)
                                {
                                    m_MashaAnim.state = e.m_Anim;
                                    // Range with int bounds returns 0 to 99, half of them even, so
                                    // the short move sound plays on about half of the qualifying
                                    // events.
                                    if (UnityEngine.Random.Range(0, 100) % 2 == 0)
                                        m_ShortMoveAudioSource.Play();
                                }
                            }
                            return false;
                    }
                    break;

                // Finish callbacks run with the state that is ending, before the index is
                // advanced, so the AR screen and indicators close the state they animated.
                default:
                    {
                        // DanceIcon animation finish
                        m_ARScreenController.DanceIcon_Finish(e);

                        // If not SimpleMove
                        if (e.m_State > 0 && e.m_State < 4)
                        {
                            // Check type
                            if (e.m_Type == 0)
                            {
                                // Button1 animation finish
                                m_ARScreenController.Button1_Finish(e);

                                // Indicator1 animation finish
                                Indicator1_Finish(e);
                            }
                            else if (e.m_Type == 1)
                            {
                                // Button2 animation finish
                                m_ARScreenController.Button2_Finish(e);

                                // Indicator2 animation finish
                                Indicator2_Finish(e);
                            }
                        }

                        // Check state
                        switch (e.m_State)
                        {
                            // Each case advances one state and returns false, so the caller runs
                            // Event_Start for the next window; state 4 matches no case and falls
                            // through to return true.
                            case 0:
                                {
                                    e.m_State = 1;
                                }
                                return false;

                            case 1:
                                {
                                    e.m_State = 2;
                                }
                                return false;

                            case 2:
                                {
                                    e.m_State = 3;
                                }
                                return false;

                            case 3:
                                {
                                    e.m_State = 4;
                                }
                                return false;
                        }
                    }
                    break;
            }

            // True tells Update to remove the event from the active list.
            return true;
        }


        // Indicator1 event start
        void Indicator1_Start(Event e)
        {
            // Check state
            switch (e.m_State)
            {
                // Over states 1 to 3 the indicator fades from black to red with an orange-yellow
                // core, holds those colors, then fades back to black.
                case 1:
                    {
                        e.m_Ind10Start = new Color(0.0f, 0.0f, 0.0f, 1.0f);
                        e.m_Ind11Start = new Color(0.0f, 0.0f, 0.0f, 1.0f);
                        e.m_Ind10End = new Color(1.0f, 0.0f, 0.0f, 1.0f);
                        e.m_Ind11End = new Color(1.0f, 0.75f, 0.0f, 1.0f);
                    }
                    break;

                case 2:
                    {
                        e.m_Ind10Start = new Color(1.0f, 0.0f, 0.0f, 1.0f);
                        e.m_Ind11Start = new Color(1.0f, 0.75f, 0.0f, 1.0f);
                        e.m_Ind10End = new Color(1.0f, 0.0f, 0.0f, 1.0f);
                        e.m_Ind11End = new Color(1.0f, 0.75f, 0.0f, 1.0f);
                    }
                    break;

                case 3:
                    {
                        e.m_Ind10Start = new Color(1.0f, 0.0f, 0.0f, 1.0f);
                        e.m_Ind11Start = new Color(1.0f, 0.75f, 0.0f, 1.0f);
                        e.m_Ind10End = new Color(0.0f, 0.0f, 0.0f, 1.0f);
                        e.m_Ind11End = new Color(0.0f, 0.0f, 0.0f, 1.0f);
                    }
                    break;
            }
        }

        // Indicator1 event update
        void Indicator1_Update(Event e)
        {
            // Every entry of m_Indicator1 gets the same interpolated colors, whether or not it is
            // among the three copied into m_Indicators.
            for (int i = 0; i < m_Indicator1.Length; i++)
            {
                // Set up material color
                m_Indicator1[i].m_Renderer1.material.SetColor("_TintColor", Color.Lerp(e.m_Ind10Start, e.m_Ind10End, e.m_Progress));
                m_Indicator1[i].m_Renderer2.material.SetColor("_TintColor", Color.Lerp(e.m_Ind10Start, e.m_Ind10End, e.m_Progress));
                m_Indicator1[i].m_Renderer3.material.SetColor("_Color", Color.Lerp(e.m_Ind11Start, e.m_Ind11End, e.m_Progress));
            }
        }

        // Indicator1 event finished
        void Indicator1_Finish(Event e)
        {
            // Snaps to the end colors, so a state that ends between frames still lands exactly on
            // its final color.
            for (int i = 0; i < m_Indicator1.Length; i++)
            {
                // Set up material color
                m_Indicator1[i].m_Renderer1.material.SetColor("_TintColor", e.m_Ind10End);
                m_Indicator1[i].m_Renderer2.material.SetColor("_TintColor", e.m_Ind10End);
                m_Indicator1[i].m_Renderer3.material.SetColor("_Color", e.m_Ind11End);
            }
        }

        // Indicator2 event start
        void Indicator2_Start(Event e)
        {
            // Check state
            switch (e.m_State)
            {
                // Same fade-in, hold and fade-out as Indicator1_Start, but with green and
                // yellow-green colors.
                case 1:
                    {
                        e.m_Ind20Start = new Color(0.0f, 0.0f, 0.0f, 1.0f);
                        e.m_Ind21Start = new Color(0.0f, 0.0f, 0.0f, 1.0f);
                        e.m_Ind20End = new Color(0.0f, 1.0f, 0.0f, 1.0f);
                        e.m_Ind21End = new Color(0.75f, 1.0f, 0.0f, 1.0f);
                    }
                    break;

                case 2:
                    {
                        e.m_Ind20Start = new Color(0.0f, 1.0f, 0.0f, 1.0f);
                        e.m_Ind21Start = new Color(0.75f, 1.0f, 0.0f, 1.0f);
                        e.m_Ind20End = new Color(0.0f, 1.0f, 0.0f, 1.0f);
                        e.m_Ind21End = new Color(0.75f, 1.0f, 0.0f, 1.0f);
                    }
                    break;

                case 3:
                    {
                        e.m_Ind20Start = new Color(0.0f, 1.0f, 0.0f, 1.0f);
                        e.m_Ind21Start = new Color(0.75f, 1.0f, 0.0f, 1.0f);
                        e.m_Ind20End = new Color(0.0f, 0.0f, 0.0f, 1.0f);
                        e.m_Ind21End = new Color(0.0f, 0.0f, 0.0f, 1.0f);
                    }
                    break;
            }
        }

        // Indicator2 event update
        void Indicator2_Update(Event e)
        {
            // Same per-frame interpolation as Indicator1_Update, applied to every m_Indicator2
            // entry.
            for (int i = 0; i < m_Indicator2.Length; i++)
            {
                // Set up material color
                m_Indicator2[i].m_Renderer1.material.SetColor("_TintColor", Color.Lerp(e.m_Ind20Start, e.m_Ind20End, e.m_Progress));
                m_Indicator2[i].m_Renderer2.material.SetColor("_TintColor", Color.Lerp(e.m_Ind20Start, e.m_Ind20End, e.m_Progress));
                m_Indicator2[i].m_Renderer3.material.SetColor("_Color", Color.Lerp(e.m_Ind21Start, e.m_Ind21End, e.m_Progress));
            }
        }

        // Indicator2 event finished
        void Indicator2_Finish(Event e)
        {
            // Snaps every m_Indicator2 entry to the end colors when the state ends.
            for (int i = 0; i < m_Indicator2.Length; i++)
            {
                // Set up material color
                m_Indicator2[i].m_Renderer1.material.SetColor("_TintColor", e.m_Ind20End);
                m_Indicator2[i].m_Renderer2.material.SetColor("_TintColor", e.m_Ind20End);
                m_Indicator2[i].m_Renderer3.material.SetColor("_Color", e.m_Ind21End);
            }
        }

        // Start timeline
        public void StartTimeline()
        {
            // Does nothing if already playing; otherwise it rebuilds the event lists from the
            // asset.
            if (false == m_Playing)
            {
                // Clear lost events
                m_Events.Clear();
                m_ActiveEvents.Clear();

                // Reset current score data
                m_MaxScore = 0;


                JsonEvent[] evs;
                // A parse failure throws after both lists are cleared, so the timeline stays
                // stopped with no events.
                evs = JsonMapper.ToObject<JsonEvent[]>(m_EventsAsset.text);

                foreach (var ev in evs)
                {
                    m_Events.Add(new Event((float)ev.pos, ev.type, ev.anim));
                    // Only button events raise the maximum score; types 2 and 3 are timed but
                    // cannot be scored.
                    if (ev.type == 0 || ev.type == 1)
                        m_MaxScore++;
                }

                // Sort events by position
                m_Events.Sort();



                // Start music
                m_MusicAudioSource.time = 0.0f;
                // Rewinding to zero before Play makes each start begin the song from the top,
                // which matters because event positions are absolute music times.
                m_MusicAudioSource.Play();


                // Reset mode animation
                m_MashaAnim.state = "base_dance";


                // Reset current score data
                m_Score = 0;
                // Shows 0 against the new maximum before the first event arrives.
                m_ARScreenController.SetScore(m_Score, m_MaxScore);


                // Set up time
                m_ARScreenController.SetPosition(0.0f);


                // No blocked animations
                m_BlockPlayerAnimations = false;
                // Set after all setup so that from the next Update the timeline logic runs instead
                // of the running light.
                m_Playing = true;


                // Reset indicators
                for (int i = 0; i < m_Indicators.Length; i++)
                {
                    // All six indicators are blacked out, since the running light may have left
                    // one partly lit.
                    m_Indicators[i].m_Renderer1.material.SetColor("_TintColor", Color.black);
                    m_Indicators[i].m_Renderer2.material.SetColor("_TintColor", Color.black);
                    m_Indicators[i].m_Renderer3.material.SetColor("_Color", Color.black);
                }

                // Replaces the idle start text with the instruction text for the run.
                statusTextState = StatusTextState.First;
            }
        }

        // Stop timeline
        public void StopTimeline()
        {
            // Only acts while playing; score and status are left as they are, and leftover events
            // stay in the lists until the next StartTimeline clears them.
            if (m_Playing == true)
            {
                // Reset mode animation
                m_MashaAnim.state = "idle";

                // Stop music
                m_MusicAudioSource.Stop();

                // Set up time
                m_ARScreenController.SetPosition(1.0f);

                // With this cleared, Update goes back to the running light and the start status
                // text.
                m_Playing = false;
            }
        }

        // Pause
        public void PauseGame()
        {
            // Saves the music time and stops the source only while playing; the character is
            // paused in all cases.
            print("PauseGame");

            if (m_Playing == true)
            {
                m_AudioResumeTime = m_MusicAudioSource.time;
                m_MusicAudioSource.Stop();
            }

            m_MashaAnim.Pause();
            // Set even when not playing, so Update will not call StopTimeline while the menu is
            // open.
            m_Paused = true;
        }

        // Resume
        public void ResumeGame()
        {
            // Restarts the music from the saved time only while playing; the character resumes in
            // all cases.
            print("ResumeGame");

            if (m_Playing == true)
            {
                m_MusicAudioSource.time = m_AudioResumeTime;
                m_MusicAudioSource.Play();
            }

            m_MashaAnim.Play();
            // Cleared last so the finished-music check sees the source already playing again.
            m_Paused = false;
        }

        // User's score
        public void Score(int type)
        {
            // Taps outside a run are ignored entirely: no sounds, no wrong-tap count.
            if (m_Playing == true)
            {
                // Is it right click?
                bool wrongClick = true;


                // Find action-ed event
                foreach (Event e in m_ActiveEvents)
                {
                    // Check if it is not scored
                    if (e.m_Scored == false)
                    {
                        // Can score only at SimpleMove time
                        if ((e.m_State == 1 || e.m_State == 2 || e.m_State == 3) && e.m_Type == type)
                        {
                            // Increment score coutner
                            m_Score++;
                            // Every unscored active event of this type in states 1 to 3 is
                            // credited, so two overlapping events of the same type can both score
                            // from one tap.
                            m_ARScreenController.SetScore(m_Score, m_MaxScore);

                            // Action-ed
                            e.m_Scored = true;
                            wrongClick = false;
                        }

                        // For every unscored active event, matching or not (including type 2 and 3
                        // events, which are never marked scored), the character gets a new random
                        // move; Range with int bounds 0 and 2 returns 0 or 1, a 50% split.
                        if (UnityEngine.Random.Range(0, 2) % 2 == 0)
                        {
                            if (type == 0)
                            {
                                if (UnityEngine.Random.Range(0, 2) % 2 == 0)
                                    m_MashaAnim.state = "move_1";
                                else
                                    m_MashaAnim.state = "move_7";
                            }
                            else
                            {
                                if (UnityEngine.Random.Range(0, 2) % 2 == 0)
                                    m_MashaAnim.state = "move_2";
                                else
                                    m_MashaAnim.state = "move_6";
                            }
                        }
                        else
                        {
                            // Range with int bounds 0 and 4 returns 0 to 3, picking one of four
                            // moves with equal chance.
                            switch (UnityEngine.Random.Range(0, 4))
                            {
                                case 0:
                                    m_MashaAnim.state = "move_3";
                                    break;

                                case 1:
                                    m_MashaAnim.state = "move_4";
                                    break;

                                case 2:
                                    m_MashaAnim.state = "move_5";
                                    break;

                                case 3:
                                    m_MashaAnim.state = "move_8";
                                    break;
                            }
                        }

                        // Limits the short move sound to at most once every four seconds of
                        // playing time.
                        if (m_MoveSoundTimer >= 4.0f)
                        {
                            m_ShortMoveAudioSource.Play();
                            m_MoveSoundTimer = 0.0f;
                        }
                    }
                }


                // Wrong click logic
                if (wrongClick == true)
                {
                    // Play wrong click sound
                    m_WrongAudioSource.Play();

                    // Wrong clicks counter
                    m_BadCount++;

                    // Wrong click effect
                    m_ARScreenController.BadBorder();
                }
                // Correct click logic
                else
                {
                    // Play correct click sound
                    m_RightAudioSource.Play();
                }


                // Check if 3 times we clicked wrong, if so remove 1 point from user's score 
                if (m_BadCount == 3)
                {
                    // Reset wrong clicks counter
                    m_BadCount = 0;

                    // Remove any point from user score
                    m_Score--;
                    // Every third wrong tap costs one point; the counter is not cleared by correct
                    // taps or by StartTimeline, and a score already at zero stays at zero.
                    if (m_Score < 0)
                    {
                        m_Score = 0;
                    }

                    // Update score visible
                    m_ARScreenController.SetScore(m_Score, m_MaxScore);
                }


                // The ratio picks the status: with a maximum of 20, 18 gives Excellent, 10 gives
                // Good, 1 gives Bad, and 0 leaves the status unchanged.
                if ((float)m_Score / (float)m_MaxScore >= 0.9f)
                {
                    statusTextState = StatusTextState.Excellent;
                }
                else
                    if ((float)m_Score / (float)m_MaxScore >= 0.5f)
                {
                    statusTextState = StatusTextState.Good;
                }
                else
                    if ((float)m_Score / (float)m_MaxScore >= 0.05f)
                {
                    statusTextState = StatusTextState.Bad;
                }
            }
        }

        /// <summary>
        /// Setting a new value shows that value's message on the AR screen; setting the same value
        /// again does nothing, and None shows no message.
        /// </summary>
        public StatusTextState statusTextState
        {
            get 
            { 
                return m_StatusTextState; 
            }
            set
            {
                if (m_StatusTextState != value)
                {
                    m_StatusTextState = value;

                    // Fetches the screen controller from the singleton each time, not from the
                    // field cached in Awake.
                    switch (m_StatusTextState)
                    {
                        case StatusTextState.Start:
                            Scene_7_Controller.instance.ARScreenController.ShowStatusText("Давай потанцуем!");
                            break;
                        case StatusTextState.First:
                            Scene_7_Controller.instance.ARScreenController.ShowStatusText("Нажимай верные кнопки");
                            break;
                        case StatusTextState.Bad:
                            Scene_7_Controller.instance.ARScreenController.ShowStatusText("Попробуй еще раз");
                            break;
                        case StatusTextState.Good:
                            Scene_7_Controller.instance.ARScreenController.ShowStatusText("Ты можешь лучше");
                            break;
                        case StatusTextState.Excellent:
                            Scene_7_Controller.instance.ARScreenController.ShowStatusText("Это здорово!");
                            break;
                    }
                }
            }
        }

    }
}
