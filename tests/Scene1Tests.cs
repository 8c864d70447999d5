/*
 * Drives page 1's scene controller through its marker, tap, screen and help-text paths, and checks
 * the scene objects it moves, shows and hides. Each test first calls Host.Reset, then builds the
 * page with Page, which adds all components to an inactive root and activates it once, so their
 * startup runs with every sibling already present. Tests call the controller's entry points
 * (OnStart, InitImageMarker, OnImageMarkerFound and Lost, OnShortTap) in the order the app would,
 * advance frames through Frame, and read shared statics such as GUIManager.instance and
 * Scene_1_SharedGoRefs.sceneStateManager. Most tests end with Frame.NoExceptions, which fails when
 * any logged line mentions an exception.
 */
using System;
using System.IO;
using Scene_1;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Page 1 (the cover): the scene controller as AppController drives it, the cover Masha, the help texts and UI.
public class Scene1Tests
{
    [Fact]
    public void MarkerFoundPutsContentOnMarker_LostDetachesIt()
    {
        Host.Reset();
        // The content is looked up below as Content(Clone), the name Unity gives an instance of
        // the Content prefab that Page assigns, after OnStart and InitImageMarker have both run.
        Scene_1_Controller c = Page(new GameObject("Scene1"));
        BaseAppController.ImageMarkerObject imo = new BaseAppController.ImageMarkerObject("cover", new GameObject("cover"));
        c.OnStart();
        c.InitImageMarker(imo);
        Transform content = GameObject.Find("Content(Clone)").transform;
        // The content is moved away first, so the position assert after the marker is found shows
        // that the controller placed it rather than that it stayed put.
        content.position = new Vector3(130f, 260f, 0f);
        c.OnImageMarkerFound(imo);
        Frame.Run(1);
        Assert.Same(imo.gameObject.transform, content.parent);
        Assert.Equal(new Vector3(1f, 2f, 0f), content.position);
        Assert.Same(c.m_ARScreen, GUIManager.instance.currentScreen);
        // GameObject.Find returns null for inactive objects, so this assert and the one after the
        // loss check that FrameContent is inactive while the marker is tracked and active again
        // once it is lost.
        Assert.Null(GameObject.Find("FrameContent"));
        Assert.Equal(Scene_1_SceneStateManager.SceneType.kCover, Scene_1_SharedGoRefs.sceneStateManager.sceneType);

        // Lost is called with no frame in between, so the unparenting and the hidden cover Masha
        // must happen inside OnImageMarkerLost itself.
        c.OnImageMarkerLost(imo);
        Assert.Null(content.parent);
        Assert.NotNull(GameObject.Find("FrameContent"));
        Assert.False(GameObject.Find("Masha").renderer.enabled);
        Frame.NoExceptions();
    }

    [Fact]
    public void TapPlaysTouchAnimationThenIdle_MousePressOnCoverToo()
    {
        Host.Reset();
        Scene_1_Controller c = Page(new GameObject("Scene1"));
        c.OnStart();
        c.OnImageMarkerFound(new BaseAppController.ImageMarkerObject("cover", new GameObject("cover")));
        Frame.Run(1);
        Animation anim = GameObject.Find("Masha").animation;
        c.OnShortTap(Vector2.zero);
        // Either wave or jump may start, so the test reads which one began instead of assuming
        // one.
        string touch = anim.IsPlaying("wave") ? "wave" : "jump";
        for (int i = 0; i < 5; i++)   // not while one plays
        {
            c.OnShortTap(Vector2.zero);
        }
        // The extra taps come while the first clip still plays; after a frame only that clip may
        // be playing, not the other one.
        Frame.Run(1);
        Assert.True(anim.IsPlaying(touch));
        Assert.False(anim.IsPlaying(touch == "wave" ? "jump" : "wave"));
        // The touch clips last 1 s (see Page) and Frame.Seconds rounds up to whole frames of Dt,
        // about 36 here, so the clip has ended and the looping idle has taken over.
        Frame.Seconds(1.2f);
        Assert.False(anim.IsPlaying(touch));
        Assert.True(anim.IsPlaying("idle"));
        // A held left mouse button must start a touch clip too, with no OnShortTap call.
        Input.SetMouseButton(0, true);
        Frame.Run(1);
        Assert.True(anim.IsPlaying("wave") || anim.IsPlaying("jump"));
        Frame.NoExceptions();
    }

