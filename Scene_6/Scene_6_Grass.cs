/*
 * Sways an object about a fixed local axis by the product of two sines, so the angle stays within
 * plus or minus m_MaxRotation degrees and beats irregularly. The random start time keeps instances
 * out of phase.
 */
using UnityEngine;

namespace Scene_6
{
    public class Scene_6_Grass : MonoBehaviour
    {
        private float m_Rotation = 0f;
        private float m_Timer = 0f;

        public Vector3 m_RotationAxis = Vector3.right;
        public float m_MaxRotation = 5f;
        public float m_Freq1 = 0.5f;
        public float m_Freq2 = 1.5f;

        private void Awake()
        {
            m_Timer = Random.value;
        }

        private void Update()
        {
            m_Timer += Time.deltaTime;
            // Wrapping keeps the timer below 1000 seconds.
            if( m_Timer >= 1000f ) m_Timer -= 1000f;

            m_Rotation = m_MaxRotation * Mathf.Sin( m_Freq1 * m_Timer ) * Mathf.Sin( m_Freq2 * m_Timer );
            transform.localRotation = Quaternion.AngleAxis( m_Rotation, m_RotationAxis );
        }

        private void OnDrawGizmos()
        {
            Gizmos.DrawLine( transform.position, transform.position + m_RotationAxis );
        }
    }
}
