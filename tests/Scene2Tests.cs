/*
 * Drives page 2's ball game through its controller and simulated touches, and checks the ball, the
 * score label, Masha's clips and the screens. Page builds the scene inactive, activates it, then
 * calls OnStart, InitImageMarker and OnImageMarkerFound in that order and runs two frames, so
 * every test begins with the ball resting on its mark. Swipe feeds one touch per frame for each
 * phase through Input.SetTouches, and the ball's flight is then measured with Frame.Seconds.
 * Scores are read from the shared static Scene_2_SharedGoRefs.scoresLabel, which the restart
 * button zeroes.
 */
using Scene_2;
using UnityEngine;
using Xunit;

// Page 2 (the ball): the scene controller finds the ball mark, swipes throw the ball to Masha, the game timer.
public class Scene2Tests
{
    [Fact]
    public void MarkFoundShowsBallAtItsMark_LostHidesIt_TapPlaysTouchAnimationThenIdle()
    {
        Host.Reset();
        Scene_1.Scene_1_SharedGoRefs.sceneStateManager = null;   // page 1 never ran
        // Page has already found the marker, so these first asserts check the starting state:
        // kLogo, content on the marker, ball parented to the mark and sitting on it, score 0.
        GameObject ball = Page();
        Transform mark = GameObject.FindGameObjectWithTag("BallMarkPoint").transform;
        BaseAppController.ImageMarkerObject imo = new BaseAppController.ImageMarkerObject("page2", GameObject.Find("page2"));
        Assert.Equal(Scene_2_SceneStateManager.SceneType.kLogo, Scene_2_SharedGoRefs.sceneStateManager.sceneType);
        Assert.Same(imo.gameObject.transform, GameObject.Find("Content(Clone)").transform.parent);
        Assert.Same(mark, ball.transform.parent);
        Assert.Equal(mark.position, ball.transform.position);
        Assert.Equal("0", Scene_2_SharedGoRefs.scoresLabel.text);

        // Losing and finding the marker toggles the ball's renderer with no frame between.
        Scene_2_Controller.instance.OnImageMarkerLost(imo);
        Assert.False(ball.renderer.enabled);
        Scene_2_Controller.instance.OnImageMarkerFound(imo);
        Assert.True(ball.renderer.enabled);
        Animation masha = GameObject.Find("Masha").animation;
        Scene_2_Controller.instance.OnShortTap(Vector2.zero);
        Frame.Run(1);
        Assert.True(masha.IsPlaying("wave"));
        // wave is a 1 s clip from Page.Animated, so 1.2 s later idle is back.
        Frame.Seconds(1.2f);
        Assert.True(masha.IsPlaying("idle") && !masha.IsPlaying("wave"));
        Frame.NoExceptions();
    }

    // Page 1's and page 2's anim state machines start in the state of the default clip.
    [Fact]
    public void DefaultClipIsTheCurrentAnimState_PagesOneAndTwo()
    {
        Host.Reset();
        GameObject masha = new GameObject("Masha");
        masha.SetActive(false);
        Animation anim = masha.AddComponent<Animation>();
        anim.AddClip(new AnimationClip("idle", 1f), "idle");
        AnimationClip walk = new AnimationClip("walk", 1f);
        anim.AddClip(walk, "walk");
        Scene_1.Scene_1_ASMBehaviour asm1 = masha.AddComponent<Scene_1.Scene_1_ASMBehaviour>();
        Scene_2_ASMBehaviour asm2 = masha.AddComponent<Scene_2_ASMBehaviour>();
        // Both machines get walk as default while Masha is inactive, so it is in place when they
        // start on SetActive(true).
        asm1.defaultClip = asm2.defaultClip = walk;
        masha.SetActive(true);
        Assert.Equal("walk", asm1.GetCurrentAnimStateName());
        Assert.Equal("walk", asm2.GetCurrentAnimStateName());
        // After a switch to idle, the old state is the walk it started in.
        asm2.SwitchAnimStateTo("idle");
        Assert.Equal("walk", asm2.GetOldAnimStateName());
    }