    [Fact]
    public void HelpButtonShowsHelpScreen_BackReturns()
    {
        Host.Reset();
        Scene_1_Controller c = Page(new GameObject("Scene1"));
        c.OnStart();
        // Each wait lets the screen switch run before the next click or check.
        Frame.Seconds(0.5f);
        GameObject.Find("help").SendMessage("OnClick");
        Frame.Seconds(0.5f);
        Assert.Same(c.m_HelpScreen, GUIManager.instance.currentScreen);
        // The help button belongs to the AR screen, so it is expected unfindable while the help
        // screen shows and back again afterwards.
        Assert.Null(GameObject.Find("help"));
        GameObject.Find("back").SendMessage("OnClick");
        Frame.Seconds(0.5f);
        Assert.Same(c.m_ARScreen, GUIManager.instance.currentScreen);
        Assert.NotNull(GameObject.Find("help"));
    }

    [Fact]
    public void ArBackStopsTheSceneTheAppLoaded()
    {
        Host.Reset();
        // An empty file at the bundle path; what the bundle holds comes from AssetBundle.Register
        // below, keyed by the same path.
        string dir = Path.Combine(Path.GetTempPath(), "Scene1Tests");
        Directory.CreateDirectory(dir + "/Scenes");
        File.WriteAllText(dir + "/Scenes/Scene1.unity3d", "");
        Application.streamingAssetsPath = dir;   // the app loads page 1's bundle from there
        AppController app = MainScene.Build();
        // The prefab-built page 1 is registered after the app is built and before play is pressed,
        // so the load started by play finds it.
        AssetBundle.Register(dir + "/Scenes/Scene1.unity3d", Page(Host.CreatePrefab("Scene1")).gameObject);
        Frame.Seconds(1f);
        GameObject.Find("play").SendMessage("OnClick");
        Frame.Seconds(0.5f);
        GameObject target = GameObject.Find("ImageTarget_cover");
        // Tracking the cover target is expected to parent page 1's content to it within half a
        // second.
        target.GetComponent<TrackableBehaviour>().SetStatus(TrackableBehaviour.Status.TRACKED);
        Frame.Seconds(0.5f);
        GameObject content = GameObject.Find("Content(Clone)");
        Assert.Same(target.transform, content.transform.parent);
        GameObject.Find("back").SendMessage("OnClick");
        Frame.Seconds(0.5f);
        // content == null uses Unity's overloaded equality, which is true once the object is
        // destroyed even though the C# reference still exists.
        Assert.True(content == null && Scene_1_Controller.instance == null);
        Assert.Null(GameObject.Find("Scene1(Clone)"));
        Assert.Same(app.m_MainARScreen, GUIManager.instance.currentScreen);
        Frame.NoExceptions();
    }

    [Fact]
    public void HelpTextsFollowTargetsAndGameState_LaunchesCounted()
    {
        Host.Reset();
        new GameObject("MashaButterfly");   // the butterfly game is on the page: the texts follow its state
        new GameObject("MashaRoot");
        Scene_1_Controller c = Page(new GameObject("Scene1"));
        Frame.Run(1);
        // 0 after the first launch; the -1 default would mean the key was never written.
        Assert.Equal(0, PlayerPrefs.GetInt("LaunchedCount", -1));
        UILabel label = GameObject.Find("Label").GetComponent<UILabel>();
        Localization loc = Object.FindObjectOfType<Localization>();
        // Without the KindeOfTheScene pref the label shows startHelp1 and startHelp3; with it set
        // to 1 the second line becomes startHelp2, and finding the cover switches it back to
        // startHelp3.
        Scene_1_Common.SendMessageToAll("OnFrameTargetShow");
        Assert.Equal(loc.Get("startHelp1") + "\n" + loc.Get("startHelp3"), label.text);
        PlayerPrefs.SetInt("KindeOfTheScene", 1);
        Scene_1_Common.SendMessageToAll("OnFrameTargetShow");
        Assert.Equal(loc.Get("startHelp1") + "\n" + loc.Get("startHelp2"), label.text);
        c.OnStart();
        c.OnImageMarkerFound(new BaseAppController.ImageMarkerObject("cover", new GameObject("cover")));
        Assert.Equal(loc.Get("startHelp1") + "\n" + loc.Get("startHelp3"), label.text);
        // The keys themselves contain Help, so this shows the label holds localized values rather
        // than raw keys.
        Assert.DoesNotContain("Help", label.text);

        Scene_1_BM_GameState state = Object.FindObjectOfType<Scene_1_BM_GameState>();
        state.SetState(Scene_1_BM_GameState.GameStates.kIntro);
        // With the butterfly game as scene type and the intro state, one frame switches the label
        // to the three game help texts and hides ButtonInfo; back in the init state it shows
        // again.
        Scene_1_SharedGoRefs.sceneStateManager.sceneType = Scene_1_SceneStateManager.SceneType.kButterflyGame;
        Frame.Run(1);
        Assert.Equal(loc.Get("gameHelp1") + "\n" + loc.Get("gameHelp2") + "\n" + loc.Get("gameHelp3"), label.text);
        Assert.DoesNotContain("Help", label.text);
        Assert.Null(GameObject.Find("ButtonInfo"));
        state.SetState(Scene_1_BM_GameState.GameStates.kInit);
        Frame.Run(1);
        Assert.NotNull(GameObject.Find("ButtonInfo"));

        GameObject again = new GameObject("Again");   // the page launched a second time
        // Built inactive so messagesLabel is set before the component starts, as Page does.
        again.SetActive(false);
        again.AddComponent<Scene_1_MashaWalkHelpInfo>().messagesLabel = label;
        again.SetActive(true);
        Frame.Run(1);
        // The second start raises LaunchedCount from 0 to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("LaunchedCount"));
        Frame.NoExceptions();
    }

