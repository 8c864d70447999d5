/*
 * Builds page 3 (the circus) and page 4 (the meadow) from code and checks their controllers
 * through marker events, taps, keys, trigger contacts and result screens. The static Page helper
 * makes a root that stays inactive while the controller, GUIManager, a disabled AppController and
 * the screens are added, and Wire fills each unset GameObject, audio and widget field with a new
 * child, as the inspector would. Each test class's Build wires its game objects, activates the
 * root and calls OnStart; Play or Rotating then start a round. Page.Press clicks through
 * GUIManager.OnButtonClick and waits 0.4 s before the next assert.
 */
using System.Reflection;
using Scene_3;
using Scene_4;
using UnityEngine;
using Xunit;

// What every page scene holds around its game: a root built inactive with the page controller first, the GUI
// manager, screens with their controllers, and the app whose StopScene the AR back buttons reach.
public static class Page
{
    /// <summary>
    /// A marker with no GameObject, passed to the page controllers' found and lost calls.
    /// </summary>
    public static readonly BaseAppController.ImageMarkerObject Marker = new BaseAppController.ImageMarkerObject("page", null);

    public static T Root<T>() where T : Component
    {
        GameObject root = new GameObject("Page");
        // Inactive so the controller and screens are wired before anything starts; each Build
        // activates it.
        root.SetActive(false);
        T controller = root.AddComponent<T>();
        root.AddComponent<GUIManager>();
        AppController app = root.AddComponent<AppController>();
        app.enabled = false; // a page only reaches its StopScene; its Start would run the main menu
        // A screen with no controller type; HelpAndBack expects the last back to land on it.
        app.m_MainARScreen = MainScene.AppScreen(root, "MainARScreen", null);
        return controller;
    }

    public static BaseGUIScreen Screen(Component page, System.Type controller)
    {
        // The screen is named after its controller type, and its controller's fields are wired at
        // once.
        BaseGUIScreen screen = MainScene.AppScreen(page.gameObject, controller.Name, controller);
        Wire(screen.m_GUIController);
        return screen;
    }

    // As the inspector does: each unset GameObject(s), widget or audio field gets a child (audio: a 1 s clip).
    public static void Wire(MonoBehaviour script)
    {
        foreach (FieldInfo f in script.GetType().GetFields())
        {
            System.Type t = f.FieldType;
            // Only null fields are filled, so values a test sets before calling Wire are kept;
            // widget subclasses cover labels.
            if (f.GetValue(script) == null && (t == typeof(GameObject) || t == typeof(GameObject[]) || t == typeof(AudioSource) || t.IsSubclassOf(typeof(UIWidget))))
            {
                GameObject go = MainScene.Child(script.gameObject, f.Name);
                // A GameObject field gets the child itself, an array field a one-element array
                // holding it, and any other field the component of its type added to it.
                f.SetValue(script, t == typeof(GameObject) ? go : t == typeof(GameObject[]) ? new GameObject[] { go } : (object)go.AddComponent(t));
                if (t == typeof(AudioSource))
                {
                    // Each audio field gets a 1 s clip named after the field, so isPlaying can be
                    // checked.
                    go.audio.clip = new AudioClip(f.Name, 1f);
                }
            }
        }
    }

    public static T Add<T>(GameObject parent, string name) where T : Component
    {
        return MainScene.Child(parent, name).AddComponent<T>();
    }

    // A model with a renderer and one-second clips.
    public static GameObject Animated(GameObject parent, string name, params string[] clips)
    {
        Animation a = Add<Animation>(parent, name);
        foreach (string clip in clips)
        {
            a.AddClip(new AnimationClip(clip, 1f), clip);
        }
        a.gameObject.AddComponent<Renderer>();
        return a.gameObject;
    }

    public static BaseGUIScreen Current
    {
        get { return GUIManager.instance.currentScreen; }
    }

