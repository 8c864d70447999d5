using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// A page's scene controller as a test double: it records what AppController hands it.
public class PageRecorder : MonoBehaviour, ISceneController
{
    public List<string> calls = new List<string>();

    public void OnStart() { calls.Add("Start"); }
    public void OnStop() { calls.Add("Stop"); }
    public void InitImageMarker(BaseAppController.ImageMarkerObject imo) { calls.Add("Init " + imo.id); }
    public void DeInitImageMarker(BaseAppController.ImageMarkerObject imo) { calls.Add("DeInit " + imo.id); }
    public void InitFrameMarker(BaseAppController.FrameMarkerObject fmo) { calls.Add("InitFrame " + fmo.id); }
    public void DeInitFrameMarker(BaseAppController.FrameMarkerObject fmo) { calls.Add("DeInitFrame " + fmo.id); }
    public void OnImageMarkerFound(BaseAppController.ImageMarkerObject imo) { calls.Add("Found " + imo.id); }
    public void OnImageMarkerLost(BaseAppController.ImageMarkerObject imo) { calls.Add("Lost " + imo.id); }
    public void OnFrameMarkerFound(BaseAppController.FrameMarkerObject fmo) { calls.Add("FrameFound " + fmo.id); }
    public void OnFrameMarkerLost(BaseAppController.FrameMarkerObject fmo) { calls.Add("FrameLost " + fmo.id); }
    public void OnSwipeStart(SwipeInfo sw) { calls.Add("SwipeStart"); }
    public void OnSwiping(SwipeInfo sw) { calls.Add("Swiping"); }
    public void OnSwipeEnd(SwipeInfo sw) { calls.Add("SwipeEnd " + sw.m_Delta.x); }
    public void OnSwipe(SwipeInfo sw) { calls.Add("Swipe"); }
    /// <summary>
    /// Pinch and rotate deltas are floats, rounded so the log compares as whole numbers.
    /// </summary>
    public void OnPinch(PinchInfo pi) { calls.Add("Pinch " + System.Math.Round(pi.m_Delta)); }
    public void OnRotate(RotateInfo ri) { calls.Add("Rotate " + System.Math.Round(ri.m_Delta)); }
    public void OnShortTap(Vector2 pos) { calls.Add("Tap " + pos.x + " " + pos.y); }

    public string Log() { return string.Join(", ", calls); }
}

public class ShellTests
{
    AppController app;

    void Build()
    {
        Host.Reset();
        app = MainScene.Build();
    }

    // the example's start: camera and switch to the main menu, then play and the switch to the main AR screen
    void Play()
    {
        // The AR camera and the main menu take about half a second; after 3 frames the loading
        // screen still shows.
        Frame.Seconds(0.5f);
        Press("play");
        Frame.Seconds(0.5f);
    }

    static string Current()
    {
        return GUIManager.instance.currentScreen.name;
    }

