// Stand-in for Unity's animation, audio, particle, renderer, canvas group, camera, gizmo, cursor, device and screenshot parts: nothing is shown or heard, the state is kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Keeps its parameters; a trigger stays set (GetBool reads it), as no state machine consumes it here.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public bool applyRootMotion { get; set; }

        public void SetBool(string name, bool value) => parameters[name] = value;

        public bool GetBool(string name) => parameters.TryGetValue(name, out var value) && value;

        public void SetTrigger(string name) => parameters[name] = true;
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class AnimationEvent
    {
    }

    /// <summary>
    /// Plays its clip: isPlaying until the clip's length has passed.
    /// </summary>
    public class Animation : Behaviour
    {
        [NonSerialized] private float playingUntil;

        public AnimationClip clip { get; set; }

        public bool isPlaying => Time.time < playingUntil;

        public bool Play()
        {
            if (clip == null)
                return false;
            playingUntil = Time.time + clip.length;
            return true;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    /// <summary>
    /// isPlaying while its clip, or a one-shot clip, is within its length.
    /// </summary>
    public class AudioSource : Behaviour
    {
        [NonSerialized] private float playingUntil;

        public AudioClip clip { get; set; }

        public bool isPlaying => Time.time < playingUntil;

        public void Play() => playingUntil = clip == null ? 0f : Time.time + clip.length;

        public void Stop() => playingUntil = 0f;

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null)
                playingUntil = Math.Max(playingUntil, Time.time + clip.length);
        }
    }

    /// <summary>
    /// Plays on from the first Play, as a looping system does.
    /// </summary>
    public class ParticleSystem : Component
    {
        [NonSerialized] private bool playing;

        public bool isPlaying => playing;

        public void Play() => playing = true;
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value) => colors[name] = value;

        /// <summary>
        /// A colour never set reads as clear black.
        /// </summary>
        public Color GetColor(string name) => colors.TryGetValue(name, out var value) ? value : default;
    }

    public class MeshRenderer : Component
    {
        [NonSerialized] private Material _material;

        /// <summary>
        /// This renderer's own material, made on first use.
        /// </summary>
        public Material material => _material ??= new Material { name = name + " (Instance)" };
    }

    public class Sprite : Object
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public class Camera : Behaviour
    {
        private const float Width = 1920f, Height = 1080f, FieldOfView = 60f;

        /// <summary>
        /// The first enabled camera on an active object tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        /// <summary>
        /// Pixels on a 1920x1080 screen seen with a 60 degree vertical field of view; z is the depth in front of
        /// the camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var focal = Height / 2f / MathF.Tan(FieldOfView * MathF.PI / 360f);
            return new Vector3(Width / 2f + p.x * focal / p.z, Height / 2f + p.y * focal / p.z, p.z);
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    public static class Cursor
    {
        static Cursor()
        {
            UnityHost.WorldReset += () =>
            {
                lockState = CursorLockMode.None;
                visible = true;
            };
        }

        public static CursorLockMode lockState { get; set; }

        public static bool visible { get; set; } = true;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// A hash of this machine's id (or its name where it has none): the same on every run here.
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                var id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(id))).ToLowerInvariant();
            }
        }
    }

    public static class ScreenCapture
    {
        private const string BlankPng = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=";

        /// <summary>
        /// Nothing is drawn here, so the picture is one clear pixel.
        /// </summary>
        public static void CaptureScreenshot(string filename) => File.WriteAllBytes(filename, Convert.FromBase64String(BlankPng));
    }
}