    public static void Press(string button)
    {
        GUIManager.instance.OnButtonClick(button);
        // The 0.4 s wait lets the screen switch finish before Current is read.
        Frame.Seconds(0.4f);
    }

    public static void HelpAndBack(BaseGUIScreen ar, BaseGUIScreen help)
    {
        Press("help");
        Assert.Same(help, Current);
        Press("back");
        Assert.Same(ar, Current);
        // A second back, from the AR screen, leaves the page for the app's main AR screen, reached
        // through AppController.instance.
        Press("back");
        Assert.Same(AppController.instance.m_MainARScreen, Current);
        Frame.NoExceptions();
    }
}

public class Scene3Tests
{
    Scene_3_Controller c;
    Scene_3_Circus circus;
    Scene_3_ARScreen ar;
    GameObject masha, rope, ball, player;

    void Build()
    {
        c = Page.Root<Scene_3_Controller>();
        c.m_ARScreen = Page.Screen(c, typeof(Scene_3_ARScreen));
        c.m_HelpScreen = Page.Screen(c, typeof(Scene_3_HelpScreen));
        c.m_ResultScreen = Page.Screen(c, typeof(Scene_3_ResultScreen));
        ar = c.ARScreenController;
        GameObject game = MainScene.Child(c.gameObject, "Circus");
        c.m_Circus = circus = game.AddComponent<Scene_3_Circus>();
        // The tests expect these clips to play: take_rope, rotate_rope and drop_rope on Masha, and
        // take, rotate and drop on the rope.
        circus.m_Masha = masha = Page.Animated(game, "Masha", "idle", "take_rope", "rotate_rope", "drop_rope");
        circus.m_Rope = rope = Page.Animated(game, "Rope", "take", "rotate", "drop");
        circus.m_Ball1 = ball = Page.Animated(game, "Ball1", "jump_ball_01");
        circus.m_Ball2 = Page.Animated(game, "Ball2", "jump_ball_06");
        // Wire runs after the models are set, so only the sounds, labels and other fields still
        // null get children.
        Page.Wire(circus);
        Scene_3_Ball_1 trigger = ball.AddComponent<Scene_3_Ball_1>();
        trigger.m_Circus = circus;
        // Layer 8 is the only layer in the trigger's mask; Touch tries layer 0 and layer 8 to
        // check the filter.
        trigger.m_ColliderLayerMask = 1 << 8;
        // The trigger collider is on Ball1, the object Touch moves the player onto.
        ball.AddComponent<BoxCollider>().isTrigger = true;
        player = MainScene.Child(c.gameObject, "Player");
        player.AddComponent<BoxCollider>();
        c.gameObject.SetActive(true);
        c.OnStart();
        Frame.Seconds(0.4f);
    }

    void Rotating()
    {
        c.OnImageMarkerFound(Page.Marker);
        c.OnShortTap(Vector2.zero);
        // By 2 s after the tap, the take clips (1 s) have given way to rotation.
        Frame.Seconds(2f);
    }

    // the collider leaves the ball and comes back: one trigger enter
    void Touch(int layer, string tag)
    {
        player.layer = layer;
        player.tag = tag;
        // Moved 10 units away first, so moving back onto the ball counts as a new enter.
        player.transform.position = 10f * Vector3.right;
        Frame.Run(1);
        player.transform.position = ball.transform.position;
        Frame.Run(1);
    }

    [Fact]
    public void MarkerFound_ShowsCircus_PlaysStartSound_AsksForATap()
    {
        Host.Reset();
        Build();
        // Hidden until the marker is found.
        Assert.False(masha.renderer.enabled);
        c.OnImageMarkerFound(Page.Marker);
        Assert.True(masha.renderer.enabled && rope.renderer.enabled);
        Assert.True(circus.m_StartSound.isPlaying);
        // The status text shown before the first tap; the restart check expects the same text
        // back.
        Assert.Equal("Прикоснись к экрану", ar.m_StatusLabel.text);
        // The target frame is inactive while the marker is tracked; the lost test expects it
        // active again.
        Assert.False(ar.m_TargetFrameParent.activeSelf);
    }

