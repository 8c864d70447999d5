/*
 * Runs the meadow mini-game. Tap starts a 60-second round with one bee and three butterflies, and
 * GoTo moves Masha by turning first and then walking to a target point. Insects call PickUpBee or
 * PickUpButterfly to change the score, and each call spawns a replacement of the same kind. Update
 * advances the timer and walk state machine only while the meadow is both visible and playing.
 * When the timer hits zero, EndGame destroys the insects and picks the success or fail screen by
 * comparing the score with m_SuccessScore.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Scene_4
{
public class Scene_4_Meadow : MonoBehaviour
{
    /// <summary>
    /// GoTo moves Idle to Turn, TurnUpdate moves Turn to Walk, WalkUpdate moves Walk back to Idle,
    /// and EndGame forces Idle.
    /// </summary>
    private enum WalkState
    {
        None,
        Idle,
        Turn,
        Walk
    }

    // private variables
    private WalkState m_WalkState = WalkState.Idle;
    /// <summary>
    /// Turn duration is the turn angle divided by 180, so a 90° turn takes 0.5 s.
    /// </summary>
    private float m_TurnTime = 0.0f;
    private float m_TurnTimer = 0.0f;
    private float m_WalkTime = 0.0f;
    private float m_WalkTimer = 0.0f;
    /// <summary>
    /// Signed yaw in degrees; a positive value turns right, a negative one turns left.
    /// </summary>
    private float m_RotationAngle = 0.0f;
    private Vector3 m_StartPosition = Vector3.zero;
    private Vector3 m_EndPosition = Vector3.zero;
    private Quaternion m_StartRotation = Quaternion.identity;
    private Quaternion m_EndRotation = Quaternion.identity;
    /// <summary>
    /// Seconds left in the round, counting down from 60.
    /// </summary>
    private float m_GameTimer = 0.0f;
    private bool m_Playing = false;
    private bool m_Visible = false;
    /// <summary>
    /// Makes the start sound play only on the first Show; later shows resume the music instead.
    /// </summary>
    private bool m_StartSoundPlayed = false;
    private int m_GameScore = 0;
    /// <summary>
    /// Insects alive in the current round; used to space out new butterflies and cleared at round
    /// end.
    /// </summary>
    private List<GameObject> m_Insects = new List<GameObject>();
    /// <summary>
    /// Renderers disabled by the last Hide; null when there is nothing to restore.
    /// </summary>
    private Renderer[] m_Renderers = null;

    // public variables
    public Transform m_Parent = null;
    public GameObject m_Masha = null;
    public GameObject m_Ring = null;
    public GameObject m_PickupParticles = null;
    public GameObject m_PainParticles = null;
    public GameObject m_BeePrefab = null;
    public GameObject m_Butterfly1Prefab = null;
    public GameObject m_Butterfly2Prefab = null;
    public GameObject m_Butterfly3Prefab = null;
    public AudioSource m_Music = null;
    public AudioSource m_StartSound = null;
    public AudioSource m_WowSound = null;
    public AudioSource m_OuchSound = null;
    public int m_SuccessScore = 25;
    public float m_WalkSpeed = 10.0f;
    /// <summary>
    /// The spawn area is a rectangle centred on the world origin, with x in ±m_Width/2 and z in
    /// ±m_Length/2.
    /// </summary>
    public float m_Width = 100.0f;
    public float m_Length = 100.0f;
    /// <summary>
    /// A new butterfly must be at least m_SpawnRadius from Masha and every live insect; a bee only
    /// needs m_BeeSpawnRadius from Masha.
    /// </summary>
    public float m_SpawnRadius = 100.0f;
    public float m_BeeSpawnRadius = 400.0f;

    private void Awake()
    {
        // The ring marks the walk target and stays hidden until the first GoTo.
        m_Ring.SetActive(false);
    }

    private void Start()
    {
        walkState = WalkState.Idle;
    }

    public void Hide()
    {
        // The renderers are collected at hide time so Show re-enables exactly the ones disabled
        // here.
        m_Renderers = GetComponentsInChildren<Renderer>();
        foreach (Renderer rdr in m_Renderers)
        {
            rdr.enabled = false;
        }

        m_Visible = false;
        m_Music.Pause();
    }

    public void Show()
    {
        // Show without an earlier Hide has no stored renderers to restore.
        if (m_Renderers != null)
        {
            foreach (Renderer rdr in m_Renderers)
            {
                rdr.enabled = true;
            }
            m_Renderers = null;
        }

        m_Visible = true;

        if (!m_StartSoundPlayed)
        {
            m_StartSoundPlayed = true;
            m_StartSound.Play();
        }
        else
        {
            if (!m_Music.isPlaying)
            {
                m_Music.Play();
            }
        }

        // Before the first tap starts a round, the status label prompts the player.
        if (!m_Playing)
        {
            Scene_4_Controller.instance.ARScreenController.ShowStatusText("Прикоснись к экрану");
        }
    }

    public void Tap()
    {
        // Switches from the start sound to the music when the start sound is still playing, or
        // when the meadow is visible and the music has stopped.
        if (m_StartSound.isPlaying || (m_Visible && !m_Music.isPlaying))
        {
            m_StartSound.Stop();
            m_Music.Play();
        }

        // A tap starts a round only when none is running; steering Masha goes through GoTo.
        if (!m_Playing)
        {
            StartGame();
        }
    }

    /// <summary>
    /// Example: Masha at the origin facing +z, target (10,0,0). The angle is 90° and turns take 0.5
    /// s. The cross product's y is +1, so the turn is to the right. At the default speed of 10 the
    /// walk takes 1 s. If the target equals Masha's position, both durations are 0, and the state
    /// goes back to Idle within two frames.
    /// </summary>
    public void GoTo(Vector3 target)
    {
        m_StartPosition = m_Masha.transform.position;
        m_EndPosition = target;

        Vector3 lDeltaPos = m_EndPosition - m_StartPosition;
        m_WalkTime = (m_EndPosition - m_StartPosition).magnitude / m_WalkSpeed;
        m_WalkTimer = 0.0f;

        m_StartRotation = m_Masha.transform.rotation;

        m_RotationAngle = Vector3.Angle(m_Masha.transform.forward, lDeltaPos);
        m_TurnTime = m_RotationAngle / 180.0f;
        m_TurnTimer = 0.0f;
        if (Vector3.Cross(m_Masha.transform.forward, lDeltaPos).y < 0)
        {
            m_RotationAngle = -m_RotationAngle;
        }

        // The yaw is applied on the right, so it rotates about the up axis in Masha's own frame.
        m_EndRotation = m_StartRotation * Quaternion.AngleAxis(m_RotationAngle, Vector3.up);

        m_Ring.transform.position = m_EndPosition;
        m_Ring.SetActive(true);

        // If Masha is already turning, the setter sees no change and does not replay the turn
        // animation. The new start, end and reset timers still take effect.
        walkState = WalkState.Turn;
    }

    /// <summary>
    /// Only a real change runs ChangeWalkState, so setting the current state again fires no finish
    /// or start hooks.
    /// </summary>
    private WalkState walkState
    {
        get { return m_WalkState; }
        set
        {
            if (m_WalkState != value)
            {
                ChangeWalkState(value);
            }
        }
    }

    public void PickUpButterfly(int score, GameObject go)
    {
        // Unlike PickUpBee, the butterfly score is added without a lower clamp.
        m_GameScore += score;

        Scene_4_Controller.instance.ARScreenController.SetGameScore(m_GameScore);

        // The picked insect is removed before spawning so it is not used as a spacing point. One
        // butterfly replaces it, keeping the butterfly count unchanged.
        m_Insects.Remove(go);
        SpawnButterfly();

        m_WowSound.Play();

        m_PickupParticles.transform.position = go.transform.position;
        m_PickupParticles.particleSystem.Play();
    }

    public void PickUpBee(int score, GameObject go)
    {
        // Clamping at zero means a negative bee score cannot push the total below 0; for example,
        // a score of 2 with a bee worth -3 gives 0.
        m_GameScore += score;
        if (m_GameScore < 0)
        {
            m_GameScore = 0;
        }

        Scene_4_Controller.instance.ARScreenController.SetGameScore(m_GameScore);

        // One bee replaces the one picked up, so a round keeps a single bee.
        m_Insects.Remove(go);
        SpawnBee();

        m_OuchSound.Play();

        m_PainParticles.transform.position = go.transform.position;
        m_PainParticles.particleSystem.Play();
    }

    /// <summary>
    /// The old state's finish hook runs before the new state is stored, then the new state's start
    /// hook runs.
    /// </summary>
    private void ChangeWalkState(WalkState walkstate)
    {
        switch (m_WalkState)
        {
            case WalkState.Idle: IdleFinish(); break;
            case WalkState.Turn: TurnFinish(); break;
            case WalkState.Walk: WalkFinish(); break;
        }

        m_WalkState = walkstate;

        switch (m_WalkState)
        {
            case WalkState.Idle: IdleStart(); break;
            case WalkState.Turn: TurnStart(); break;
            case WalkState.Walk: WalkStart(); break;
        }
    }

    private void Update()
    {
        if (m_Visible && m_Playing)
        {
            m_GameTimer -= Time.deltaTime;
            // Once the timer hits zero, EndGame runs, and the rest of this frame still shows 00:00
            // and runs the Idle branch that EndGame selected.
            if (m_GameTimer <= 0.0f)
            {
                m_GameTimer = 0.0f;

                EndGame();
            }

            Scene_4_Controller.instance.ARScreenController.SetGameTimer(m_GameTimer);

            switch (m_WalkState)
            {
                case WalkState.Idle: IdleUpdate(); break;
                case WalkState.Turn: TurnUpdate(); break;
                case WalkState.Walk: WalkUpdate(); break;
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

    private void TurnStart()
    {
        // The animation direction follows the sign given to the angle in GoTo.
        if (m_RotationAngle > 0.0f)
        {
            m_Masha.animation.Play("right_turn");
        }
        else
        {
            m_Masha.animation.Play("left_turn");
        }
    }

    private void TurnUpdate()
    {
        m_TurnTimer += Time.deltaTime;
        if (m_TurnTimer < m_TurnTime)
        {
            // The fraction timer/turn time stays within [0, 1) here; the final frame snaps to the
            // end rotation.
            m_Masha.transform.rotation = Quaternion.Lerp(m_StartRotation, m_EndRotation, m_TurnTimer / m_TurnTime);
        }
        else
        {
            m_Masha.transform.rotation = m_EndRotation;

            walkState = WalkState.Walk;
        }
    }

    private void TurnFinish()
    {
    }

    private void WalkStart()
    {
        m_Masha.animation.Play("walk");
    }

    private void WalkUpdate()
    {
        m_WalkTimer += Time.deltaTime;
        if (m_WalkTimer < m_WalkTime)
        {
            // Position is interpolated linearly, so Masha walks at a constant m_WalkSpeed along
            // the straight line.
            m_Masha.transform.position = Vector3.Lerp(m_StartPosition, m_EndPosition, m_WalkTimer / m_WalkTime);
        }
        else
        {
            m_Masha.transform.position = m_EndPosition;

            m_Ring.SetActive(false);

            walkState = WalkState.Idle;
        }
    }

    private void WalkFinish()
    {
    }

    private void SpawnBee()
    {
        Vector3 lPosition = GetFreePositionBee();
        // Bees spawn at a fixed height of 0.8, facing Masha.
        lPosition.y = 0.8f;

        Quaternion lRotation = Quaternion.LookRotation(m_Masha.transform.position - lPosition, Vector3.up);

        GameObject lBeeGameObject = (GameObject)Instantiate(m_BeePrefab, lPosition, lRotation);
        lBeeGameObject.transform.parent = m_Parent;

        Scene_4_Bee lBee = lBeeGameObject.GetComponent<Scene_4_Bee>();
        lBee.m_Meadow = this;

        m_Insects.Add(lBeeGameObject);
    }

    private void SpawnButterfly()
    {
        // Random.Range(0, 100) gives integers 0–99. Thirteen of them are multiples of 8, so the
        // third prefab has about a 13% chance, and the rest split evenly between the first two.
        bool lIs1 = (Random.Range(0, 100) % 8) == 0;
        GameObject lButterflyGameObject = null;
        Vector3 lPosition = GetFreePositionButterfly();
        // The integer overload yields whole-degree headings from -180 to 179.
        Quaternion lRotation = Quaternion.AngleAxis(Random.Range(-180, 180), Vector3.up);
        if (lIs1)
        {
            lButterflyGameObject = (GameObject)Instantiate(m_Butterfly3Prefab, lPosition, lRotation);
        }
        else if ((Random.Range(0, 100) % 2) == 0)
        {
            lButterflyGameObject = (GameObject)Instantiate(m_Butterfly1Prefab, lPosition, lRotation);
        }
        else
        {
            lButterflyGameObject = (GameObject)Instantiate(m_Butterfly2Prefab, lPosition, lRotation);
        }
        lButterflyGameObject.transform.parent = m_Parent;

        Scene_4_Butterfly lButterfly = lButterflyGameObject.GetComponent<Scene_4_Butterfly>();
        lButterfly.m_Meadow = this;

        m_Insects.Add(lButterflyGameObject);
    }

    private Vector3 GetFreePositionBee()
    {
        int lAttemptCount = 0;
        Vector3 lPosition;
        bool lIsFreePosition;
        Vector3 lMashaPosition = m_Masha.transform.position;
        lMashaPosition.y = 0.0f;

        do
        {
            // (1 - 2·value) lies in [-1, 1], so the point falls inside the spawn rectangle at
            // ground height.
            lPosition = new Vector3((1.0f - 2.0f * Random.value) * 0.5f * m_Width, 0.0f, (1.0f - 2.0f * Random.value) * 0.5f * m_Length);

            // With the default 100 by 100 area and a radius of 400, no point in the area is that
            // far from Masha at the origin. The loop then ends at the attempt cap and returns its
            // 51st sample.
            if ((lMashaPosition - lPosition).magnitude < m_BeeSpawnRadius)
            {
                lIsFreePosition = false;
            }
            else
            {
                lIsFreePosition = true;
            }

            lAttemptCount++;
            if (lAttemptCount > 50)
            {
                lIsFreePosition = true;
            }
        } while (!lIsFreePosition);

        return lPosition;
    }

    private Vector3 GetFreePositionButterfly()
    {
        int lAttemptCount = 0;
        Vector3 lPosition;
        bool lIsFreePosition;
        Vector3 lInsectPosition;

        // The test points are Masha plus every live insect, all flattened to y = 0 so only ground
        // distance counts.
        List<Vector3> lTestPoints = new List<Vector3>();
        lInsectPosition = m_Masha.transform.position;
        lInsectPosition.y = 0.0f;
        lTestPoints.Add(lInsectPosition);
        for (int i = 0; i < m_Insects.Count; i++)
        {
            lInsectPosition = m_Insects[i].transform.position;
            lInsectPosition.y = 0.0f;
            lTestPoints.Add(lInsectPosition);
        }

        do
        {
            lIsFreePosition = true;
            lPosition = new Vector3((1.0f - 2.0f * Random.value) * 0.5f * m_Width, 0.0f, (1.0f - 2.0f * Random.value) * 0.5f * m_Length);

            for (int i = 0; i < lTestPoints.Count; i++)
            {
                if ((lTestPoints[i] - lPosition).magnitude < m_SpawnRadius)
                {
                    lIsFreePosition = false;
                    break;
                }
            }

            // After 51 samples the last point is accepted even if it lies closer than
            // m_SpawnRadius to something.
            lAttemptCount++;
            if (lAttemptCount > 50)
            {
                lIsFreePosition = true;
            }
        } while (!lIsFreePosition);

        return lPosition;
    }

    private void StartGame()
    {
        m_Playing = true;

        // Each round starts with Masha at the origin, turned 180° about the up axis.
        m_Masha.transform.position = Vector3.zero;
        m_Masha.transform.rotation = Quaternion.AngleAxis(180.0f, Vector3.up);
        m_GameTimer = 60.0f;
        m_GameScore = 0;

        SpawnBee();
        SpawnButterfly();
        SpawnButterfly();
        SpawnButterfly();

        Scene_4_Controller.instance.ARScreenController.ShowStatusText("Прикасайся к экрану указывая Маше путь");
    }

    /// <summary>
    /// Resets Masha, the ring, the timer, the score and both labels, but sets no m_Playing and
    /// spawns nothing. The next Tap, with m_Playing false, starts the round through StartGame.
    /// </summary>
    public void RestartGame()
    {
        m_Masha.transform.position = Vector3.zero;
        m_Masha.transform.rotation = Quaternion.AngleAxis(180.0f, Vector3.up);
        m_Ring.SetActive(false);
        m_GameTimer = 60.0f;
        m_GameScore = 0;

        Scene_4_Controller.instance.ARScreenController.SetGameTimer(m_GameTimer);
        Scene_4_Controller.instance.ARScreenController.SetGameScore(m_GameScore);
    }

    private void EndGame()
    {
        // Switching to Idle stops any turn or walk and plays the idle animation.
        walkState = WalkState.Idle;

        m_Playing = false;

        for (int i = 0; i < m_Insects.Count; i++)
        {
            Destroy(m_Insects[i]);
        }
        m_Insects.Clear();

        if (m_GameScore >= m_SuccessScore)
        {
            // The final score is handed to the success screen before the controller is told the
            // round ended.
            Scene_4_Controller.instance.SuccessResultScreen.SetGameScore(m_GameScore);

            Scene_4_Controller.instance.Meadow_SuccessGameOver();
        }
        else
        {
            Scene_4_Controller.instance.Meadow_FailGameOver();
        }
    }

    public bool visible
    {
        get { return m_Visible; }
    }

    public bool playing
    {
        get { return m_Playing; }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        // Draws the spawn rectangle one unit above the ground and a line of length m_SpawnRadius
        // for judging spacing.
        Gizmos.DrawWireCube(Vector3.up * 1.0f, new Vector3(m_Width, 0.0f, m_Length));
        Gizmos.DrawLine(Vector3.up * 1.0f, Vector3.up * 1.0f + Vector3.right * m_SpawnRadius);
    }
}
}
