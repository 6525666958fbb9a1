using System;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a reset world: objects, PlayerPrefs, the account file, time and the static
/// event hubs. Scenes come from the example's GameWorld; small ones from Scene().
/// </summary>
public abstract class GameTest
{
    private static readonly string Dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
    protected const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    protected GameTest()
    {
        Directory.CreateDirectory(Dir);
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Dir, "prefs.json"));
        Environment.SetEnvironmentVariable("PLAYFAB_ACCOUNTS_FILE", Path.Combine(Dir, "accounts.json"));
        Environment.SetEnvironmentVariable("WEB_HOST", "http://127.0.0.1:9");
        UnityHost.Reset();
        File.Delete(Path.Combine(Dir, "accounts.json"));
        foreach (var type in typeof(Agent).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (typeof(Delegate).IsAssignableFrom(field.FieldType) && !field.IsLiteral)
                    field.SetValue(null, null);
        Agent.Agents.Clear();
    }

    /// <summary>
    /// The main menu, with the build settings registered.
    /// </summary>
    protected static void MainMenu() => Load(SceneIndex.System_MainMenu);

    /// <summary>
    /// The lobby, with the avatar spawned and started.
    /// </summary>
    protected static void Lobby()
    {
        Load(SceneIndex.System_Lobby);
        UnityHost.Step(5);
    }

    protected static void Load(SceneIndex index)
    {
        GameWorld.Start();
        SceneManager.LoadScene((int)index);
        UnityHost.Step();
    }

    /// <summary>
    /// A scene of its own, built by the test as a scene file would hold it.
    /// </summary>
    protected static void Scene(Action build)
    {
        UnityHost.AddScene("Test", build);
        SceneManager.LoadScene("Test");
        UnityHost.Step();
    }

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands)
            Commands.Run(command);
    }

    protected static GameObject Find(string name) => Commands.Find(name);

    protected static T Get<T>(string name) => Find(name).GetComponent<T>();

    protected static string Text(string name) => Get<TMP_Text>(name).text;

    protected static bool Logged(string text) => UnityHost.Log.Any(line => line.Contains(text));

    /// <summary>
    /// Calls a method by name, as the engine, a button or the editor does.
    /// </summary>
    protected static object Call(object target, string method, params object[] args) =>
        target.GetType().GetMethod(method, All).Invoke(target, args);
}
