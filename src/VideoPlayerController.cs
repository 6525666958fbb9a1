using UnityEngine;
using UnityEngine.Video;

/// <summary>
/// Loads the main menu when the clip finishes.
/// </summary>
public class VideoPlayerController : MonoBehaviour
{
    VideoPlayer videoPlayer;

    private void Awake()
    {
        videoPlayer = GetComponent<VideoPlayer>();
        videoPlayer.loopPointReached += vp => EndReached();
        // A fallback timer one second after the clip length; Invoke calls by name a method
        // without parameters.
        Invoke("EndReached", (float)videoPlayer.clip.length + 1);
    }

    void EndReached()
    {
        Scenes.LoadScene(SceneIndex.System_MainMenu);
    }
}