    [Fact]
    public void Tap_TakesAndTurnsTheRope_TimerCounts_RotationSpeedsUp()
    {
        Host.Reset();
        Build();
        c.OnImageMarkerFound(Page.Marker);
        c.OnShortTap(Vector2.zero);
        Assert.True(circus.m_Music.isPlaying);
        Assert.True(masha.animation.IsPlaying("take_rope") && rope.animation.IsPlaying("take"));
        Assert.Equal("Подбрасывай мячи вверх", ar.m_StatusLabel.text);
        // take is a 1 s clip, so by 1.2 s rotate_rope and rotate are playing.
        Frame.Seconds(1.2f);
        Assert.True(masha.animation.IsPlaying("rotate_rope") && rope.animation.IsPlaying("rotate"));
        // The rotation speed is read as rotation starts and compared after 3 s more, so it must
        // rise over the round.
        float speed = masha.animation["rotate_rope"].speed;
        Frame.Seconds(3f);
        // The label holds plain seconds; 4.2 s of frames after the tap it must lie between 3 and
        // 3.5.
        Assert.InRange(float.Parse(ar.m_GameTimerLabel.text), 3f, 3.5f);
        Assert.True(masha.animation["rotate_rope"].speed > speed);
        Assert.True(ball.animation["jump_ball_01"].speed > circus.m_MinJumpAnimSpeed);
        Assert.NotEqual(Quaternion.identity, rope.transform.localRotation);
    }

    [Fact]
    public void BallMeetsThePlayer_DropsRope_ResultShowsTime_RestartResets()
    {
        Host.Reset();
        Build();
        Rotating();
        // Layer 0 with the Player tag and layer 8 untagged both leave the rope alone; only layer 8
        // with Player drops it.
        Touch(0, "Player");
        Touch(8, "Untagged");
        Assert.False(masha.animation.IsPlaying("drop_rope"));
        Touch(8, "Player");
        Assert.True(masha.animation.IsPlaying("drop_rope") && rope.animation.IsPlaying("drop"));
        Assert.True(circus.m_GameOverSound.isPlaying);
        // 0.4 s after the drop the result screen shows, carrying the same timer text as the AR
        // screen.
        Frame.Seconds(0.4f);
        Assert.Same(c.m_ResultScreen, Page.Current);
        string time = c.ResultScreen.m_GameTimerLabel.text;
        Assert.Equal(ar.m_GameTimerLabel.text, time);
        Assert.True(float.Parse(time) > 0.5f);

        // restart returns to the AR screen with timer 0, the pre-tap text and the rotation speed
        // back at m_MinRotationAnimSpeed.
        Page.Press("restart");
        Assert.Same(c.m_ARScreen, Page.Current);
        Assert.Equal(0f, float.Parse(ar.m_GameTimerLabel.text));
        Assert.Equal("Прикоснись к экрану", ar.m_StatusLabel.text);
        Assert.Equal(circus.m_MinRotationAnimSpeed, masha.animation["rotate_rope"].speed);
        Frame.NoExceptions();
    }

    [Fact]
    public void SpaceKey_StartsAndEndsAGame()
    {
        Host.Reset();
        Build();
        c.OnImageMarkerFound(Page.Marker);
        // Space acts as the start tap, and 1.5 s later as the contact that ends the game.
        Space();
        Assert.True(masha.animation.IsPlaying("take_rope"));
        Frame.Seconds(1.5f);
        Space();
        Assert.True(masha.animation.IsPlaying("drop_rope"));
        Assert.Same(c.m_ResultScreen, Page.Current);
    }

