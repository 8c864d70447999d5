// Stand-in for NGUI (Unity UI library) 2.x: NGUITools activation, UICamera, widgets, panels, Localization: written from the calls the scripts make.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        if (state)
        {
            Activate(go.transform);
        }
        else
        {
            go.SetActive(false);
        }
    }

    public static void SetActiveChildren(GameObject go, bool state)
    {
        foreach (Transform child in go.transform)
        {
            SetActive(child.gameObject, state);
        }
    }

    // As NGUI does: children are switched on too unless one of them is already on.
    private static void Activate(Transform t)
    {
        t.gameObject.SetActive(true);
        foreach (Transform child in t)
        {
            if (child.gameObject.activeSelf)
            {
                return;
            }
        }
        foreach (Transform child in t)
        {
            Activate(child);
        }
    }
}

// The UI event camera: hoveredObject is the widget under the touch (set by the host); currentCamera the UI camera.
public class UICamera : MonoBehaviour
{
    public static GameObject hoveredObject;
    public static Camera currentCamera;

    public static void Reset()
    {
        hoveredObject = null;
        currentCamera = null;
    }

    private void Update() { currentCamera = camera; }
}

public class UIWidget : MonoBehaviour
{
    public float alpha = 1f;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
}

// currentLanguage picks the language file from languages by name and reads its "key = value" lines.
public class Localization : MonoBehaviour
{
    public TextAsset[] languages;
    private string m_Language;
    private Dictionary<string, string> m_Values = new Dictionary<string, string>();

    public string currentLanguage
    {
        get { return m_Language; }
        set
        {
            m_Language = value;
            m_Values.Clear();
            foreach (TextAsset asset in languages)
            {
                if (asset.name != value)
                {
                    continue;
                }
                foreach (string raw in asset.text.Split('\n'))
                {
                    string line = raw.Trim();
                    int eq = line.IndexOf('=');
                    if (eq > 0 && !line.StartsWith("//"))
                    {
                        m_Values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
                    }
                }
            }
        }
    }

    public string Get(string key)
    {
        string value;
        return m_Values.TryGetValue(key, out value) ? value : key;
    }
}
