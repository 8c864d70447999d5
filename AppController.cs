/*
 * Runs the AR app's flow as a state machine driven by Vuforia and GUI callbacks. After
 * OnVuforiaInitialized the app waits in Idle. An image marker listed in m_SceneData then makes
 * OnImageMarkerFound unload the other data sets and call StartScene, which starts a bundle
 * download that Update polls until UpdateLoadingAssetBundle instantiates the scene and hands it
 * the markers. In RunningScene, marker and gesture callbacks are forwarded to the scene
 * controller. StopScene defers CleanScene until the AR screen switch completes, and
 * ReInitialization then makes Update call InitAR and return to Idle.
 */
using UnityEngine;

public class AppController : BaseAppController
{
    /// <summary>
    /// One entry per loadable scene: the bundle to load, the data set it uses, and the marker ids
    /// that start it.
    /// </summary>
    [System.Serializable]
    public class SceneData
    {
        public string m_AssetBundleName;
        public string m_DataSet;
        public string[] m_Markers;

        /// <summary>
        /// Runtime-only flag that LoadDataSets and UnLoadDataSets keep in step, so a set is not
        /// loaded twice.
        /// </summary>
        [HideInInspector]
        public bool m_Loaded = false;
    }


    /// <summary>
    /// Only RunningScene lets input and marker events reach the scene controller, and Idle is the
    /// only state in which a found marker starts a load.
    /// </summary>
    private enum State
    {
        Idle,
        Initialization,
        LoadingAssetBundle,        
        RunningScene,        
        ReInitialization,
    }


    /// <summary>
    /// Set by StopScene and consumed by OnScreenSwitchComplete, so the scene is torn down only
    /// after the switch to the AR screen has finished.
    /// </summary>
    private bool m_StopScene = false;
    /// <summary>
    /// The download in progress; it is set in StartScene and cleared in the frame the download
    /// finishes.
    /// </summary>
    private WWW m_AssetBundleLoader;
    /// <summary>
    /// Kept so CleanScene can unload the bundle's assets when the scene stops.
    /// </summary>
    private AssetBundle m_AssetBundle;

    /// <summary>
    /// Either the test controller or the root component of the instantiated bundle scene; the
    /// forwarding methods rely on it being set whenever the state is RunningScene.
    /// </summary>
    private BaseSceneController m_BaseSceneController = null;
    private State m_State;

    public GameObject m_SubSceneRoot;
    /// <summary>
    /// When assigned, the app skips the loading screen and bundle loading and runs this controller
    /// directly.
    /// </summary>
    public BaseSceneController m_TestSceneController;
    public GameObject m_OptionalStatusLabel;
    public BaseGUIScreen m_LoadingScreen;
    public BaseGUIScreen m_MainMenuScreen;
    public BaseGUIScreen m_AboutScreen;
    public BaseGUIScreen m_MainARScreen;

    public SceneData[] m_SceneData;

    public static AppController instance
    {
        get
        {
            // s_Instance comes from the base class; the cast assumes the singleton is this
            // subclass.
            return (AppController)s_Instance;
        }
    }


    public override void OnStart()
    {
        // Update does nothing in this state; OnVuforiaInitialized moves the app on.
        m_State = State.Initialization;

        if (m_TestSceneController != null)
        {
            m_BaseSceneController = m_TestSceneController;

            // The test scene is prepared at once, and its events start flowing once
            // OnVuforiaInitialized sets RunningScene.
            InitAR();
            ScenePrepare();
        }
        else
        {
            GUIManager.instance.SwitchToScreenInstant(m_LoadingScreen);
        }
    }

    void Update()
    {
        switch (m_State)
        {            
            case State.Initialization:
                break;

            // Reached after a failed load or after CleanScene; it re-runs InitAR, then returns to
            // Idle so a found marker can start a scene again.
            case State.ReInitialization:
                InitAR();                
                m_State = State.Idle;                
                break;

            // Polled every frame because the WWW download completes asynchronously.
            case State.LoadingAssetBundle:
                UpdateLoadingAssetBundle();
                break;
        }
    }

