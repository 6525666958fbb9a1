// Stand-in for Unity's Debug and Application: the console is the host's log; Quit and OpenURL are recorded there.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => UnityHost.Write("", message);

        public static void LogWarning(object message) => UnityHost.Write("Warning: ", message);

        public static void LogError(object message) => UnityHost.Write("Error: ", message);
    }

    public static class Application
    {
        /// <summary>
        /// Set by the host, as the build settings do.
        /// </summary>
        public static string version { get; internal set; } = "1.0.0";

        public static void Quit()
        {
            UnityHost.QuitRequested = true;
            Debug.Log("Application.Quit");
        }

        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }
}
