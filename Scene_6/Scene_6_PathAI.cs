/*
 * Runs a hide-and-seek loop for a character. A hiding node is chosen relative to the camera, and a
 * WayPointPathFind path becomes a spline that the character walks. The character then waits while
 * the camera is upright, close enough and on the node's detection side, which shows the find
 * frame. An external MashaTap call in that window enters Detection, and 1.2 seconds later a new
 * path starts from the last hiding point. Each frame also reports camera tilt to
 * Scene_6_Controller and grows four scenery objects after each enable.
 */
using UnityEngine;

namespace Scene_6
{
    public class Scene_6_PathAI : MonoBehaviour
    {
        public WayPointPathFind m_WayPointPathFind;
        public Scene_6_Anim m_ASC;
        public Transform[] m_BaseNodes0;
        public Transform[] m_BaseNodes1;
        public Transform[] m_BaseNodes2;
        public Transform[] m_BaseNodes3;
        public AudioSource m_DetectSound;
        public AudioSource m_WrongSound;
        public AudioSource m_HelloSound;
        public GameObject m_ScaleObject1;
        public GameObject m_ScaleObject2;
        public GameObject m_ScaleObject3;
        public GameObject m_ScaleObject4;
        public Renderer m_MashaRenderer;

        /// <summary>
        /// Update moves Idle to Pathfinding to Walk to Hide to WaitDetection; only MashaTap moves
        /// WaitDetection to Detection, which returns to Pathfinding.
        /// </summary>
        private enum State
        {
            Idle = 0,
            Pathfinding = 1,
            Walk = 2,
            Hide = 3,
            WaitDetection = 4,
            Detection = 5,
        }

        private BaseSpline.SplineIterator m_SplineIterator = null;
        private UniSpline m_Spline = new UniSpline();

        private State m_State = State.Idle;
        /// <summary>
        /// Start of the next path: zero on the first search, then the spot where the last walk
        /// ended.
        /// </summary>
        private Vector3 m_Position = Vector3.zero;

        private float m_CamYAngle = 0.0f;
        /// <summary>
        /// Shared by Hide and Detection; Hide resets it on leaving, so Detection starts counting
        /// from zero.
        /// </summary>
        private float m_Timer = 0f;
        private float m_HelloTimer = 0f;

        private float m_AnimScaleTimer1 = 0f;
        private float m_AnimScaleTimer2 = 0f;
        private float m_AnimScaleTimer3 = 0f;
        private float m_AnimScaleTimer4 = 0f;

        private int m_HideIndex = 0;
        private GameObject m_Camera;

        /// <summary>
        /// Horizontal direction of the chosen hiding side, set in GetPlaceToHide and compared with
        /// the camera direction in WaitDetection.
        /// </summary>
        private Vector3 m_DetectNormal = Vector3.zero;

        private bool m_AnimScale1 = false;
        private bool m_AnimScale2 = false;
        private bool m_AnimScale3 = false;
        private bool m_AnimScale4 = false;

        /// <summary>
        /// Set on each upright WaitDetection frame by the detection test; MashaTap reads and clears
        /// it.
        /// </summary>
        private bool m_MashaDetected = false;

        public float m_DetectDistance = 10f;

        private Vector3 m_MaxScale1 = Vector3.one;
        private Vector3 m_MaxScale2 = Vector3.one;
        private Vector3 m_MaxScale3 = Vector3.one;
        private Vector3 m_MaxScale4 = Vector3.one;
        private Vector3 m_MinScale1 = Vector3.one;
        private Vector3 m_MinScale2 = Vector3.one;
        private Vector3 m_MinScale3 = Vector3.one;
        private Vector3 m_MinScale4 = Vector3.one;

        /// <summary>
        /// Hiding object picked last time; -1 lets the first pick be any of the four.
        /// </summary>
        private int m_LastObjIdx = -1;