    public void MainMenu_PlayButton()
    {
        GUIManager.instance.SwitchToScreenProgressive(m_MainARScreen);
        InitAR();
    }

    public void MainMenu_AboutButton()
    {
        GUIManager.instance.SwitchToScreenProgressive(m_AboutScreen);
    }

    public void About_BackButton()
    {
        GUIManager.instance.SwitchToScreenProgressive(m_MainMenuScreen);
    }

    public void MainAR_BackButton()
    {
        // Loads level index 1 through the Common helper.
        Common.LoadLevelWorkaround(1);
    }

    public void StartScene(string scenename)
    {
        
        string filepath = "file papth is empty";        

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            //Path to assets    
            filepath = "file://" + Application.streamingAssetsPath + "/Scenes/" + scenename + ".unity3d";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            filepath = "jar:file://" + Application.dataPath + "!/assets/" + "Scenes/" + scenename + ".unity3d";
            Debug.LogError("path to assets: " + filepath);
        }        
        else
        {
            filepath = "file://" + Application.streamingAssetsPath + "/" + "Scenes/" + scenename + ".unity3d";
            Debug.LogError("- path to assets: " + filepath);
        }

        m_AssetBundleLoader = new WWW(filepath);
        // Leaving Idle also stops OnImageMarkerFound from starting a second load while this one
        // runs.
        m_State = State.LoadingAssetBundle;

