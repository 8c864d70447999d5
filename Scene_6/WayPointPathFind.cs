/*
 * Plans a route between two free points over waypoint transforms. FindPath snaps both points to
 * their nearest waypoints with Nearest, finds the shortest chain of waypoints that lie closer than
 * m_LinkDistance to each other, and walks the predecessor links back into a point list. When no
 * chain exists it returns start and end alone. Test runs FindPath on the two test points and logs
 * the result.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Scene_6
{
    public class WayPointPathFind : MonoBehaviour
    {
        public Transform[] m_WayPoints;
        public float m_LinkDistance = 10f;      // two waypoints closer than this are linked

        public Vector3 m_TestStart = Vector3.zero;
        public Vector3 m_TestEnd = Vector3.zero;

        public void Test()
        {
            string s = "WayPointPathFind:";
            foreach( Vector3 v in FindPath( m_TestStart, m_TestEnd ) )
            {
                s += " " + v;
            }
            Debug.Log( s );
        }

        /// <summary>
        /// Scans linearly by squared distance, which ranks points the same way as distance without
        /// a square root. On a tie the lower index is kept. Index 0 is read without a check, so
        /// FindPath tests for an empty array first.
        /// </summary>
        private int Nearest( Vector3 p )
        {
            int best = 0;
            for( int i = 1; i < m_WayPoints.Length; ++i )
            {
                if( (m_WayPoints[ i ].position - p).sqrMagnitude < (m_WayPoints[ best ].position - p).sqrMagnitude ) best = i;
            }
            return best;
        }

        // start -> its nearest waypoint -> shortest way over linked waypoints (Dijkstra) -> end's nearest waypoint -> end
        public Vector3[] FindPath( Vector3 start, Vector3 end )
        {
            if( m_WayPoints == null || m_WayPoints.Length == 0 ) return new Vector3[] { start, end };

            int n = m_WayPoints.Length;
            int first = Nearest( start );
            int last = Nearest( end );
            float[] dist = new float[ n ];
            int[] prev = new int[ n ];
            for( int i = 0; i < n; ++i )
            {
                dist[ i ] = float.MaxValue;
                prev[ i ] = -1;
            }
            dist[ first ] = 0f;

            // A waypoint is queued again each time its distance drops. Stale entries are still
            // dequeued and expanded, but they cannot lower any distance further.
            PriorQueue<int, float> queue = new PriorQueue<int, float>();
            queue.Enqueue( first, 0f );
            while( queue.Count > 0 )
            {
                int i = queue.Dequeue();
                if( i == last ) break;

                for( int j = 0; j < n; ++j )
                {
                    // Links are not stored: distances are recomputed from current positions on
                    // every expansion. The test is strict, so a pair exactly m_LinkDistance apart
                    // is not linked.
                    float d = (m_WayPoints[ j ].position - m_WayPoints[ i ].position).magnitude;
                    if( j != i && d < m_LinkDistance && dist[ i ] + d < dist[ j ] )
                    {
                        dist[ j ] = dist[ i ] + d;
                        prev[ j ] = i;
                        queue.Enqueue( j, dist[ j ] );
                    }
                }
            }

            // prev[last] stays -1 when last was never reached, which gives the straight start-end
            // pair. When both points snap to the same waypoint, last equals first and the path
            // passes through that single waypoint.
            if( prev[ last ] < 0 && last != first ) return new Vector3[] { start, end };

            List<Vector3> path = new List<Vector3>();
            path.Add( end );
            // first keeps prev -1, since its distance of 0 can never be beaten, and that ends the
            // walk. Inserting at the front turns the chain into start-to-end order. Example: with
            // link distance 10, waypoints A(1,0,0) and B(5,0,0), start (0,0,0) and end (6,0,0)
            // give start, A, B, end.
            for( int i = last; i >= 0; i = prev[ i ] )
            {
                // Skips a waypoint equal to the current front point, so an end that lies on a
                // waypoint is not listed twice.
                if( m_WayPoints[ i ].position != path[ 0 ] ) path.Insert( 0, m_WayPoints[ i ].position );
            }
            if( start != path[ 0 ] ) path.Insert( 0, start );
            return path.ToArray();
        }
    }
}