        /// <summary>
        /// The scene's current scales become the targets. Objects 1 to 3 start flattened to 5%
        /// height and object 4 starts at 5% in every axis, so a scale of (2,2,2) starts at
        /// (2,0.1,2) or (0.1,0.1,0.1).
        /// </summary>
        private void Awake()
        {
            m_Camera = GameObject.FindGameObjectWithTag( "MainCamera" );
            m_Spline.ReparamType = BaseSpline.SplineReparamType.LinearDistance;

            m_MaxScale1 = m_ScaleObject1.transform.localScale;
            m_MaxScale2 = m_ScaleObject2.transform.localScale;
            m_MaxScale3 = m_ScaleObject3.transform.localScale;
            m_MaxScale4 = m_ScaleObject4.transform.localScale;

            m_MinScale1 = m_MaxScale1;
            m_MinScale2 = m_MaxScale2;
            m_MinScale3 = m_MaxScale3;
            m_MinScale4 = m_MaxScale4 * 0.05f;                
            m_MinScale1.y *= 0.05f;
            m_MinScale2.y *= 0.05f;
            m_MinScale3.y *= 0.05f;
        }

        /// <summary>
        /// Runs after Awake, so the minimum scales exist; every enable snaps the objects down and
        /// restarts their growth.
        /// </summary>
        private void OnEnable()
        {
            m_ScaleObject1.transform.localScale = m_MinScale1;
            m_ScaleObject2.transform.localScale = m_MinScale2;
            m_ScaleObject3.transform.localScale = m_MinScale3;
            m_ScaleObject4.transform.localScale = m_MinScale4;

            m_AnimScale1 = true;
            m_AnimScale2 = true;
            m_AnimScale3 = true;
            m_AnimScale4 = true;
        }

        /// <summary>
        /// Sorts the horizontal direction from character to camera into 90-degree sectors centred
        /// on 0, 90, 180 and 270 degrees, measured from +X toward +Z. Atan2 reads only x and z, so
        /// height is ignored. A camera along +Z gives 90 and index 1, and an exact boundary goes to
        /// the lower index.
        /// </summary>
        private int AngleToIndex1()
        {
            Vector3 d = m_Camera.transform.position - m_ASC.transform.position;
            d.Normalize();

            m_CamYAngle = Mathf.Rad2Deg * Mathf.Atan2( d.z, d.x );
            if( Mathf.Abs( Mathf.DeltaAngle( m_CamYAngle, 0.0f ) ) <= 45.0f ) return 0;
            if( Mathf.Abs( Mathf.DeltaAngle( m_CamYAngle, 90.0f ) ) <= 45.0f ) return 1;
            if( Mathf.Abs( Mathf.DeltaAngle( m_CamYAngle, 180.0f ) ) <= 45.0f ) return 2;
            return 3;
        }

        /// <summary>
        /// Same test with sectors centred on 45, 135, 225 and 315, so the boundaries lie on the
        /// axes. A camera along +X gives 0, which is 45 from both 45 and 315, and it returns 0
        /// because that check runs first.
        /// </summary>
        private int AngleToIndex2()
        {
            Vector3 d = m_Camera.transform.position - m_ASC.transform.position;
            d.Normalize();

            m_CamYAngle = Mathf.Rad2Deg * Mathf.Atan2( d.z, d.x );
            if( Mathf.Abs( Mathf.DeltaAngle( m_CamYAngle, 45.0f ) ) <= 45.0f ) return 0;
            if( Mathf.Abs( Mathf.DeltaAngle( m_CamYAngle, 135.0f ) ) <= 45.0f ) return 1;
            if( Mathf.Abs( Mathf.DeltaAngle( m_CamYAngle, 225.0f ) ) <= 45.0f ) return 2;
            return 3;
        }

