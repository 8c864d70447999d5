// Stand-in for Vuforia (QCAR) for Unity: AR camera, trackables, image tracker and data sets: written from the calls the scripts make.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Imitates the Vuforia calls the scripts make: the AR camera raises tracker events, trackables
/// tell their registered handlers of status changes, and the image tracker creates, activates and
/// destroys data sets.
/// </summary>
public interface ITrackableEventHandler
{
    void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
}

public interface ITrackerEventHandler
{
    void OnInitialized();
    void OnTrackablesUpdated();
}

public class TrackableBehaviour : MonoBehaviour
{
    public enum Status { UNKNOWN, UNDEFINED, NOT_FOUND, DETECTED, TRACKED }

    public string m_TrackableName;
    private Status m_Status;
    [NonSerialized] private List<ITrackableEventHandler> m_Handlers = new List<ITrackableEventHandler>();

    public string TrackableName { get { return m_TrackableName; } }

    public void RegisterTrackableEventHandler(ITrackableEventHandler handler) { m_Handlers.Add(handler); }

    public bool UnregisterTrackableEventHandler(ITrackableEventHandler handler) { return m_Handlers.Remove(handler); }

    // Host: the tracker saw (or lost) this trackable; handlers hear of changes only.
    public void SetStatus(Status newStatus)
    {
        Status previous = m_Status;
        m_Status = newStatus;
        if (previous != newStatus)
        {
            foreach (ITrackableEventHandler handler in m_Handlers.ToArray())
            {
                Host.Guard(delegate { handler.OnTrackableStateChanged(previous, newStatus); });
            }
        }
    }
}

public class ImageTargetBehaviour : TrackableBehaviour
{
}

public interface Marker
{
    int MarkerID { get; }
}

public class MarkerBehaviour : TrackableBehaviour, Marker
{
    public int m_MarkerID;

    public Marker Marker { get { return this; } }

    int Marker.MarkerID { get { return m_MarkerID; } }
}

// The AR camera: reports that the tracker started once the device camera has opened (m_StartTime seconds), then
// that trackables were updated each frame.
public class QCARBehaviour : MonoBehaviour
{
    public float m_StartTime = 0.5f;
    [NonSerialized] private List<ITrackerEventHandler> m_Handlers = new List<ITrackerEventHandler>();
    [NonSerialized] private bool m_Initialized;
    [NonSerialized] private float m_Timer;

    public void RegisterTrackerEventHandler(ITrackerEventHandler handler)
    {
        m_Handlers.Add(handler);
        if (m_Initialized)
        {
            handler.OnInitialized();
        }
    }

    private void Update()
    {
        m_Timer += Time.deltaTime;
        if (!m_Initialized && m_Timer >= m_StartTime)
        {
            m_Initialized = true;
            foreach (ITrackerEventHandler handler in m_Handlers.ToArray())
            {
                handler.OnInitialized();
            }
        }
        foreach (ITrackerEventHandler handler in m_Handlers.ToArray())
        {
            handler.OnTrackablesUpdated();
        }
    }
}

public class TrackerManager
{
    private static TrackerManager s_Instance;
    private readonly ImageTracker m_ImageTracker = new ImageTracker();

    public static TrackerManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new TrackerManager();
            }
            return s_Instance;
        }
    }

    public static void Reset() { s_Instance = null; }

    public T GetTracker<T>() where T : class { return m_ImageTracker as T; }
}

public class ImageTracker
{
    private readonly List<DataSet> m_DataSets = new List<DataSet>();
    private readonly List<DataSet> m_Active = new List<DataSet>();

    public DataSet CreateDataSet()
    {
        DataSet ds = new DataSet();
        m_DataSets.Add(ds);
        return ds;
    }

    public bool ActivateDataSet(DataSet ds)
    {
        if (m_Active.Contains(ds))
        {
            return false;
        }
        m_Active.Add(ds);
        return true;
    }

    public bool DeactivateDataSet(DataSet ds) { return m_Active.Remove(ds); }

    public bool DestroyDataSet(DataSet ds, bool destroyTrackables)
    {
        if (m_Active.Contains(ds))
        {
            Debug.LogError("Cannot destroy an active data set " + ds.Path);
            return false;
        }
        return m_DataSets.Remove(ds);
    }

    public IEnumerable<DataSet> GetActiveDataSets() { return m_Active.ToArray(); }
}

public class DataSet
{
    public string Path { get; private set; }

    /// <summary>
    /// This stub always succeeds and only records the name, unlike Vuforia, whose Load reads the
    /// data set's files and returns false when they cannot be loaded.
    /// </summary>
    public bool Load(string name)
    {
        Path = name;
        return true;
    }
}