    [Fact]
    public void HelpButtonShowsPopUp_ClickHidesIt()
    {
        Host.Reset();
        Page(new GameObject("Scene1"));
        Frame.Run(1);
        // Clicking PopUp hides its Message child and clicking ButtonInfo brings it back, each
        // without a frame in between.
        GameObject.Find("PopUp").SendMessage("OnClick");
        Assert.Null(GameObject.Find("Message"));
        GameObject.Find("ButtonInfo").SendMessage("OnClick");
        Assert.NotNull(GameObject.Find("Message"));
    }

    [Fact]
    public void OnlyOneTargetActiveAtATime()
    {
        // Two covers on two targets share one Scene_1_MaxActiveTargetManager: the first target
        // tracked shows its cover and the second stays hidden.
        Host.Reset();
        GameObject root = new GameObject("Targets");
        root.SetActive(false);
        GameObject state = MainScene.Child(root, "State");
        state.AddComponent<Scene_1_SceneStateManager>();
        state.AddComponent<Scene_1_SharedGoRefs>();
        MainScene.Child(root, "ActiveTargetsCounter").AddComponent<Scene_1_MaxActiveTargetManager>();
        TrackableBehaviour[] t = new TrackableBehaviour[2];
        Renderer[] r = new Renderer[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject cover = MainScene.Child(root, "Cover" + i);
            cover.AddComponent<Scene_1_CoverMashaAnimController>();
            r[i] = cover.AddComponent<Renderer>();
            t[i] = MainScene.Child(root, "Target" + i).AddComponent<ImageTargetBehaviour>();
            t[i].gameObject.AddComponent<Scene_1_TrackableEventHandlerForGameObject>().m_TargetObject = cover;
        }
        root.SetActive(true);
        Frame.Run(1);
        // No renderer shows before any target is tracked.
        Assert.False(r[0].enabled || r[1].enabled);
        t[0].SetStatus(TrackableBehaviour.Status.TRACKED);
        t[1].SetStatus(TrackableBehaviour.Status.TRACKED);
        Assert.True(r[0].enabled);
        Assert.False(r[1].enabled);
        Assert.Equal(Scene_1_SceneStateManager.SceneType.kCover, Scene_1_SharedGoRefs.sceneStateManager.sceneType);
        // Once both are lost, the second target tracked alone may show its cover while the first
        // stays hidden.
        t[0].SetStatus(TrackableBehaviour.Status.NOT_FOUND);
        t[1].SetStatus(TrackableBehaviour.Status.NOT_FOUND);
        t[1].SetStatus(TrackableBehaviour.Status.TRACKED);
        Assert.False(r[0].enabled);
        Assert.True(r[1].enabled);
        Frame.NoExceptions();
    }

