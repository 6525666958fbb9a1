// The start: plays the engine's part for the game's scripts on the stand-ins. It registers the build settings and
// assets, loads the first scene and runs frames, reading one command a line from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // The first report shows the log and texts left by the first scene before any command is
        // read.
        GameWorld.Start();
        Report();
        string line;
        // The loop ends on a quit request or at the end of input.
        while (!UnityHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped without an echo or a report.
            if (line == "" || line.StartsWith("#"))
                continue;
            Console.WriteLine("> " + line);
            try
            {
                Commands.Run(line);
            }
            catch (Exception e)
            {
                // A failing command prints its message and the loop goes on; the report still
                // runs.
                Console.WriteLine("! " + e.Message);
            }
            Report();
        }
    }

    /// <summary>
    /// The count of log entries already printed, so each report prints only the newer ones.
    /// </summary>
    private static int logShown;
    /// <summary>
    /// The last text printed for each TMP_Text.
    /// </summary>
    private static readonly Dictionary<TMP_Text, string> textsShown = new Dictionary<TMP_Text, string>();

    /// <summary>
    /// Prints the new log lines and the texts on the screen that changed.
    /// </summary>
    private static void Report()
    {
        // With 5 entries logged and logShown at 3, the two newest are printed and logShown becomes
        // 5.
        foreach (var entry in UnityHost.Log.Skip(logShown))
            Console.WriteLine("  log: " + entry);
        logShown = UnityHost.Log.Count;
        foreach (var text in UnityEngine.Object.FindObjectsOfType<TMP_Text>())
        {
            // && binds tighter than ||, so a text is skipped when it is unchanged or empty. An
            // emptied text is not recorded, so going back from "" to the last printed "A" prints
            // nothing.
            if (textsShown.TryGetValue(text, out var shown) && shown == text.text || string.IsNullOrEmpty(text.text))
                continue;
            textsShown[text] = text.text;
            Console.WriteLine("  text " + text.name + ": " + text.text);
        }
    }
}

/// <summary>
/// The commands a player gives: keys, waits, clicks, typing, moving the avatar.
/// </summary>
public static class Commands
{
    public static void Run(string line)
    {
        // Splitting into at most three parts keeps the text of a type command whole, spaces
        // included.
        var parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        var arg = parts.Length > 1 ? parts[1] : "";
        switch (parts[0])
        {
            case "key":
                // key taps a key without a Step here; hold and release each add one Step.
                UnityHost.Tap(Key(arg));
                break;
            case "hold":
                UnityHost.Press(Key(arg));
                UnityHost.Step();
                break;
            case "release":
                UnityHost.Release(Key(arg));
                UnityHost.Step();
                break;
            case "wait":
                // The invariant culture reads "0.5" the same under every locale.
                UnityHost.Wait(float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "click":
                Click(arg);
                break;
            case "type":
                Type(arg, parts.Length > 2 ? parts[2] : "");
                break;
            case "toggle":
                // Only an exact "on" turns the toggle on; any other word or a missing one turns it
                // off.
                Find(arg).GetComponent<Toggle>().isOn = parts.Length > 2 && parts[2] == "on";
                UnityHost.Step();
                break;
            case "move":
                // move splits the whole line again, so it needs three numbers. "move 100 0 0" puts
                // the avatar inside the rooftop trigger, and two Steps follow.
                var xyz = line.Split(' ').Skip(1).Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                Player.Instance.transform.position = new Vector3(xyz[0], xyz[1], xyz[2]);
                UnityHost.Step(2);
                break;
            case "animation-end":
                // The gesture clip's end event, as the engine's animation events send it.
                Player.Instance.mAgent.mAnimator.gameObject.SendMessage("OnInteractiveAnimationEnd", new AnimationEvent());
                UnityHost.Step();
                break;
            default:
                throw new ArgumentException("unknown command " + parts[0]);
        }
    }

    /// <summary>
    /// The match is exact, and with several objects of one name the first one found is used.
    /// </summary>
    public static GameObject Find(string name) =>
        UnityEngine.Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == name)?.gameObject
        ?? throw new ArgumentException("nothing named " + name + " is shown");

    public static void Click(string name)
    {
        var button = Find(name).GetComponent<Button>();
        // An interactable check guards the click, but a Step runs either way.
        if (button.interactable)
            button.onClick.Invoke();
        UnityHost.Step();
    }

    public static void Type(string name, string text)
    {
        var go = Find(name);
        // The TMP field is tried first; otherwise the object must carry a UI InputField, as
        // InputF_Email_Login does.
        if (go.GetComponent<TMP_InputField>() != null)
            go.GetComponent<TMP_InputField>().text = text;
        else
            go.GetComponent<InputField>().text = text;
        UnityHost.Step();
    }

    /// <summary>
    /// The parse ignores case, so "key g" gives KeyCode.G.
    /// </summary>
    private static KeyCode Key(string name) => Enum.Parse<KeyCode>(name, true);
}