    static void Space()
    {
        // Held for one frame and released for one, so it reads as a single press.
        Input.SetKey(KeyCode.Space, true);
        Frame.Run(1);
        Input.SetKey(KeyCode.Space, false);
        Frame.Run(1);
    }

    [Fact]
    public void MarkerLost_HidesCircus_PausesMusicAndGame_FoundResumes()
    {
        Host.Reset();
        Build();
        Rotating();
        c.OnImageMarkerLost(Page.Marker);
        // The timer text is read right after the loss; it must stay unchanged through 1 s hidden
        // and move again once found.
        string time = ar.m_GameTimerLabel.text;
        Frame.Seconds(1f);
        Assert.False(masha.renderer.enabled);
        Assert.False(circus.m_Music.isPlaying);
        Assert.Equal(time, ar.m_GameTimerLabel.text);
        Assert.True(ar.m_TargetFrameParent.activeSelf);
        c.OnImageMarkerFound(Page.Marker);
        Frame.Run(1);
        Assert.True(masha.renderer.enabled && circus.m_Music.isPlaying);
        // Finding the marker again resumes the music without replaying the start sound.
        Assert.False(circus.m_StartSound.isPlaying);
        Assert.NotEqual(time, ar.m_GameTimerLabel.text);
    }

    [Fact]
    public void HelpAndBack()
    {
        Host.Reset();
        Build();
        Page.HelpAndBack(c.m_ARScreen, c.m_HelpScreen);
    }
}

public class Scene4Tests
{
    Scene_4_Controller c;
    Scene_4_Meadow meadow;
    Scene_4_ARScreen ar;
    GameObject masha;

    void Build()
    {
        c = Page.Root<Scene_4_Controller>();
        GameObject root = c.gameObject;
        // The ground mask holds only layer 9, the layer of the Ground collider below, so a tap
        // that misses the ground, like the sky tap, starts no walk.
        c.m_GroundLayerMask = 1 << 9;
        c.m_ARScreen = Page.Screen(c, typeof(Scene_4_ARScreen));
        c.m_HelpScreen = Page.Screen(c, typeof(Scene_4_HelpScreen));
        c.m_SuccessResultScreen = Page.Screen(c, typeof(Scene_4_SuccessResultScreen));
        c.m_FailResultScreen = Page.Screen(c, typeof(Scene_4_FailResultScreen));
        ar = c.ARScreenController;
        Camera cam = Page.Add<Camera>(root, "Camera");
        cam.tag = "MainCamera";
        // From (0, 150, -150), looking at the origin points 45 degrees down onto the ground, so
        // ground points project onto the screen.
        cam.transform.position = new Vector3(0f, 150f, -150f);
        cam.transform.rotation = Quaternion.LookRotation(-cam.transform.position);
        BoxCollider ground = Page.Add<BoxCollider>(root, "Ground");
        ground.gameObject.layer = 9;
        ground.size = new Vector3(400f, 1f, 400f);
        // 1 unit thick and centred at y = -0.5, so its top face is the y = 0 plane the tapped
        // points lie on.
        ground.transform.position = 0.5f * Vector3.down;

        GameObject game = MainScene.Child(root, "Meadow");
        c.m_Meadow = meadow = game.AddComponent<Scene_4_Meadow>();
        meadow.m_Parent = game.transform;
        meadow.m_Masha = masha = Page.Animated(game, "Masha", "idle", "walk", "left_turn", "right_turn");
        masha.tag = "Player";
        // Tagged Player with a tall collider so the insects' triggers meet her.
        masha.AddComponent<BoxCollider>().size = new Vector3(10f, 100f, 10f);
        meadow.m_PickupParticles = Page.Add<ParticleSystem>(game, "Pickup").gameObject;
        meadow.m_PainParticles = Page.Add<ParticleSystem>(game, "Pain").gameObject;
        meadow.m_BeePrefab = Insect(typeof(Scene_4_Bee));
        Scene_4_Bee bee = meadow.m_BeePrefab.GetComponent<Scene_4_Bee>();
        bee.m_Speed = 0f; // bees wait unless a test lets them fly
        // With score -1, the bee test sees the score go from 1 to 0 and then stay at 0 on a second
        // sting.
        bee.m_Score = -1;
        // All three butterfly kinds use the same prefab.
        meadow.m_Butterfly1Prefab = meadow.m_Butterfly2Prefab = meadow.m_Butterfly3Prefab = Insect(typeof(Scene_4_Butterfly));
        // Wire runs after the prefabs are set, so only the sounds, ring, particles and labels
        // still unset are filled.
        Page.Wire(meadow);
        // A 200 by 200 meadow on the 400 by 400 ground; butterflies spawn within 30 units, the bee
        // within 60.
        meadow.m_Width = meadow.m_Length = 200f;
        meadow.m_SpawnRadius = 30f;
        meadow.m_BeeSpawnRadius = 60f;
        root.SetActive(true);
        c.OnStart();
        Frame.Seconds(0.4f);
    }

