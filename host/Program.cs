/*
 * Runs the game headless from text commands. Start clears PlayerPrefs, resets the time scale and
 * quit flag, hands Scenes.LayOut to Engine, and loads "Menu" with one frame. Main then reads one
 * line at a time, and Do turns it into a click, a run of frames or a trigger touch. Report prints
 * the state after each command. All state lives in the Engine, PlayerPrefs and Time statics, so
 * tests can call Start, Do and Report directly, and Start must reset those statics first.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part over the stand-in. Loads "Menu", then reads commands, one a
/// line: click NAME, wait SECONDS, enter TRIGGER OBJECT; after each it prints what the player sees.
/// </summary>
public static class Program
{
    /// <summary>
    /// A power of two, so t in wait adds up exactly: "wait 1" runs 32 frames, and "wait 0.1" runs 4
    /// (t = 0, 1/32, 2/32, 3/32).
    /// </summary>
    public const float Step = 1f / 32;

    public static void Main()
    {
        Start();
        Console.Write(Report());
        string line;
        // Quitted is tested before reading, so after "click Quit" the loop ends without waiting
        // for more input.
        while (!Engine.Quitted && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Do(line);
            Console.Write(Report());
        }
    }

    public static void Start()
    {
        PlayerPrefs.DeleteAll();
        // These statics outlive an earlier game in the same process, and every frame's deltaTime
        // is Step times timeScale.
        Time.timeScale = 1f;
        Engine.Quitted = false;
        Engine.LayOut = Scenes.LayOut;
        Engine.Load("Menu");
        // One frame lets the Menu scripts run Start before the first report.
        Engine.Frame(Step);
    }

    public static void Do(string command)
    {
        string[] words = command.Trim().Split(' ');
        // rest keeps the spaces inside a name: "click More Games" gives "More Games".
        string rest = command.Trim().Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "click":
                var button = Find<Button>(rest);
                // A button that is absent, inactive or locked only logs a line.
                if (button == null || !button.interactable)
                    Engine.Printed.Add(rest + (button == null ? ": no such button" : " is locked"));
                else
                    button.onClick();
                break;
            case "wait":
                for (float t = 0; t < float.Parse(rest, CultureInfo.InvariantCulture) && !Engine.Quitted; t += Step)
                    Engine.Frame(Step);
                break;
            // Find sees only active objects, so "Parking" picks the trigger of whichever pickup
            // stop is active. Any other shape of command falls through to the usage line.
            case "enter" when words.Length == 3 && Find<Collider>(words[1]) != null && Find<Collider>(words[2]) != null:
                Engine.Touch(Find<Collider>(words[1]), Find<Collider>(words[2]));
                break;
            default:
                Engine.Printed.Add("commands: click NAME, wait SECONDS, enter TRIGGER OBJECT (both active)");
                break;
        }
    }

    /// <summary>The component T on the active object of that name.</summary>
    public static T Find<T>(string name) where T : Component =>
        Engine.Objects.Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);

    /// <summary>The scene, its visible UI, what was printed or shown, and the state of the play.</summary>
    public static string Report()
    {
        var report = new StringBuilder("[" + Engine.Scene + "]\n");
        // Every layout makes "Canvas" first; First would throw without it.
        ReportUI(report, Engine.Objects.First(o => o.name == "Canvas").transform, "  ");
        foreach (var container in new[] { "_Container", "Browser_Container" })
        {
            var shown = Find<Transform>(container);
            for (int i = 0; shown != null && i < shown.childCount; i++)
                if (shown.GetChild(i).gameObject.activeSelf)
                    report.Append($"  {container} shows {shown.GetChild(i).name}\n");
        }
        // Both exist only in an episode; the garage has an active CAR but no timer, so it prints
        // no driving line.
        var vehicle = GameObject.FindGameObjectWithTag("CAR");
        var timer = UnityEngine.Object.FindObjectOfType<TimeScript>();
        if (timer != null && vehicle != null)
        {
            // Relies on a LookTar being active whenever the timer is, as the episode layout
            // provides.
            var arrow = UnityEngine.Object.FindObjectOfType<LookTar>().transform;
            var stops = Engine.Objects.Where(o => o.activeSelf && o.transform.parent != null && o.transform.parent.name.EndsWith("_Stops"));
            report.Append($"  vehicle {vehicle.name} at {vehicle.transform.position}, active stops: {string.Join(", ", stops.Select(o => o.name))}\n");
            report.Append($"  arrow points {arrow.rotation * Vector3.forward} toward {arrow.GetComponent<LookTar>()._Tar?.parent.name}, time left {timer.time:0.#} s\n");
        }
        foreach (var line in Engine.Printed)
            report.Append("  * " + line + "\n");
        // Clearing makes each report show only what happened since the previous one.
        Engine.Printed.Clear();
        return report.ToString();
    }

    /// <summary>
    /// Walks active children depth first, indenting two more spaces per level; an inactive child
    /// hides its whole subtree. Buttons print as [name] with " locked", texts as name: "text".
    /// </summary>
    private static void ReportUI(StringBuilder report, Transform parent, string indent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            var child = parent.GetChild(i);
            if (!child.gameObject.activeSelf)
                continue;
            var button = child.GetComponent<Button>();
            var text = child.GetComponent<Text>();
            report.Append(indent + (button != null ? $"[{child.name}]{(button.interactable ? "" : " locked")}" : text != null ? $"{child.name}: \"{text.text}\"" : child.name) + "\n");
            ReportUI(report, child, indent + "  ");
        }
    }
}
