// Stand-in for iTween (tween library): Hash and MoveTo with position, time, easetype and oncomplete: written from the calls the scripts make.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    private Vector3 m_From;
    private Vector3 m_To;
    private float m_Time;
    private float m_Elapsed;
    private string m_EaseType;
    private string m_OnComplete;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    // A new move replaces one still running on the target, as iTween's conflict check does.
    public static void MoveTo(GameObject target, Hashtable args)
    {
        foreach (iTween old in target.GetComponents<iTween>())
        {
            old.enabled = false;
            Destroy(old);
        }
        iTween tween = target.AddComponent<iTween>();
        tween.m_To = (Vector3)args["position"];
        tween.m_Time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.m_EaseType = (string)args["easetype"];
        tween.m_OnComplete = (string)args["oncomplete"];
    }

    private void Start() { m_From = transform.position; }

    private void Update()
    {
        m_Elapsed += Time.deltaTime;
        float p = Mathf.Clamp01(m_Elapsed / m_Time);
        transform.position = m_From + (m_To - m_From) * Ease(p);
        if (p >= 1f)
        {
            enabled = false;
            Destroy(this);
            if (m_OnComplete != null)
            {
                gameObject.SendMessage(m_OnComplete, null, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    // easeOutQuint and linear; anything else gets iTween's default, easeOutExpo.
    private float Ease(float t)
    {
        if (m_EaseType == "linear")
        {
            return t;
        }
        if (m_EaseType == "easeOutQuint")
        {
            t -= 1f;
            return t * t * t * t * t + 1f;
        }
        return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
    }
}