    static GameObject Insect(System.Type script)
    {
        GameObject prefab = Host.CreatePrefab(script.Name);
        prefab.AddComponent(script);
        // A trigger collider so contact with Masha's collider registers.
        prefab.AddComponent<BoxCollider>().isTrigger = true;
        return prefab;
    }

    static int Count(System.Type type)
    {
        // FindObjectsOfType counts live instances, so insects that have been destroyed drop out.
        return Object.FindObjectsOfType(type).Length;
    }

    void Play()
    {
        c.OnImageMarkerFound(Page.Marker);
        c.OnShortTap(Vector2.zero);
    }

    void TouchButterfly()
    {
        // Puts one butterfly onto Masha; the frame lets the trigger fire.
        Object.FindObjectOfType<Scene_4_Butterfly>().transform.position = masha.transform.position;
        Frame.Run(1);
    }

    void TapGround(float x, float z)
    {
        // Projects a ground point through the main camera, so the tap lands on it.
        c.OnShortTap(Camera.main.WorldToScreenPoint(new Vector3(x, 0f, z)));
    }

    [Fact]
    public void MarkerFound_ShowsMeadow_TapStartsSixtySecondGame_OneBeeThreeButterflies()
    {
        Host.Reset();
        Build();
        Assert.False(masha.renderer.enabled);
        c.OnImageMarkerFound(Page.Marker);
        Assert.True(masha.renderer.enabled && meadow.m_StartSound.isPlaying);
        Assert.Equal("Прикоснись к экрану", ar.m_StatusLabel.text);
        Assert.False(ar.m_TargetFrameParent.activeSelf);
        // The tap starts the round: music, one bee and three butterflies.
        c.OnShortTap(Vector2.zero);
        Assert.True(meadow.playing && meadow.m_Music.isPlaying);
        Assert.Equal(1, Count(typeof(Scene_4_Bee)));
        Assert.Equal(3, Count(typeof(Scene_4_Butterfly)));
        Assert.Equal("Прикасайся к экрану указывая Маше путь", ar.m_StatusLabel.text);
        Frame.Seconds(1f);
        // One second of the 60 s round leaves 00:59.
        Assert.Equal("00:59", ar.m_GameTimerLabel.text);
    }

