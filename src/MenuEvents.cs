/*
 * Static menu hooks for fader requests that carry a callback, loading progress and opening the
 * escape menu, each raised through a null-checked Fire_ method.
 */
using System;
using UnityEngine;

public class MenuEvents : MonoBehaviour
{
    public static Action<Action> onFaderActive;
    public static void Fire_onFaderActive(Action action = null) => onFaderActive?.Invoke(action);
    
    public static event Action<float> onLoadingScreen;

    public static void Fire_onLoadingScreen(float progressVal)
    {
        onLoadingScreen?.Invoke(progressVal);
    }
    
    public static Action onEscapeMenuActive;
    public static void Fire_onEscapeMenuActive() => onEscapeMenuActive?.Invoke();
    
    
    public void OnDestroy()
    {
        // GetFields returns public fields, static ones included, so this nulls onFaderActive and
        // onEscapeMenuActive.
        var fields = GetType().GetFields();
        foreach (var field in fields)
            field.SetValue(this, null);
    }
}