    [Fact]
    public void UIScaleFollowsScreenWidth()
    {
        Host.Reset();
        int[] widths = { 480, 800, 1024, 1136, 1700 };
        // The scales do not rise with the width (1136 gives 0.8, under 1024's 1), so each width is
        // checked on its own.
        float[] scales = { 0.5f, 0.75f, 1f, 0.8f, 1.3f };
        for (int i = 0; i < widths.Length; i++)
        {
            Screen.width = widths[i];
            // A fresh UI object for each width, so its scale comes from the width set just before
            // it starts.
            GameObject ui = new GameObject("UI");
            ui.AddComponent<Scene_1_MMUIScale>();
            Frame.Run(1);
            Assert.Equal(scales[i], ui.transform.localScale.x);
        }
    }

    [Fact]
    public void EscapeLoadsLevelOne()
    {
        Host.Reset();
        new GameObject("Back").AddComponent<Scene_1_MMBackButtonHandler>();
        Frame.Run(1);
        // Level 0 before the key; Escape held for one frame must load level 1.
        Assert.Equal(0, Application.loadedLevel);
        Input.SetKey(KeyCode.Escape, true);
        Frame.Run(1);
        Assert.Equal(1, Application.loadedLevel);
    }

    // What page 1's scene holds, built on root (a prefab or an object in the scene); the controller is on the root.
    static Scene_1_Controller Page(GameObject root)
    {
        // Kept inactive while components are added, so none starts before fields such as
        // messagesLabel and the screens are set; SetActive(true) at the end starts them together.
        root.SetActive(false);
        // The app built in ArBackStopsTheSceneTheAppLoaded already supplies a GUIManager, so the
        // page adds its own only when none exists.
        if (!GUIManager.instance)
        {
            root.AddComponent<GUIManager>();
        }
        GameObject state = MainScene.Child(root, "State");
        state.AddComponent<Scene_1_SceneStateManager>();
        state.AddComponent<Scene_1_SharedGoRefs>();
        state.AddComponent<Scene_1_BM_GameState>();
        state.AddComponent<Scene_1_TouchInputHandler>();
        GameObject cover = MainScene.Child(root, "Cover");
        // The touch clip names match the wave and jump clips added to Masha below.
        cover.AddComponent<Scene_1_CoverMashaAnimController>().m_TouchAnimations = new string[] { "wave", "jump" };
        GameObject masha = MainScene.Child(cover, "Masha");
        masha.AddComponent<Renderer>();
        Animation anim = masha.AddComponent<Animation>();
        AnimationClip idle = new AnimationClip("idle", 2f);
        // Only idle loops; wave and jump are 1 s clips that end and let idle play again.
        idle.wrapMode = WrapMode.Loop;
        anim.AddClip(idle, "idle");
        anim.AddClip(new AnimationClip("wave", 1f), "wave");
        anim.AddClip(new AnimationClip("jump", 1f), "jump");
        GameObject frame = MainScene.Child(root, "Frame");
        frame.AddComponent<Scene_1_MMFrameTargetVisibly>();
        MainScene.Child(frame, "FrameContent");
        // Reads the Russian localization file four directories above the test binaries, so the
        // label asserts compare against its values through loc.Get.
        string text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../Scene_1/Localization/Russian.txt"));
        MainScene.Child(root, "Localization").AddComponent<Localization>().languages = new TextAsset[] { new TextAsset("Russian", text) };
        GameObject popup = MainScene.Child(root, "PopUp");
        popup.AddComponent<Scene_1_MessagePopUphandler>();
        MainScene.Child(popup, "Message");
        MainScene.Child(root, "ButtonInfo").AddComponent<Scene_1_HelpButton>();
        MainScene.Child(root, "PanelButtonInfo").AddComponent<UIPanel>();
        GameObject label = MainScene.Child(root, "Label");
        label.AddComponent<Scene_1_MashaWalkHelpInfo>().messagesLabel = label.AddComponent<UILabel>();
        Scene_1_Controller c = root.AddComponent<Scene_1_Controller>();
        root.AddComponent<BaseSceneController>().m_SceneController = c;
        // The AR screen gets help and back buttons and the help screen only back; these names are
        // what the tests click.
        c.m_ARScreen = MainScene.AppScreen(root, "ARScreen", typeof(Scene_1_ARScreen), "help", "back");
        c.m_HelpScreen = MainScene.AppScreen(root, "HelpScreen", typeof(Scene_1_HelpScreen), "back");
        c.m_Scene1ContentPrefab = Host.CreatePrefab("Content");
        root.SetActive(true);
        return c;
    }
}
