/*
 * Holds an inspector reference to a scene controller behaviour and adds no logic.
 */
using UnityEngine;

public class BaseSceneController : MonoBehaviour
{
    public MonoBehaviour m_SceneController;
}
