/*
 * A butterfly bobs up and down on a wave with its own random frequencies while the meadow is
 * visible. When it touches a collider tagged Player, it reports its score to the meadow and
 * destroys itself.
 */
using UnityEngine;

namespace Scene_4
{
public class Scene_4_Butterfly : MonoBehaviour
{
    public Scene_4_Meadow m_Meadow = null;
    private float m_Wave1 = 0.7f;
    private float m_Wave2 = 0.3f;
    public float m_MaxHeight = 20.0f;
    public int m_Score = 1;

    private void Start()
    {
        // Each butterfly picks its own two frequencies, so butterflies do not bob in step.
        m_Wave1 = Random.Range(0.3f, 1.0f);
        m_Wave2 = Random.Range(0.3f, 1.0f);
    }

    private void Update()
    {
        if (m_Meadow.visible)
        {
            Vector3 lPos = transform.localPosition;
            // The sin·cos product lies in [-1, 1], so local height stays between 0 and twice
            // m_MaxHeight, which is 0 to 40 with the default of 20.
            lPos.y = (m_MaxHeight * (1.0f + Mathf.Sin(m_Wave1 * Time.time) * Mathf.Cos(m_Wave2 * Time.time)));
            transform.localPosition = lPos;
        }
    }

    private void OnTriggerEnter(Collider cldr)
    {
        if (m_Meadow != null && cldr.tag == "Player")
        {
            m_Meadow.PickUpButterfly(m_Score, gameObject);

            Destroy(gameObject);
        }
    }
}
}
