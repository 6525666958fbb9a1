// Stand-in for Unity's VideoPlayer: plays its clip from its first frame and reports the end once the clip's length has passed.
using System;

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        /// <summary>
        /// Seconds; set by the host.
        /// </summary>
        public double length { get; set; }
    }

    /// <summary>
    /// A MonoBehaviour here (a Behaviour in the engine) so that the host's frames reach its Start and Update.
    /// </summary>
    public class VideoPlayer : MonoBehaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        [NonSerialized] private float startedAt;

        public VideoClip clip { get; set; }

        [field: NonSerialized]
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Raised once when the clip has played to its end.
        /// </summary>
        public event EventHandler loopPointReached;

        public void Play()
        {
            isPlaying = true;
            startedAt = Time.time;
        }

        private void Start() => Play();

        private void Update()
        {
            if (isPlaying && clip != null && Time.time - startedAt >= clip.length)
            {
                isPlaying = false;
                loopPointReached?.Invoke(this);
            }
        }
    }
}