        // Input stays off until UpdateLoadingAssetBundle finishes, whether the download succeeds
        // or fails.
        GUIManager.instance.inputEnabled = false;        
        ((IGUIController)m_MainARScreen.m_GUIController).OnMessage("show_loading", null);
    }

    /// <summary>
    /// Does nothing until the download is done. The bundle's main asset must be a GameObject with a
    /// BaseSceneController on its root, which is parented under m_SubSceneRoot and then prepared.
    /// </summary>
    void UpdateLoadingAssetBundle()
    {
        // wait until asset bundle is loaded
        if (m_AssetBundleLoader != null && m_AssetBundleLoader.isDone)
        {
            if (m_AssetBundleLoader.error == null)
            {
                // instantiate asset bundle, make it child of m_SubSceneRoot
                if (m_AssetBundleLoader.assetBundle != null)
                {
                    m_AssetBundle = m_AssetBundleLoader.assetBundle;
                    GameObject scene = (GameObject)Instantiate(m_AssetBundle.mainAsset);
                    m_BaseSceneController = scene.GetComponent<BaseSceneController>();
                    m_BaseSceneController.transform.parent = m_SubSceneRoot.transform;

                    ScenePrepare();
                }

            }
            else
            {                
                Debug.LogError(m_AssetBundleLoader.error);
            }

            // Runs on both success and error, so the loader is released and the next StartScene
            // starts fresh.
            m_AssetBundleLoader.Dispose();
            m_AssetBundleLoader = null;
            // A failed download, or a bundle that yields no asset bundle, leaves the controller
            // null, so the app falls back to ReInitialization and then Idle.
            m_State = m_BaseSceneController != null ? State.RunningScene : State.ReInitialization;

            GUIManager.instance.inputEnabled = true;
        }
    }

    /// <summary>
    /// Order matters: OnStart runs first, then every known image and frame marker is registered,
    /// and last the markers already found are passed on as found events, so a scene loaded while
    /// its marker is in view reacts at once.
    /// </summary>
    private void ScenePrepare()
    {
        ((ISceneController)m_BaseSceneController.m_SceneController).OnStart();

        // pass image markers
        foreach (BaseAppController.ImageMarkerObject imo in GetImageMarkers())
        {
            ((ISceneController)m_BaseSceneController.m_SceneController).InitImageMarker(imo);
        }

        // pass frame markers
        foreach (BaseAppController.FrameMarkerObject fmo in GetFrameMarkers())
        {
            ((ISceneController)m_BaseSceneController.m_SceneController).InitFrameMarker(fmo);
        }

        // pass found image markers
        foreach (BaseAppController.ImageMarkerObject imo in GetFoundImageMarkers())
        {
            ((ISceneController)m_BaseSceneController.m_SceneController).OnImageMarkerFound(imo);
        }

        // pass found frame markers
        foreach (BaseAppController.FrameMarkerObject fmo in GetFoundFrameMarkers())
        {
            ((ISceneController)m_BaseSceneController.m_SceneController).OnFrameMarkerFound(fmo);
        }
    }

    /// <summary>
    /// Only flags the stop; the teardown waits for OnScreenSwitchComplete.
    /// </summary>
    public void StopScene()
    {
        m_StopScene = true;
        GUIManager.instance.SwitchToScreenProgressive(m_MainARScreen);        
    }

    /// <summary>
    /// Reverses ScenePrepare: markers are deinitialized before OnStop and before the scene object
    /// is destroyed. Unload(true) also releases assets already loaded from the bundle.
    /// </summary>
    private void CleanScene()
    {
        if (m_BaseSceneController != null)
        {
            // clean registed markers
            foreach (BaseAppController.ImageMarkerObject imo in GetImageMarkers())
            {
                ((ISceneController)m_BaseSceneController.m_SceneController).DeInitImageMarker(imo);
            }

            // clear registed frame markers
            foreach (BaseAppController.FrameMarkerObject fmo in GetFrameMarkers())
            {
                ((ISceneController)m_BaseSceneController.m_SceneController).DeInitFrameMarker(fmo);
            }

            // clean scene with controller
            ((ISceneController)m_BaseSceneController.m_SceneController).OnStop();
            Destroy(m_BaseSceneController.gameObject);
            m_BaseSceneController = null;
        }

        // clean asset bundle of the scene
        if (m_AssetBundle != null)
        {
            m_AssetBundle.Unload(true);
            Destroy(m_AssetBundle);
            m_AssetBundle = null;
        }
        
        // Update re-runs InitAR in the next frame and then returns to Idle.
        m_State = State.ReInitialization;
    }

    public override void OnVuforiaInitialized()
    {
        GUIManager.instance.SwitchToScreenProgressive(m_MainMenuScreen);

        if (m_TestSceneController != null)
        {
            // With a test controller the prepared scene goes straight to RunningScene; otherwise
            // the app waits in Idle for a marker.
            m_State = State.RunningScene;
        }
        else
        {
            m_State = State.Idle;
        }
    }    

    public override void OnScreenSwitchComplete(BaseGUIScreen scr)
    {        
        // Only a finished switch to the AR screen with a stop pending triggers cleanup; other
        // screen switches are ignored.
        if (scr == m_MainARScreen && m_StopScene)         
        {
            CleanScene();
            m_StopScene = false;
        }
    }

    public override void OnInitAR()
    {
        LoadDataSets();        
    }

    public override void SwipeEndHandler(SwipeInfo sw)
    {
        // Each gesture handler forwards only in RunningScene, when a scene controller exists.
        if (m_State == State.RunningScene)
        {
            ((ISceneController)m_BaseSceneController.m_SceneController).OnSwipeEnd(sw);
        }
    }	

    public override void OnDeInitAR()
    {
        // Unloads every configured data set without changing the m_Loaded flags.
        foreach (SceneData data in m_SceneData)
        {
            UnLoadDataSet(data.m_DataSet);
        }        
    }

    public override void OnFrameMarkerFound(FrameMarkerObject fmo)
    {
        switch (m_State)
        {            
            case State.RunningScene:
                ((ISceneController)m_BaseSceneController.m_SceneController).OnFrameMarkerFound(fmo);
                break;
        }        
    }

    public override void OnFrameMarkerLost(FrameMarkerObject fmo)
    {
        switch (m_State)
        {            
            case State.RunningScene:
                ((ISceneController)m_BaseSceneController.m_SceneController).OnFrameMarkerLost(fmo);
                break;
        }        
    }

    public override void OnImageMarkerFound(ImageMarkerObject imo)
    {        
        switch (m_State)
        {
            case State.Idle:
                // The marker id selects the scene; unknown ids leave the app in Idle.
                SceneData data = FindSceneData(imo.id);

                if (data != null)
                {
                    // Only the chosen scene's data set stays loaded while the scene runs;
                    // LoadDataSets reloads the others later.
                    UnLoadDataSets(data.m_DataSet);                    
                    StartScene(data.m_AssetBundleName);                    
                }

                break;

            case State.RunningScene:
                ((ISceneController)m_BaseSceneController.m_SceneController).OnImageMarkerFound(imo);

                // The status label is hidden while a scene tracks its marker, and
                // OnImageMarkerLost shows it again only in Idle.
                if (m_OptionalStatusLabel != null)
                {
                    m_OptionalStatusLabel.SetActive(false);
                }
                break;
        }                
    }

    public override void OnImageMarkerLost(ImageMarkerObject imo)
    {
        switch (m_State)
        {
            case State.RunningScene:
                ((ISceneController)m_BaseSceneController.m_SceneController).OnImageMarkerLost(imo);
                break;

            case State.Idle:
                if (m_OptionalStatusLabel != null)
                {
                    m_OptionalStatusLabel.SetActive(true);
                }
                break;
        }        
    }    

    /// <summary>
    /// Compares data set names, so every entry sharing the kept name stays loaded. Example: sets
    /// "A", "B", "A" with except "A" unload only "B" and clear its flag.
    /// </summary>
    public void UnLoadDataSets(string except)
    {
        foreach (SceneData data in m_SceneData)
        {
            if (data.m_DataSet != except)
            {
                UnLoadDataSet(data.m_DataSet);                
                data.m_Loaded = false;
            }
        }
    }

    /// <summary>
    /// Loads only the entries whose flag is false, so after UnLoadDataSets("A") only the sets that
    /// were unloaded are loaded again.
    /// </summary>
    public void LoadDataSets()
    {
        foreach (SceneData data in m_SceneData)
        {
            if (!data.m_Loaded)
            {
                LoadDataSet(data.m_DataSet);
                data.m_Loaded = true;
            }
        }
    }

    /// <summary>
    /// Returns the first entry, in array order, whose marker list contains id, or null if none
    /// does.
    /// </summary>
    public SceneData FindSceneData(string id)
    {        
        foreach (SceneData data in m_SceneData)
        {
            foreach (string marker in data.m_Markers)
            {
                if (marker == id)
                {
                    return data;
                }
            }
        }

        return null;
    }

    public override void SwipeStartHandler(SwipeInfo sw)
    {
        if (m_State == State.RunningScene)
        {
            ((ISceneController)m_BaseSceneController.m_SceneController).OnSwipeStart(sw);
        }
    }

    public override void SwipingHandler(SwipeInfo sw)
    {
        if (m_State == State.RunningScene)
        {
            ((ISceneController)m_BaseSceneController.m_SceneController).OnSwiping(sw);
        }
    }
	
	public override void SwipeHandler(SwipeInfo sw)
	{
        if (m_State == State.RunningScene)
        {
            ((ISceneController)m_BaseSceneController.m_SceneController).OnSwipe(sw);
        }
	}

    public override void PinchHandler(PinchInfo pi)
    {
        if (m_State == State.RunningScene)
        {
            ((ISceneController)m_BaseSceneController.m_SceneController).OnPinch(pi);
        }
    }

    public override void RotateHandler(RotateInfo ri)
    {
        if (m_State == State.RunningScene)
        {
            ((ISceneController)m_BaseSceneController.m_SceneController).OnRotate(ri);
        }
    }
	
	public override void ShortTapHandler(Vector2 pos)
	{
        // Taps over an NGUI widget, where UICamera.hoveredObject is set, are kept from the scene.
        if (m_State == State.RunningScene && UICamera.hoveredObject == null)
        {
            ((ISceneController)m_BaseSceneController.m_SceneController).OnShortTap(pos);
        }
	}	
}
