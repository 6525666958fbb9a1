/*
 * Static scene hooks: OnSceneLoaded, which AgentSpawner answers by spawning, and onSceneChange,
 * which carries a scene index and restarts the session.
 */
using System;
using UnityEngine;

public class StaticEvents : MonoBehaviour
{
    public static Action OnSceneLoaded;

    public static void Fire_OnSceneLoaded()
    {
        OnSceneLoaded?.Invoke();
    }

    public void OnDestroy()
    {
        var fields = GetType().GetFields();
        foreach (var field in fields)
            field.SetValue(this, null);
    }
    public static Action<int> onSceneChange;
    public static void Fire_onSceneChange(int sceneIndex)
    {
        onSceneChange?.Invoke(sceneIndex);
    }
}
