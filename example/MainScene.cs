/*
 * Assembles the main scene in code under one root that stays inactive while it is filled, so each
 * added component gets Awake and OnEnable only when Build activates the root at the end, once
 * every field is set. Build returns the AppController, using Child for each object and AppScreen
 * for each screen with its controller and buttons.
 */
using UnityEngine;

// Builds what the app's main scene holds in the Unity editor: the AR camera, the AppController object, the four app
// screens with their buttons and the page image targets, with the inspector fields wired.
public static class MainScene
{
    /// <summary>
    /// Paired by index with Markers, which must be at least as long: Build uses Pages[i] as the
    /// bundle and data set name and Markers[i] as that page's marker and image target, so Scene6
    /// goes with page6.
    /// </summary>
    public static readonly string[] Pages = { "Scene1", "Scene2", "Scene3", "Scene4", "Scene6", "Scene7" };
    public static readonly string[] Markers = { "cover", "page2", "page3", "page4", "page6", "page7" };

    public static AppController Build()
    {
        GameObject root = new GameObject("MainScene");
        root.SetActive(false);

        GameObject arCamera = Child(root, "ARCamera");
        arCamera.tag = "MainCamera";
        arCamera.AddComponent<Camera>();
        arCamera.AddComponent<QCARBehaviour>();

        GameObject appObject = Child(root, "AppController");
        AppController app = appObject.AddComponent<AppController>();
        appObject.AddComponent<GUIManager>();
        appObject.AddComponent<GestureController>();

        app.m_SubSceneRoot = Child(root, "SubSceneRoot");
        // A null controller leaves m_GUIController unset and no button names follow, so the
        // loading screen gets neither a controller nor buttons.
        app.m_LoadingScreen = AppScreen(root, "LoadingScreen", null);
        app.m_MainMenuScreen = AppScreen(root, "MainMenuScreen", typeof(MainMenuScreenController), "play", "about");
        app.m_AboutScreen = AppScreen(root, "AboutScreen", typeof(AboutScreenController), "back");
        // The cast on the next line holds only because AppScreen added MainARScreenController as
        // this screen's m_GUIController.
        app.m_MainARScreen = AppScreen(root, "MainARScreen", typeof(MainARScreenController), "back");
        ((MainARScreenController)app.m_MainARScreen.m_GUIController).m_LoadingLabel = Child(app.m_MainARScreen.gameObject, "LoadingLabel");

        app.m_SceneData = new AppController.SceneData[Pages.Length];
        for (int i = 0; i < Pages.Length; i++)
        {
            AppController.SceneData data = new AppController.SceneData();
            data.m_AssetBundleName = Pages[i];
            data.m_DataSet = Pages[i];
            data.m_Markers = new string[] { Markers[i] };
            app.m_SceneData[i] = data;

            GameObject target = Child(root, "ImageTarget_" + Markers[i]);
            target.AddComponent<ImageTargetBehaviour>().m_TrackableName = Markers[i];
            target.AddComponent<ImageMarkerHandler>();
        }

        root.SetActive(true);
        return app;
    }

    public static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        // Assigning parent keeps the new object's world position, so its local position is set
        // relative to the parent.
        go.transform.parent = parent.transform;
        return go;
    }

    // A screen with its controller and its buttons (children named as the controller expects them).
    public static BaseGUIScreen AppScreen(GameObject parent, string name, System.Type controller, params string[] buttons)
    {
        GameObject go = Child(parent, name);
        BaseGUIScreen screen = go.AddComponent<GUIScreen>();
        if (controller != null)
        {
            // The given type must derive from MonoBehaviour, or this cast throws.
            screen.m_GUIController = (MonoBehaviour)go.AddComponent(controller);
        }
        foreach (string button in buttons)
        {
            Child(go, button).AddComponent<GUIButton>();
        }
        return screen;
    }
}