        /// <summary>
        /// While the flag is set, the timer moves the scale from minscale toward maxscale by the
        /// fraction timer/time through Ease.EaseByType. Once the timer reaches time, the scale
        /// snaps to maxscale, the flag clears and the timer resets. With time 1.0, a timer of 0.25
        /// passes 0.25.
        /// </summary>
        private void UpdateAnimScale( ref bool animscale, ref float timer, float time, GameObject obj, Vector3 minscale, Vector3 maxscale, Ease.Easing ease )
        {
            if( animscale )
            {
                timer += Time.deltaTime;
                if( timer >= time )
                {
                    animscale = false;
                    timer = 0f;
                    obj.transform.localScale = maxscale;
                }
                else
                {
                    obj.transform.localScale = Ease.EaseByType( ease, minscale, maxscale, timer / time );
                }
            }
        }

        private void Update()
        {
            // The angle between this object's up and the camera's up runs from 0 to 180. At 60 or
            // less the camera counts as upright; otherwise the stop sprite is requested.
            float a = Vector3.Angle( transform.up, m_Camera.transform.up );
            bool cameraBackTh = (a >= 0f) && (a <= 60f);

            Scene_6_Controller.instance.SetStopVisible( cameraBackTh == false );

            // The different durations stagger the finishes at 0.8, 1.0, 1.4 and 1.6 seconds.
            UpdateAnimScale( ref m_AnimScale1, ref m_AnimScaleTimer1, 0.8f, m_ScaleObject1, m_MinScale1, m_MaxScale1, Ease.Easing.Hard );
            UpdateAnimScale( ref m_AnimScale2, ref m_AnimScaleTimer2, 1.0f, m_ScaleObject2, m_MinScale2, m_MaxScale2, Ease.Easing.Hard );
            UpdateAnimScale( ref m_AnimScale3, ref m_AnimScaleTimer3, 1.4f, m_ScaleObject3, m_MinScale3, m_MaxScale3, Ease.Easing.Hard );
            UpdateAnimScale( ref m_AnimScale4, ref m_AnimScaleTimer4, 1.6f, m_ScaleObject4, m_MinScale4, m_MaxScale4, Ease.Easing.Hard );

            switch( m_State )
            {
                case State.Idle:
                {
                    m_State = State.Pathfinding;
                    break;
                }
                case State.Pathfinding:
                {
                    FindPath();
                    break;
                }
                case State.Walk:
                {
                    float t;
                    // The first and last quarters of the path walk with factor 2, and the middle
                    // half runs with 4, so a run frame advances the iterator twice as far.
                    float l = m_SplineIterator.GetOffsetPercent();
                    if( l <= 0.25f )
                    {
                        m_ASC.ChangeState( "walk" );
                        t = 2f;
                    }
                    else if( l <= 0.75f )
                    {
                        m_ASC.ChangeState( "run" );
                        t = 4f;
                    }
                    else
                    {
                        m_ASC.ChangeState( "walk" );
                        t = 2f;
                    }
                    m_SplineIterator.Iterate( t * Time.deltaTime );

                    // At the end the final pose is applied once more, the iterator is dropped, and
                    // the end point is kept as the next start.
                    if( m_SplineIterator.IsOnceOut() )
                    {
                        m_ASC.transform.position = m_SplineIterator.GetPosition();
                        m_ASC.transform.localRotation = Quaternion.LookRotation( m_SplineIterator.GetTangent(), Vector3.up );

                        m_State = State.Hide;
                        m_ASC.ChangeState( "hide" );

                        Scene_6_Controller.instance.SetStateText( "Тут не найдут!" );

                        m_Position = m_ASC.transform.position;
                        m_SplineIterator = null;
                    }
                    else
                    {
                        m_ASC.transform.position = m_SplineIterator.GetPosition();
                        m_ASC.transform.localRotation = Quaternion.LookRotation( m_SplineIterator.GetTangent(), Vector3.up );
                    }
                    break;
                }
                case State.Hide:
                {
                    m_Timer += Time.deltaTime;
                    if( m_Timer >= 1.0f )
                    {
                        m_State = State.WaitDetection;

                        Scene_6_Controller.instance.SetStateText( "Найди меня!" );
                        m_Timer = 0f;
                    }
                    break;
                }
                case State.WaitDetection:
                {
                    m_ASC.ChangeState( "idle" );
                    // Nothing is tested while the camera is tilted, so the find frame and
                    // m_MashaDetected keep their last values.
                    if( cameraBackTh )
                    {
                        // The hello sound plays after each 10 seconds spent upright without a
                        // find; MashaTap resets the count.
                        m_HelloTimer += Time.deltaTime;
                        if( m_HelloTimer >= 10f )
                        {
                            m_HelloSound.Play();
                            m_HelloTimer = 0f;
                        }

                        // Only the angle test uses the camera projected to y = 0; the distance
                        // test uses its real position. With normal +X, the character at the origin
                        // and the camera at (5,3,0), the direction (1,0,0) gives 0 degrees and the
                        // distance is about 5.83, which is detected at the default 10.
                        Vector3 campos1 = m_Camera.transform.position;
                        campos1.y = 0f;

                        float angleToCamera = Vector3.Angle( m_DetectNormal, (campos1 - m_ASC.transform.position).normalized );
                        if( angleToCamera <= 80f && (m_Camera.transform.position - m_ASC.transform.position).magnitude <= m_DetectDistance )
                        {
                            Scene_6_Controller.instance.SetFindFrameVisible( true );

                            MashaBounds();
                            m_MashaDetected = true;
                        }
                        else
                        {
                            Scene_6_Controller.instance.SetFindFrameVisible( false );
                            m_MashaDetected = false;
                        }
                    }
                    break;
                }
                case State.Detection:
                {
                    m_Timer += Time.deltaTime;
                    // After 1.2 seconds of the found reaction, a new hiding place is searched.
                    if( m_Timer >= 1.2f )
                    {
                        m_State = State.Pathfinding;
                        m_Timer = 0f;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Projects the eight corners of the renderer's world bounds to screen pixels and sends
        /// their min-max rectangle to the controller. When the bounds centre has negative depth
        /// (behind the camera), nothing is sent and the frame keeps its last rectangle.
        /// </summary>
        private void MashaBounds()
        {
            Bounds b = m_MashaRenderer.bounds;
            Camera camera = m_Camera.camera;

            Vector3 center = camera.WorldToScreenPoint( b.center );
            if( center.z < 0f ) return;

            Vector3[] v = new Vector3[ 8 ];
            v[ 0 ] = camera.WorldToScreenPoint( new Vector3( b.center.x + b.extents.x, b.center.y + b.extents.y, b.center.z + b.extents.z ) );
            v[ 1 ] = camera.WorldToScreenPoint( new Vector3( b.center.x + b.extents.x, b.center.y + b.extents.y, b.center.z - b.extents.z ) );
            v[ 2 ] = camera.WorldToScreenPoint( new Vector3( b.center.x + b.extents.x, b.center.y - b.extents.y, b.center.z + b.extents.z ) );
            v[ 3 ] = camera.WorldToScreenPoint( new Vector3( b.center.x + b.extents.x, b.center.y - b.extents.y, b.center.z - b.extents.z ) );
            v[ 4 ] = camera.WorldToScreenPoint( new Vector3( b.center.x - b.extents.x, b.center.y + b.extents.y, b.center.z + b.extents.z ) );
            v[ 5 ] = camera.WorldToScreenPoint( new Vector3( b.center.x - b.extents.x, b.center.y + b.extents.y, b.center.z - b.extents.z ) );
            v[ 6 ] = camera.WorldToScreenPoint( new Vector3( b.center.x - b.extents.x, b.center.y - b.extents.y, b.center.z + b.extents.z ) );
            v[ 7 ] = camera.WorldToScreenPoint( new Vector3( b.center.x - b.extents.x, b.center.y - b.extents.y, b.center.z - b.extents.z ) );

            Vector3 min = v[ 0 ];
            Vector3 max = v[ 0 ];
            // Takes the component-wise min and max over the corners; Rect.MinMaxRect ignores the
            // depth parts.
            for( int i = 1; i < v.Length; ++i )
            {
                min = Vector3.Min( min, v[ i ] );
                max = Vector3.Max( max, v[ i ] );
            }

            Scene_6_Controller.instance.SetFindFrameRect( Rect.MinMaxRect( min.x, min.y, max.x, max.y ) );
        }

        /// <summary>
        /// Called from outside on a tap. A tap while detected plays the found reaction and enters
        /// Detection. Otherwise the wrong sound plays only when neither sound is already playing,
        /// so rapid taps do not restart it.
        /// </summary>
        public void MashaTap()
        {
            Debug.Log( "MashaTap" );

            if( m_MashaDetected )
            {
                m_ASC.ChangeState( "nashli" );
                m_DetectSound.Play();

                Scene_6_Controller.instance.SetStateText( "Ой! Нашлась!" );

                m_State = State.Detection;
                Scene_6_Controller.instance.SetFindFrameVisible( false );
                m_MashaDetected = false;
                m_HelloTimer = 0f;
                return;
            }
            else if( m_DetectSound.isPlaying == false && m_WrongSound.isPlaying == false )
            {
                m_WrongSound.Play();
            }
        }

        /// <summary>
        /// Requests a path from m_Position to a new hiding point and rebuilds the spline through
        /// its points, using the linear-distance reparameterisation set in Awake. It then takes a
        /// fresh iterator for Walk.
        /// </summary>
        private void FindPath()
        {
            Vector3 endPoint = GetPlaceToHide();
            m_WayPointPathFind.m_TestStart = m_Position;
            m_WayPointPathFind.m_TestEnd = endPoint;
            m_WayPointPathFind.Test();
            Vector3[] path = m_WayPointPathFind.FindPath( m_Position, endPoint );
            Scene_6_Controller.instance.SetStateText( "Прячусь!" );

            m_State = State.Walk;
            if( path.Length == 1 )
            {
                Debug.Log( path.Length );
            }

            m_Spline.RemoveAllPoints();
            foreach( Vector3 v in path )
            {
                m_Spline.AppendPoint( v );
            }
            m_Spline.Build();
            m_SplineIterator = m_Spline.GetIterator();
        }

        /// <summary>
        /// Picks a random hiding object other than the last one, and a side index 2 or 3 steps past
        /// the camera's AngleToIndex2 sector, so the side is never the camera's sector or the next
        /// one. For example, sector 1 plus 2 gives 3, and plus 3 gives 0. Each m_BaseNodes array
        /// needs at least four entries.
        /// </summary>
        private Vector3 GetPlaceToHide()
        {
            Vector3 pos = Vector3.zero;
            int i = AngleToIndex2();
            int objIdx = -1;
            do
            {
                // Integer Random.Range excludes its upper bound, so this yields 0 to 3 and the
                // offset below is 2 or 3.
                objIdx = Random.Range( 0, 4 );
            }
            while( objIdx == m_LastObjIdx );
            m_LastObjIdx = objIdx;

            i += Random.Range( 2, 4 );
            i %= 4;
            m_HideIndex = i;

            // Side index sets the normal: 0 is +X, 1 is +Z, 2 is -X and 3 is -Z.
            switch( i )
            {
                case 0: m_DetectNormal = Vector3.right; break;
                case 1: m_DetectNormal = Vector3.forward; break;
                case 2: m_DetectNormal = Vector3.left; break;
                case 3: m_DetectNormal = Vector3.back; break;
            }

            switch( objIdx )
            {
                case 0: return m_BaseNodes0[ i ].position;
                case 1: return m_BaseNodes1[ i ].position;
                case 2: return m_BaseNodes2[ i ].position;
                case 3: return m_BaseNodes3[ i ].position;
            }

            return pos;
        }
    }
}