    static void Press(string button)
    {
        // GameObject.Find returns null for a missing or inactive button, so pressing a button that
        // is not shown throws.
        GameObject.Find(button).SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    static void Marker(string name, bool seen)
    {
        GameObject.Find("ImageTarget_" + name).GetComponent<TrackableBehaviour>().SetStatus(seen ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND);
    }

    static void Tap(float x, float y)
    {
        // A tap is a press on one frame and a release on the next.
        Input.mousePosition = new Vector3(x, y, 0f);
        Input.SetMouseButton(0, true);
        Frame.Run(1);
        Input.SetMouseButton(0, false);
        Frame.Run(1);
    }

    static string[] ActiveDataSets()
    {
        List<string> names = new List<string>();
        foreach (DataSet ds in TrackerManager.Instance.GetTracker<ImageTracker>().GetActiveDataSets())
        {
            names.Add(ds.Path);
        }
        return names.ToArray();
    }

    // Puts Scene1's bundle file under a temp streamingAssetsPath; the bundle holds a page prefab with a recorder.
    static void Scene1Bundle()
    {
        // Forward slashes keep this path in the same form as the "/Scenes/..." paths built from
        // it.
        string dir = Path.Combine(Path.GetTempPath(), "ShellTests").Replace('\\', '/');
        Application.streamingAssetsPath = dir;
        Directory.CreateDirectory(dir + "/Scenes");
        // The file must exist; with a missing directory the load logs "Couldn't open file".
        File.WriteAllText(dir + "/Scenes/Scene1.unity3d", "bundle");
        GameObject prefab = Host.CreatePrefab("Page");
        prefab.AddComponent<BaseSceneController>().m_SceneController = prefab.AddComponent<PageRecorder>();
        AssetBundle.Register(dir + "/Scenes/Scene1.unity3d", prefab);
    }

    PageRecorder ShowCover()
    {
        Scene1Bundle();
        Marker("cover", true);
        Frame.Run(1);
        return app.m_SubSceneRoot.GetComponentInChildren<PageRecorder>();
    }

    [Fact]
    public void StartShowsLoadingUntilTheARCameraStartsThenMainMenu()
    {
        Build();
        Frame.Run(3);
        Assert.Equal("LoadingScreen", Current());
        Assert.Null(GameObject.Find("play"));
        Frame.Seconds(0.5f);
        Assert.Equal("MainMenuScreen", Current());
        Assert.NotNull(GameObject.Find("about"));
    }

    [Fact]
    public void AboutAndBack()
    {
        Build();
        Frame.Seconds(0.5f);
        Press("about");
        Frame.Seconds(0.5f);
        Assert.Equal("AboutScreen", Current());
        Assert.Null(GameObject.Find("play"));
        Press("back");
        Frame.Seconds(0.5f);
        Assert.Equal("MainMenuScreen", Current());
        Assert.Null(GameObject.Find("back"));
    }

    [Fact]
    public void PlayShowsMainARWithEveryPageDataSetActive()
    {
        Build();
        Play();
        Assert.Equal("MainARScreen", Current());
        Assert.Null(GameObject.Find("play"));
        Assert.Null(GameObject.Find("LoadingLabel"));
        Assert.Equal(MainScene.Pages, ActiveDataSets());
    }

    [Fact]
    public void PageMarkerLoadsItsBundleAndStartsTheScene()
    {
        Build();
        Play();
        Scene1Bundle();
        Marker("cover", true);
        // While the bundle loads, only the page's own data set stays active.
        Assert.Equal(new string[] { "Scene1" }, ActiveDataSets());
        Assert.NotNull(GameObject.Find("LoadingLabel"));
        Assert.False(GUIManager.instance.inputEnabled);
        Press("back"); // ignored while loading
        Frame.Run(1);
        // The back press during loading left the level at 0.
        Assert.Equal(0, Application.loadedLevel);
        PageRecorder page = app.m_SubSceneRoot.GetComponentInChildren<PageRecorder>();
        Assert.True(page.transform.parent == app.m_SubSceneRoot.transform);
        // Start comes before any Init, every page marker is inited in this order, and Found for
        // the seen marker comes last.
        Assert.Equal("Start, Init cover, Init page2, Init page3, Init page4, Init page6, Init page7, Found cover", page.Log());
        Assert.True(GUIManager.instance.inputEnabled);
        Frame.NoExceptions();
    }

    [Fact]
    public void UnknownMarkerIsIgnoredAndMissingBundleIsLogged()
    {
        Build();
        GameObject stranger = new GameObject("ImageTarget_stranger");
        stranger.AddComponent<ImageTargetBehaviour>().m_TrackableName = "stranger";
        stranger.AddComponent<ImageMarkerHandler>();
        Play();
        Marker("stranger", true);
        Frame.Run(1);
        Assert.Equal(MainScene.Pages, ActiveDataSets());
        Assert.Null(GameObject.Find("LoadingLabel"));
        Assert.False(Frame.Logged("path to assets"));
        Frame.NoExceptions();

        Application.streamingAssetsPath = "/no/such/dir";
        Marker("cover", true);
        Frame.Run(1);
        Assert.True(Frame.Logged("Couldn't open file"));
        Assert.True(GUIManager.instance.inputEnabled);
        // no scene runs: the AR is made ready again, events and a stop find no scene
        Frame.Run(1);
        Assert.Equal(MainScene.Pages, ActiveDataSets());
        Marker("cover", false);
        Tap(100f, 200f);
        app.StopScene();
        Frame.Seconds(0.5f);
        Assert.Equal(MainScene.Pages, ActiveDataSets());
        Frame.NoExceptions();
    }

    [Fact]
    public void MarkersAndTapsReachTheRunningSceneButNotTapsOverTheUI()
    {
        Build();
        Play();
        PageRecorder page = ShowCover();
        // Drops the Start and Init calls from ShowCover, so the log holds only what follows.
        page.calls.Clear();
        Marker("cover", false);
        Marker("cover", true);
        Tap(100f, 200f);
        UICamera.hoveredObject = GameObject.Find("back");
        // A hovered UI object makes this tap go to the UI, so the log shows only the first tap.
        Tap(300f, 300f);
        Assert.Equal("Lost cover, Found cover, Tap 100 200", page.Log());
        Frame.NoExceptions();
    }

    [Fact]
    public void SwipeAndTwoTouchGesturesReachTheRunningScene()
    {
        Build();
        Play();
        PageRecorder page = ShowCover();
        page.calls.Clear();
        Input.mousePosition = new Vector3(100f, 100f, 0f);
        Input.SetMouseButton(0, true);
        Frame.Run(1);
        Input.mousePosition = new Vector3(200f, 100f, 0f);
        Frame.Run(1);
        Input.mousePosition = new Vector3(300f, 100f, 0f);
        Frame.Run(1);
        Input.SetMouseButton(0, false);
        Frame.Run(2);
        Touch a = new Touch();
        Touch b = new Touch();
        b.position = new Vector2(100f, 0f);
        Input.SetTouches(a, b);
        Frame.Run(1);
        b.position = new Vector2(0f, 150f);
        Input.SetTouches(a, b);
        Frame.Run(1);
        // Touch a stays at the origin, so b alone sets the gestures: the swipe runs from x 100 to
        // 300, a delta of 200; the touch gap grows from 100 to 150, a pinch of 50; b turns from
        // (100,0) to (0,150), a rotation of 90.
        Assert.Equal("SwipeStart, Swiping, SwipeEnd 200, Swipe, Pinch 50, Rotate 90", page.Log());
        Frame.NoExceptions();
    }

    [Fact]
    public void StopSceneCleansItAndIsReadyForTheNextPage()
    {
        Build();
        Play();
        PageRecorder page = ShowCover();
        GameObject pageObject = page.gameObject;
        page.calls.Clear();
        AppController.instance.StopScene();
        Frame.Seconds(0.5f);
        Assert.Equal("DeInit cover, DeInit page2, DeInit page3, DeInit page4, DeInit page6, DeInit page7, Stop", page.Log());
        // Unity's overloaded == makes a destroyed object equal null; Assert.Null would check the
        // reference and fail.
        Assert.True(pageObject == null);
        Assert.Equal(MainScene.Pages, ActiveDataSets());
        Assert.Equal("MainARScreen", Current());
        Marker("page2", true);
        Assert.False(GUIManager.instance.inputEnabled);
        // page2 asks for the Scene2 bundle, which is never written, so input stays off.
        Assert.True(Frame.Logged("/Scenes/Scene2.unity3d"));
        Frame.NoExceptions();
    }

    [Fact]
    public void MainARBackButtonReloadsLevelOne()
    {
        Build();
        Play();
        Press("back");
        // Back on the Main AR screen loads level 1 at once, without running a frame.
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void FrameMarkerHandlerAndTargetsTesterReachAppController()
    {
        Build();
        GameObject frame = new GameObject("FrameMarker5");
        MarkerBehaviour marker = frame.AddComponent<MarkerBehaviour>();
        marker.m_MarkerID = 5;
        frame.AddComponent<FrameMarkerHandler>();
        new GameObject("Tester").AddComponent<TargetsTester>();
        Play();
        marker.SetStatus(TrackableBehaviour.Status.TRACKED);
        // Frame markers are tracked before any scene runs, and the scene later gets InitFrame and
        // FrameFound for them.
        Assert.Equal(5, app.GetFoundFrameMarkers()[0].id);
        PageRecorder page = ShowCover();
        Assert.Contains("InitFrame 5", page.calls);
        Assert.Contains("FrameFound 5", page.calls);
        page.calls.Clear();
        marker.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
        Assert.Empty(app.GetFoundFrameMarkers());
        GUILayout.Press("Deactivate Image Target");
        Frame.Run(1);
        GUILayout.Press("Activate Image Target");
        Frame.Run(1);
        // Deactivating and reactivating the image target reaches the scene as Lost and Found for
        // the cover.
        Assert.Equal("FrameLost 5, Lost cover, Found cover", page.Log());
        Frame.NoExceptions();
    }

    [Fact]
    public void AppearScalesInWithItsEasingAndDisappearHides()
    {
        Host.Reset();
        GameObject go = new GameObject("Pop");
        go.transform.localScale = new Vector3(2f, 2f, 2f);
        AppearController appear = go.AddComponent<AppearController>();
        // Adding the component hides the object and zeroes its scale, yet the 2 set before is what
        // Appear grows back to.
        Assert.False(go.activeSelf);
        Assert.Equal(Vector3.zero, go.transform.localScale);
        appear.Appear();
        Frame.Run(9); // 0.3 of 0.5 s: OutBack overshoots, 2 * 1.0994
        Assert.InRange(go.transform.localScale.x, 2.19f, 2.21f);
        // By now 18 frames have run, past the 15 of the 0.5 s, so the scale has settled on the
        // stored 2.
        Frame.Run(9);
        Assert.Equal(new Vector3(2f, 2f, 2f), go.transform.localScale);
        appear.m_Easing = Ease.Easing.Linear;
        appear.Disappear();
        // At 9 frames for 0.3 s, a frame is 1/30 s, so 3 frames are 0.1 of 0.5 s; Linear gives 2 *
        // (1 - 0.2) = 1.6.
        Frame.Run(3);
        Assert.InRange(go.transform.localScale.x, 1.5f, 1.65f);
        // 15 frames make the full 0.5 s, and the 3 already run give some slack.
        Frame.Run(15);
        Assert.False(go.activeSelf);
        Assert.Equal(Vector3.zero, go.transform.localScale);
    }

    [Fact]
    public void PriorQueueDequeuesByPriorityAndReplacesARequeuedItem()
    {
        PriorQueue<string, int> queue = new PriorQueue<string, int>();
        queue.Enqueue("a", 3);
        queue.Enqueue("b", 1);
        queue.Enqueue("c", 2);
        queue.Enqueue("d", 2);
        // Enqueuing "a" again replaces its entry, so the count is 4, not 5; the lowest priority
        // leaves first, and the tie at 2 leaves in insertion order.
        queue.Enqueue("a", 0);
        Assert.Equal(4, queue.Count);
        Assert.Equal("a", queue.Dequeue());
        Assert.Equal("b", queue.Dequeue());
        Assert.Equal("c", queue.Dequeue());
        Assert.Equal("d", queue.Dequeue());
        Assert.Equal(0, queue.Count);
    }

    [Fact]
    public void SplineUtilWrapsAndClampsIndices()
    {
        Assert.Equal(3, SplineUtil.WrapIndex(-1, 4));
        // -5 mod 4 is -1, plus 4 gives 3.
        Assert.Equal(3, SplineUtil.WrapIndex(-5, 4));
        Assert.Equal(0, SplineUtil.WrapIndex(-4, 4));
        Assert.Equal(3, SplineUtil.WrapIndex(3, 4));
        Assert.Equal(1, SplineUtil.WrapIndex(5, 4));
        Assert.Equal(0, SplineUtil.ClampIndex(-2, 4));
        Assert.Equal(2, SplineUtil.ClampIndex(2, 4));
        // Indices past the end clamp to count - 1.
        Assert.Equal(3, SplineUtil.ClampIndex(7, 4));
    }

    [Fact]
    public void SplineUtilWrapsPositions()
    {
        Assert.Equal(3f, SplineUtil.WrapPosition(BaseSpline.SplineWrapMode.Loop, -1f, 4f));
        Assert.Equal(1f, SplineUtil.WrapPosition(BaseSpline.SplineWrapMode.Loop, 9f, 4f));
        // PingPong mirrors at the ends with period 8: 5 reflects to 8 - 5 = 3, 9 is 1 past a full
        // period, and -1 mirrors to 1.
        Assert.Equal(3f, SplineUtil.WrapPosition(BaseSpline.SplineWrapMode.PingPong, 5f, 4f));
        Assert.Equal(1f, SplineUtil.WrapPosition(BaseSpline.SplineWrapMode.PingPong, 9f, 4f));
        Assert.Equal(1f, SplineUtil.WrapPosition(BaseSpline.SplineWrapMode.PingPong, -1f, 4f));
        Assert.Equal(3f, SplineUtil.WrapPosition(BaseSpline.SplineWrapMode.PingPong, -5f, 4f));
        // Once clamps to the range 0 to 4.
        Assert.Equal(0f, SplineUtil.WrapPosition(BaseSpline.SplineWrapMode.Once, -1f, 4f));
        Assert.Equal(2f, SplineUtil.WrapPosition(BaseSpline.SplineWrapMode.Once, 2f, 4f));
        Assert.Equal(4f, SplineUtil.WrapPosition(BaseSpline.SplineWrapMode.Once, 5f, 4f));
    }
}
