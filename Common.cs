/*
 * Loads a scene by build index through Application.LoadLevel, nothing more.
 */
using UnityEngine;

public static class Common
{
    public static void LoadLevelWorkaround(int level)
    {
        Application.LoadLevel(level);
    }
}
