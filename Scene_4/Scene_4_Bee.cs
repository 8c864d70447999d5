/*
 * A bee moves flat across the ground toward Masha while its meadow is visible. When it touches a
 * collider tagged Player, it reports its score to the meadow and destroys itself.
 */
using UnityEngine;

namespace Scene_4
{
public class Scene_4_Bee : MonoBehaviour
{
    public Scene_4_Meadow m_Meadow = null;
    public int m_Score = 1;
    public float m_Speed = 50.0f;

    private void Update()
    {
        if (m_Meadow != null && m_Meadow.visible)
        {
            // Height is zeroed before normalizing, so the bee keeps its own height and turns only
            // about the vertical axis, moving m_Speed units per second.
            Vector3 vector = m_Meadow.m_Masha.transform.position - transform.position;
            vector.y = 0.0f;
            vector.Normalize();

            transform.rotation = Quaternion.LookRotation(vector, Vector3.up);
            transform.position += vector * Time.deltaTime * m_Speed;
        }
    }

    private void OnTriggerEnter(Collider cldr)
    {
        if (m_Meadow != null && cldr.tag == "Player")
        {
            // The meadow is notified before Destroy because PickUpBee reads this object's position
            // to place the particles.
            m_Meadow.PickUpBee(m_Score, gameObject);

            Destroy(gameObject);
        }
    }
}
}
