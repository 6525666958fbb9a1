/*
 * Maps SceneIndex values to build indexes and to a fixed list of scene names.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    private static string[] sceneNames = new string[]{ "Intro", "Transition", "MainMenu", "Character Creation", "Lobby", "PriveVia Building", "PriveVia Metaland", "PriveVia Ground Floor", "PriveVia First Floor", "PriveVia Second Floor", "PriveVia Seltator" ,"PriveVia Binance" ,"PriveVia Terrace"};

    /// <summary>
    /// Loads the scene whose build index equals the enum's number, replacing the current scene.
    /// </summary>
    public static void LoadScene(SceneIndex sceneIndex) => SceneManager.LoadScene((int)sceneIndex);

    public static string GetSceneName(SceneIndex sceneIndex)
    {
        // An index past the list logs an error and returns an empty string; index 4, for example,
        // gives Lobby.
        if (sceneNames.Length <= (int)sceneIndex)
        {
            Debug.LogError("Scene name not defined.");
            return "";
        }
        return sceneNames[(int)sceneIndex];
    }
    public static int GetSceneIndex(string sceneName)
    {
        for (int i = 0; i < sceneNames.Length; i++)
        {
            if (sceneNames[i] == sceneName)
                return i;
        }
        // Matching is exact and case-sensitive, and a name not in the list gives -1.
        return -1;
    }
}
