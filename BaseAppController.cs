/*
 * Keeps one static app controller and builds a registry of image and frame markers from the
 * scene's tracker behaviours. It also tracks which of those markers are currently found, and loads
 * and unloads tracker data sets by name. InitAR must run before the Found and Lost calls, because
 * they only act on markers it registered. The empty virtual hooks at the end are what a subclass
 * overrides to react to markers, screen switches and gestures.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseAppController : MonoBehaviour, ITrackerEventHandler
{
    /// <summary>
    /// Pairs a trackable name, which is the key FindImageMarker matches, with its GameObject.
    /// </summary>
    public class ImageMarkerObject
    {
        public string id;
        public GameObject gameObject;

        public ImageMarkerObject(string id, GameObject gameObject)
        {
            this.id = id;
            this.gameObject = gameObject;
        }
    }

    public class FrameMarkerObject
    {
        public int id;
        public GameObject gameObject;

        public FrameMarkerObject(int id, GameObject gameObject)
        {
            this.id = id;
            this.gameObject = gameObject;
        }
    }

    /// <summary>
    /// Set in each Awake, so the last instance to wake wins; GUIManager and GestureController read
    /// it through baseinstance.
    /// </summary>
    protected static BaseAppController s_Instance;

    /// <summary>
    /// Filled by InitAR; the found lists hold the same object references, so Contains and Remove
    /// match them.
    /// </summary>
    private List<ImageMarkerObject> m_ImageMarkers = new List<ImageMarkerObject>();
    private List<FrameMarkerObject> m_FrameMarkers = new List<FrameMarkerObject>();
    private List<ImageMarkerObject> m_FoundImageMarkers = new List<ImageMarkerObject>();
    private List<FrameMarkerObject> m_FoundFrameMarkers = new List<FrameMarkerObject>();
    private Dictionary<string, DataSet> m_DataSets = new Dictionary<string, DataSet>();

    public static BaseAppController baseinstance
    {
        get
        {
            return s_Instance;
        }
    }

    protected virtual void Awake()
    {
        s_Instance = this;
    }

    protected virtual void Start()
    {
        // OnStart runs before registration, since OnInitialized may fire during
        // RegisterTrackerEventHandler.
        OnStart();

        // the AR camera calls OnInitialized when it has started (at once if it already has)
        QCARBehaviour qcar = (QCARBehaviour)FindObjectOfType(typeof(QCARBehaviour));

        if (qcar != null)
        {
            qcar.RegisterTrackerEventHandler(this);
        }
    }

    protected virtual void OnDestroy()
    {
        // Only the hook runs; the marker lists and loaded data sets are kept.
        DeInitAR();
    }

    public void OnInitialized()
    {
        OnVuforiaInitialized();
    }

    public void OnTrackablesUpdated()
    {
    }

    public void InitAR()
    {
        // Clearing first lets InitAR run again without duplicates; nothing counts as found until
        // the next Found call.
        m_ImageMarkers.Clear();
        m_FrameMarkers.Clear();
        m_FoundImageMarkers.Clear();
        m_FoundFrameMarkers.Clear();

        foreach (ImageTargetBehaviour itb in FindObjectsOfType(typeof(ImageTargetBehaviour)))
        {
            m_ImageMarkers.Add(new ImageMarkerObject(itb.TrackableName, itb.gameObject));
        }

        foreach (MarkerBehaviour mb in FindObjectsOfType(typeof(MarkerBehaviour)))
        {
            m_FrameMarkers.Add(new FrameMarkerObject(mb.Marker.MarkerID, mb.gameObject));
        }

        OnInitAR();
    }

    public void DeInitAR()
    {
        OnDeInitAR();
    }

    public void LoadDataSet(string name)
    {
        // A name that is already loaded is a no-op, so no second data set is created.
        if (m_DataSets.ContainsKey(name))
        {
            return;
        }

        ImageTracker tracker = TrackerManager.Instance.GetTracker<ImageTracker>();
        DataSet ds = tracker.CreateDataSet();

        // On failure the data set is destroyed and the name is not stored, so a later call with
        // the same name tries again.
        if (ds.Load(name))
        {
            tracker.ActivateDataSet(ds);
            m_DataSets[name] = ds;
        }
        else
        {
            tracker.DestroyDataSet(ds, false);
            Debug.LogError("Failed to load data set " + name);
        }
    }

    public void UnLoadDataSet(string name)
    {
        DataSet ds;

        // The null check keeps TryGetValue from throwing; unknown names do nothing.
        if (name != null && m_DataSets.TryGetValue(name, out ds))
        {
            ImageTracker tracker = TrackerManager.Instance.GetTracker<ImageTracker>();
            tracker.DeactivateDataSet(ds);
            tracker.DestroyDataSet(ds, false);
            m_DataSets.Remove(name);
        }
    }

    public ImageMarkerObject[] GetImageMarkers()
    {
        // Returns a new array, so callers may iterate while markers are found or lost.
        return m_ImageMarkers.ToArray();
    }

    public FrameMarkerObject[] GetFrameMarkers()
    {
        return m_FrameMarkers.ToArray();
    }

    public ImageMarkerObject[] GetFoundImageMarkers()
    {
        return m_FoundImageMarkers.ToArray();
    }

    public FrameMarkerObject[] GetFoundFrameMarkers()
    {
        return m_FoundFrameMarkers.ToArray();
    }

    /// <summary>
    /// Returns the first entry with that name, or null; with duplicate trackable names, later
    /// entries are never matched.
    /// </summary>
    private ImageMarkerObject FindImageMarker(string name)
    {
        foreach (ImageMarkerObject imo in m_ImageMarkers)
        {
            if (imo.id == name)
            {
                return imo;
            }
        }

        return null;
    }

    private FrameMarkerObject FindFrameMarker(int id)
    {
        foreach (FrameMarkerObject fmo in m_FrameMarkers)
        {
            if (fmo.id == id)
            {
                return fmo;
            }
        }

        return null;
    }

    /// <summary>
    /// Unknown names are ignored; a repeat call adds no duplicate but still calls
    /// OnImageMarkerFound.
    /// </summary>
    public void ImageMarkerFound(string name)
    {
        ImageMarkerObject imo = FindImageMarker(name);

        if (imo != null)
        {
            if (!m_FoundImageMarkers.Contains(imo))
            {
                m_FoundImageMarkers.Add(imo);
            }

            OnImageMarkerFound(imo);
        }
    }

    /// <summary>
    /// For any registered name the hook runs, even if the marker was not in the found list.
    /// </summary>
    public void ImageMarkerLost(string name)
    {
        ImageMarkerObject imo = FindImageMarker(name);

        if (imo != null)
        {
            m_FoundImageMarkers.Remove(imo);
            OnImageMarkerLost(imo);
        }
    }

    /// <summary>
    /// Same rules as the image versions, matched by numeric ID.
    /// </summary>
    public void FrameMarkerFound(int id)
    {
        FrameMarkerObject fmo = FindFrameMarker(id);

        if (fmo != null)
        {
            if (!m_FoundFrameMarkers.Contains(fmo))
            {
                m_FoundFrameMarkers.Add(fmo);
            }

            OnFrameMarkerFound(fmo);
        }
    }

    public void FrameMarkerLost(int id)
    {
        FrameMarkerObject fmo = FindFrameMarker(id);

        if (fmo != null)
        {
            m_FoundFrameMarkers.Remove(fmo);
            OnFrameMarkerLost(fmo);
        }
    }

    /// <summary>
    /// GUIManager calls OnScreenSwitchComplete when a progressive switch ends; GestureController
    /// calls the gesture handlers.
    /// </summary>
    public virtual void OnStart() { }
    public virtual void OnVuforiaInitialized() { }
    public virtual void OnScreenSwitchComplete(BaseGUIScreen scr) { }
    public virtual void OnInitAR() { }
    public virtual void OnDeInitAR() { }
    public virtual void OnImageMarkerFound(ImageMarkerObject imo) { }
    public virtual void OnImageMarkerLost(ImageMarkerObject imo) { }
    public virtual void OnFrameMarkerFound(FrameMarkerObject fmo) { }
    public virtual void OnFrameMarkerLost(FrameMarkerObject fmo) { }
    public virtual void SwipeStartHandler(SwipeInfo sw) { }
    public virtual void SwipingHandler(SwipeInfo sw) { }
    public virtual void SwipeEndHandler(SwipeInfo sw) { }
    public virtual void SwipeHandler(SwipeInfo sw) { }
    public virtual void PinchHandler(PinchInfo pi) { }
    public virtual void RotateHandler(RotateInfo ri) { }
    public virtual void ShortTapHandler(Vector2 pos) { }
}
