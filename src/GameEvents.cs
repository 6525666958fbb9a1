/*
 * A static event hub: each public static Action is a channel any code can subscribe to, and each
 * Fire_ method invokes its channel through the null-conditional operator, so firing with no
 * subscribers does nothing. Publishers and listeners reference only these fields, never each
 * other. When the GameEvents component is destroyed, every public delegate field is cleared.
 */
using System;
using System.Reflection;
using UnityEngine;
public class GameEvents : MonoBehaviour
{
    public static Action<AudioClip> onMusicPlay;
    public static Action onMusicStop;

    //----------Player----------
    public static Action<Player> onPlayerInitialized;
    public static Action<AgentData> onPlayerDataChange;
    //--------------------------

    //---------Camera & Interaction---------
    public static Action<CameraMode> onCameraMode;
    public static Action<IInteractable> onInteractableActive;
    public static Action onCollected;


    /// <summary>
    /// GetFields with no binding flags returns public fields, static ones included, so
    /// SetValue(this, null) nulls every public static Action here and drops all subscribers, such
    /// as the lambdas Earphone adds in Start; anything subscribed before this point must subscribe
    /// again afterwards.
    /// </summary>
    public void OnDestroy()
    {
        var fields = GetType().GetFields();
        foreach (var field in fields)
        {
            field.SetValue(this, null);
        }
    }

    //-----------For DemoScene-------------
    public static Action<int> onQuestIndexUpdated;

    public static Action<string> onGestureAnimation;

    public static Action onBuyMetalandUsed;
    public static Action onCarUsed;
    public static Action onDressUsed;

    public static Action<int> onReachPlace;

    public static Action onChatTexted;

    public static Action onPlayerConnected;
    public static Action<string> onPlayerConnectionFailed;

    public static Action<string> onOpenInfo;
    public static Action<string, float> onTimedInfo;
    public static Action onCloseInfo;
    public static Action<bool> onSetTPSControl;
    /// <summary>
    /// Earphone restarts its music source with this clip, while Fire_onMusicStop sends it back to
    /// the default ambience.
    /// </summary>
    public static void Fire_onMusicPlay(AudioClip clip)
    {
        onMusicPlay?.Invoke(clip);
    }
    public static void Fire_onMusicStop()
    {
        onMusicStop?.Invoke();
    }
    public static void Fire_onPlayerInitialized(Player player)
    {
        onPlayerInitialized?.Invoke(player);
    }
    public static void Fire_onPlayerDataChange(AgentData agentData)
    {
        onPlayerDataChange?.Invoke(agentData);
    }
    /// <summary>
    /// AppearanceStand fires this with ThirdPerson when the player leaves the appearance state.
    /// </summary>
    public static void Fire_onCameraMode(CameraMode mode)
    {
        onCameraMode?.Invoke(mode);
    }
    public static void Fire_onInteractableActive(IInteractable interactable)
    {
        onInteractableActive?.Invoke(interactable);
    }
    public static void Fire_onCollected()
    {
        onCollected?.Invoke();
    }
    public static void Fire_onQuestIndexUpdated(int index)
    {
        onQuestIndexUpdated?.Invoke(index);
    }
    public static void Fire_onGestureAnimation(string animationIndex)
    {
        onGestureAnimation?.Invoke(animationIndex);
    }
    public static void Fire_onBuyMetalandUsed()
    {
        onBuyMetalandUsed?.Invoke();
    }
    public static void Fire_onCarUsed()
    {
        onCarUsed?.Invoke();
    }
    public static void Fire_onDressUsed()
    {
        onDressUsed?.Invoke();
    }
    public static void Fire_onReachPlace(int placeId)
    {
        onReachPlace?.Invoke(placeId);
    }
    public static void Fire_onChatTexted()
    {
        onChatTexted?.Invoke();
    }
    public static void Fire_onPlayerConnected()
    {
        onPlayerConnected?.Invoke();
    }
    public static void Fire_onPlayerConnectionFailed(string errorMessage)
    {
        onPlayerConnectionFailed?.Invoke(errorMessage);
    }
    public static void Fire_onOpenInfo(string text)
    {
        onOpenInfo?.Invoke(text);
    }
    /// <summary>
    /// t is passed to listeners as the second argument; callers that omit it send 1.
    /// </summary>
    public static void Fire_onTimedInfo(string text,float t = 1)
    {
        onTimedInfo?.Invoke(text, t);
    }
    public static void Fire_onCloseInfo()
    {
        onCloseInfo?.Invoke();
    }
    public static void Fire_onSetTPSControl(bool stat)
    {
        onSetTPSControl?.Invoke(stat);
    }
}