    [Fact]
    public void CentreSwipeIsCaughtAndThrownBack_NextThrowCounts_RestartZeroes()
    {
        Host.Reset();
        GameObject ball = Page();
        Vector3 mark = ball.transform.position;
        // Two rounds: the label reads 1 then 2, so scores add up across throws, and the ball is
        // back on its mark after each one.
        for (int i = 1; i <= 2; i++)
        {
            // A swipe at x = 512 is the one expected to be caught; the side test's x = 100 misses.
            Swipe(512f);
            // At 0.4 s the ball is away from the mark; by 2 s it has been caught, scored and put
            // back.
            Frame.Seconds(0.4f);
            Assert.NotEqual(mark, ball.transform.position);
            Frame.Seconds(1.6f);
            Assert.Equal(i.ToString(), Scene_2_SharedGoRefs.scoresLabel.text);
            Assert.Equal(mark, ball.transform.position);
        }
        // Restart zeroes the label at once, with no frame.
        GameObject.Find("Restart").SendMessage("OnClick");
        Assert.Equal("0", Scene_2_SharedGoRefs.scoresLabel.text);
        Frame.NoExceptions();
    }

    [Fact]
    public void SideSwipeMissesAndTheBallReturnsAfterASecond()
    {
        Host.Reset();
        GameObject ball = Page();
        Vector3 mark = ball.transform.position;
        Swipe(100f);
        // At 1.6 s the missed ball is still away; by 2.2 s it is back on its mark with no score.
        Frame.Seconds(1.6f);
        Assert.NotEqual(mark, ball.transform.position);
        Frame.Seconds(0.6f);
        Assert.Equal(mark, ball.transform.position);
        Assert.Equal("0", Scene_2_SharedGoRefs.scoresLabel.text);
        Frame.NoExceptions();
    }

    [Fact]
    public void HelpButtonShowsHelpScreen_BackReturns()
    {
        Host.Reset();
        Page();
        Frame.Seconds(0.5f);
        GameObject.Find("help").SendMessage("OnClick");
        Frame.Seconds(0.5f);
        Assert.Equal("HelpScreen", GUIManager.instance.currentScreen.name);
        GameObject.Find("back").SendMessage("OnClick");
        Frame.Seconds(0.5f);
        Assert.Equal("ARScreen", GUIManager.instance.currentScreen.name);
    }

    [Fact]
    public void GameTimerCountsDownAndUpInMinutesAndSeconds()
    {
        Host.Reset();
        Scene_2_MashaGameTimer down = new GameObject("Down").AddComponent<Scene_2_MashaGameTimer>();
        Scene_2_MashaGameTimer up = new GameObject("Up").AddComponent<Scene_2_MashaGameTimer>();
        down.StartTimer(90);
        up.StartDirectTimer();
        // StartTimer(90) shows 01:30 at once, as minutes and seconds.
        Assert.Equal("01:30", down.GetTime());
        Frame.Seconds(1.5f);
        // After 1.5 s about 88.5 s remain and the label reads 01:28; the StartTimer(5) call while
        // running does not reset it.
        down.StartTimer(5);
        Assert.Equal("01:28", down.GetTime());
        Assert.False(down.isEnded());
        // 89 s more brings the total to 90.5 s: the countdown has ended at 00:00 while the
        // count-up timer, started at the same moment, shows 01:30.
        Frame.Seconds(89f);
        Assert.True(down.isEnded());
        Assert.Equal("00:00", down.GetTime());
        Assert.Equal("01:30", up.GetDirectTime());
    }

    // A one-finger swipe at x: began, moved, ended, one frame each.
    static void Swipe(float x)
    {
        // Began, Moved and Ended each get their own frame, so the handler sees the whole gesture.
        TouchPhase[] phases = { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended };
        foreach (TouchPhase phase in phases)
        {
            Touch touch = new Touch();
            touch.phase = phase;
            touch.position = new Vector2(x, 300f);
            Input.SetTouches(touch);
            Frame.Run(1);
        }
        // Clears the touches so later frames see none.
        Input.SetTouches();
    }

