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
        videoPlayer.loopPointReached += EndReached;
        // A fallback timer one second after the clip length; note that Invoke calls by name.
        Invoke("EndReached", (float)videoPlayer.clip.length + 1);
    }

    void EndReached(VideoPlayer vp)
    {
        Scenes.LoadScene(SceneIndex.System_MainMenu);
    }
}