    [Fact]
    public void GroundTap_MashaTurnsAndWalksThere_RingShownThenHidden()
    {
        Host.Reset();
        Build();
        Play();
        c.OnShortTap(new Vector2(512f, 760f)); // the sky: no walk
        Assert.False(meadow.m_Ring.activeSelf);
        Vector3 there = new Vector3(50f, 0f, 0f);
        // A tap at (50, 0, 0) plays left_turn and puts the ring on that point within 0.1.
        TapGround(50f, 0f);
        Assert.True(masha.animation.IsPlaying("left_turn"));
        Assert.True(meadow.m_Ring.activeSelf);
        Assert.True(Vector3.Distance(there, meadow.m_Ring.transform.position) < 0.1f);
        Frame.Seconds(1f);
        Assert.True(masha.animation.IsPlaying("walk"));
        // After the turn Masha faces +x, toward the point.
        Assert.True(Vector3.Distance(Vector3.right, masha.transform.forward) < 0.01f);
        Frame.Seconds(5f);
        // 5 s more brings her onto the point; the ring hides and idle plays.
        Assert.True(Vector3.Distance(there, masha.transform.position) < 0.01f);
        Assert.False(meadow.m_Ring.activeSelf);
        Assert.True(masha.animation.IsPlaying("idle"));
        // A point at z = -40 from there takes the other turn, right_turn.
        TapGround(50f, -40f);
        Assert.True(masha.animation.IsPlaying("right_turn"));
    }

    [Fact]
    public void ButterflyScoresSpawnsAnotherWow_BeeOuch_ScoreNeverBelowZero()
    {
        Host.Reset();
        Build();
        Play();
        TouchButterfly();
        Assert.Equal("1", ar.m_GameScoreLabel.text);
        // The touched butterfly scores 1 and another spawns, so three are left.
        Assert.Equal(3, Count(typeof(Scene_4_Butterfly)));
        Assert.True(meadow.m_WowSound.isPlaying && meadow.m_PickupParticles.particleSystem.isPlaying);
        for (int bees = 0; bees < 2; bees++)
        {
            // The bee is released at speed 50 and waited on for up to 120 frames, 4 s, until the
            // ouch sound plays; one bee remains each time.
            Object.FindObjectOfType<Scene_4_Bee>().m_Speed = 50f;
            for (int i = 0; i < 120 && !meadow.m_OuchSound.isPlaying; i++)
            {
                Frame.Run(1);
            }
            Assert.True(meadow.m_OuchSound.isPlaying && meadow.m_PainParticles.particleSystem.isPlaying);
            Assert.Equal("0", ar.m_GameScoreLabel.text);
            Assert.Equal(1, Count(typeof(Scene_4_Bee)));
            // 1.1 s lets the 1 s ouch clip from Wire end, so the loop can detect the next sting.
            Frame.Seconds(1.1f);
        }
    }

    [Fact]
    public void TimeUp_SuccessScreenWithScore_ElseFail_BothRestartsBack()
    {
        Host.Reset();
        Build();
        Play();
        TouchButterfly();
        // A threshold of 1 after one butterfly, so this round ends on the success screen.
        meadow.m_SuccessScore = 1;
        // 60.1 s runs the 60 s clock past zero.
        Frame.Seconds(60.1f);
        Assert.Same(c.m_SuccessResultScreen, Page.Current);
        Assert.Equal("1", c.SuccessResultScreen.m_GameScoreLabel.text);
        // Time up removes every insect.
        Assert.Equal(0, Count(typeof(Scene_4_Butterfly)) + Count(typeof(Scene_4_Bee)));
        Page.Press("restart");
        Assert.Same(c.m_ARScreen, Page.Current);
        Assert.Equal("0", ar.m_GameScoreLabel.text);
        // restart resets the score to 0 and the clock to 01:00.
        Assert.Equal("01:00", ar.m_GameTimerLabel.text);

        // A round with no butterfly ends at score 0, below the threshold of 1, so the fail screen
        // shows.
        c.OnShortTap(Vector2.zero);
        Frame.Seconds(60.1f);
        Assert.Same(c.m_FailResultScreen, Page.Current);
        Page.Press("restart");
        Assert.Same(c.m_ARScreen, Page.Current);
        Frame.NoExceptions();
    }

    [Fact]
    public void HelpAndBack()
    {
        Host.Reset();
        Build();
        Page.HelpAndBack(c.m_ARScreen, c.m_HelpScreen);
    }
}
