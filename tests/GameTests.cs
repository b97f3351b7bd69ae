/*
 * Shared command sequences and helpers that drive Program exactly as the host does. Engine,
 * PlayerPrefs and Time are static, so parallel runs are disabled, and NewGame restarts through
 * Program.Start before each play. Lookups go through Program.Find, so an inactive object counts as
 * not shown.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game as the host does: its scenes, frames, clicks, waits and trigger touches.</summary>
public abstract class Play
{
    protected static readonly string[] ToGarage = { "click Play", "wait 1" };
    protected static readonly string[] ToSelection = ToGarage.Concat(new[] { "click Next", "wait 1" }).ToArray();
    protected static readonly string[] ToEpisode = ToSelection.Concat(new[] { "click Episode1", "wait 1" }).ToArray();
    /// <summary>
    /// Five seconds outlasts the boarding that PickUpBoardsThePassengerThenSetsADrop still finds
    /// running at four.
    /// </summary>
    protected static readonly string[] PickUp = { "enter Parking Underside", "wait 5" };
    protected static readonly string[] DropOff = { "enter ParkingDrop Underside", "wait 9" };

    protected static string NewGame(params string[][] steps)
    {
        Program.Start();
        return Do(steps.SelectMany(s => s).ToArray());
    }

    /// <summary>Runs the commands and returns what the host prints after the last.</summary>
    protected static string Do(params string[] commands)
    {
        foreach (var command in commands)
            Program.Do(command);
        return Program.Report();
    }

    protected static T Find<T>(string name) where T : Component => Program.Find<T>(name);

    protected static bool Shown(string name) => Find<Transform>(name) != null;

    protected static string Text(string name) => Find<Text>(name).text;

    /// <summary>
    /// Throws when the button is not shown, since Find then gives null.
    /// </summary>
    protected static bool Open(string button) => Find<Button>(button).interactable;

    protected static GameObject Car => GameObject.FindGameObjectWithTag("CAR");

    protected static float TimeLeft => Object.FindObjectOfType<TimeScript>().time;

    protected static Transform[] ActiveStops(string stops)
    {
        var parent = Find<Transform>(stops);
        return Enumerable.Range(0, parent.childCount).Select(parent.GetChild).Where(s => s.gameObject.activeSelf).ToArray();
    }
}