    // Page 2's scene with the ball game, started by its controller with the page marker found; returns the ball.
    static GameObject Page()
    {
        GameObject root = new GameObject("Scene2");
        root.SetActive(false);
        // Page 2 always adds its own GUIManager, unlike page 1's helper.
        root.AddComponent<GUIManager>();
        Scene_2_Controller c = root.AddComponent<Scene_2_Controller>();
        c.m_Scene2ContentPrefab = Host.CreatePrefab("Content");
        // The touch component sits on the content prefab, so the instance it makes carries Masha
        // and her wave.
        c.m_Scene2ContentPrefab.AddComponent<Scene_2_CoverMashaAnimController>().m_TouchAnimations = new string[] { "wave" };
        // global:: is needed because this class's own Page method hides the static Page helper
        // class.
        global::Page.Animated(c.m_Scene2ContentPrefab, "Masha", "idle", "wave");
        c.m_ARScreen = MainScene.AppScreen(root, "ARScreen", typeof(Scene_2_ARScreen), "help", "back");
        c.m_HelpScreen = MainScene.AppScreen(root, "HelpScreen", typeof(Scene_2_HelpScreen), "back");
        GameObject cam = MainScene.Child(root, "Camera");
        // Tagged MainCamera so Camera.main returns it.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.transform.position = new Vector3(0f, 0f, -10f);
        GameObject refs = MainScene.Child(root, "Refs");
        refs.AddComponent<Scene_2_SceneStateManager>();
        refs.AddComponent<Scene_2_SharedGoRefs>();
        refs.AddComponent<Scene_2_MashaBallController>();
        MainScene.Child(root, "BallScoresLabel").AddComponent<UILabel>();
        MainScene.Child(root, "BallDocLabel").AddComponent<UILabel>();
        MainScene.Child(root, "BallScoresPanel").AddComponent<UIPanel>();
        MainScene.Child(root, "BallWonPanel").AddComponent<UIPanel>();
        GameObject ballRoot = MainScene.Child(root, "BallRoot");
        ballRoot.AddComponent<Scene_2_MashaBallTargetsHandler>();
        GameObject mark = MainScene.Child(ballRoot, "Mark");
        mark.tag = "BallMarkPoint";
        // The ball is expected to rest here, at (0, -2, 0), parented to this mark.
        mark.transform.position = new Vector3(0f, -2f, 0f);
        GameObject ball = MainScene.Child(root, "Ball");
        ball.AddComponent<Renderer>();
        ball.AddComponent<BoxCollider>();
        ball.AddComponent<Scene_2_BallThrowController>().rbody = ball.AddComponent<Rigidbody>();
        ball.AddComponent<Scene_2_MainBallController>().initParrent = root.transform;
        GameObject hook = MainScene.Child(root, "GetHook");
        // This trigger at z = 20 is set as the input handler's ballTarget below.
        hook.transform.position = new Vector3(0f, 0f, 20f);
        hook.AddComponent<BoxCollider>().isTrigger = true;
        hook.AddComponent<Scene_2_MashaBallHookGet>();
        MainScene.Child(root, "Input").AddComponent<Scene_2_TouchInputHandler>().ballTarget = hook.transform;
        MainScene.Child(root, "Restart").AddComponent<Scene_2_MashaBallRestartButtonHandler>();
        root.SetActive(true);
        BaseAppController.ImageMarkerObject imo = new BaseAppController.ImageMarkerObject("page2", new GameObject("page2"));
        c.OnStart();
        c.InitImageMarker(imo);
        c.OnImageMarkerFound(imo);
        // Two frames let the started components run their first updates before a test reads the
        // ball.
        Frame.Run(2);
        return ball;
    }
}
