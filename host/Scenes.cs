/*
 * Builds a scene's objects when Engine.Load calls LayOut with its name. It makes a "Canvas" first,
 * then adds the game scripts and assigns their fields and button actions directly. Vehicles and
 * Stop give vehicles and stops a fixed child order, because scripts and tests reach into them by
 * index. Engine skips Awake while LayOut runs, so every field set here is in place before any
 * script wakes. A name outside the switch leaves only the Canvas.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes that the scripts load by name, laid out as their child indexes, tags and names expect;
/// the art is blank objects. UI goes under "Canvas", which the host prints.
/// </summary>
public static class Scenes
{
    public static void LayOut(string scene)
    {
        var canvas = Make("Canvas");
        switch (scene)
        {
            case "Menu":
                var menu = Make("Menu").AddComponent<MenuManager>();
                // Hidden at first; JobTests expects it to be visible straight after clicking Play.
                menu._Loading = Make("Loading", canvas, active: false);
                AddButton("Play", canvas, menu.Play_Button);
                AddButton("More Games", canvas, menu.More_Games_Button);
                AddButton("Privacy", canvas, menu.Privacy);
                AddButton("Quit", canvas, menu.Game_Quit);
                break;
            case "Garage":
                var garage = Make("Garage").AddComponent<Garage_Manager>();
                garage.cameraclose = Make("Camera");
                garage._Loading = Make("Loading", canvas, active: false);
                // true makes only AutoMobile0 active, the vehicle the garage opens on.
                garage._Container = Vehicles("_Container", true);
                garage._TotalEarning = AddText("TotalEarning", canvas);
                garage._TotalEarning.gameObject.AddComponent<Animation>();
                garage._Curent_Auto_Price = AddText("Price", canvas);
                // The garage keeps Buy and Next as objects, so each button's gameObject is stored.
                garage._Buy = AddButton("Buy", canvas, garage._Buy_Auto).gameObject;
                garage._Next = AddButton("Next", canvas, garage.Next).gameObject;
                AddButton("Back", canvas, garage.Back);
                AddButton("Watch", canvas, garage.WatchThis);
                AddButton("N", canvas, garage.N);
                AddButton("P", canvas, garage.P);
                // The vehicle browser, which no scene names, on a panel of its own.
                var browser = Make("Browser", canvas).AddComponent<MySelectionScript>();
                browser.Container = Vehicles("Browser_Container", true);
                browser.AutoPrice = AddText("Browser Price", browser.gameObject);
                browser._Next = AddButton("Browser Next", browser.gameObject, browser.Next);
                // The cast lets the two method groups combine into one delegate, so a click runs
                // NextButton and then Buy_Or_NotBough, in that order.
                AddButton("Browser N", browser.gameObject, (Action)browser.NextButton + browser.Buy_Or_NotBough);
                AddButton("Browser P", browser.gameObject, (Action)browser.PreviousButton + browser.Buy_Or_NotBough);
                break;
            case "EpisodeSelection":
                var selection = Make("EpisodeSelection").AddComponent<LevelSelectionManager>();
                selection._Loading = Make("Loading", canvas, active: false);
                selection._Episode_Container = Make("Episodes", canvas);
                for (int i = 1; i <= 20; i++)
                {
                    // Declared inside the loop so each lambda captures its own name; capturing i
                    // would give every button the value left after the loop. All twenty buttons
                    // start locked, yet JobTests expects Episode1 open on a fresh game.
                    string name = "Episode" + i;
                    AddButton(name, selection._Episode_Container, () => selection.Load_Episode_Clicked(name)).interactable = false;
                }
                AddButton("Back", canvas, selection.Back);
                break;
            case "Episode1":
                Episode(canvas);
                break;
            case "GameOver":
                var results = Make("GameOver").AddComponent<GameOver>();
                results.Loading = Make("Loading", canvas, active: false);
                results._Episode_Completed = Make("Episode Completed", canvas, active: false);
                results._Episode_Failed = Make("Episode Failed", canvas, active: false);
                results._Total_Earning = AddText("Total Earning", canvas);
                results.Earning = AddText("Earning", canvas);
                // Starts locked; ResultsUnlockAndLeadOn finds it open after a completed episode.
                results.Next = AddButton("Next", canvas, results._Next_Episode);
                results.Next.interactable = false;
                AddButton("Restart", canvas, results.Restart);
                AddButton("Menu", canvas, results.Menu);
                break;
        }
    }

    private static void Episode(GameObject canvas)
    {
        var game = Make("GameManager").AddComponent<GameManager>();
        game.Loading = Make("Loading", canvas, active: false);
        // The three vehicles start inactive. Five spawn points follow them as children 3 to 7, at
        // x = -80, -40, 0, 40, 80 (i = 0 gives -80).
        game._Limos = Vehicles("_Limos", false);
        for (int i = 0; i < 5; i++)
            Make("Spawn" + i, game._Limos).transform.position = new Vector3(40 * i - 80, 0, 0);
        var hud = Make("Hud", canvas);
        Make("Speed", hud);
        Make("Boarding", hud, active: false);
        var map = Make("Map", canvas);
        var traffic = Make("Traffic");
        game._Pickup_Stops = Make("_Pickup_Stops");
        // Ten inactive pickup stops at z = 200, x from -270 to 270 in steps of 60; EpisodeStart
        // expects exactly one of them active after loading.
        for (int i = 0; i < 10; i++)
            Stop("Pickup" + i, game._Pickup_Stops, "Parking", new Vector3(60 * i - 270, 0, 200), hud, map, traffic);
        game._Drop_Stops = Make("_Drop_Stops");
        // Two inactive drop stops at z = -300, x = -300 and 300.
        for (int i = 0; i < 2; i++)
            Stop("Drop" + i, game._Drop_Stops, "ParkingDrop", new Vector3(600 * i - 300, 0, -300), hud, map, traffic);
        Make("Steps", Make("Stair", tag: "Stair"));
        Make("Door", tag: "OpnClose").AddComponent<Animation>();
        Make("AP", tag: "AP").AddComponent<Animation>();
        Make("Steer", canvas, "Steer");
        Make("Controls", canvas, "control");
        Make("Arrow").AddComponent<LookTar>();
        Make("Timer").AddComponent<TimeScript>();
        AddButton("Pause", canvas, game._Pause);
        // Hidden, and Program.Find skips inactive objects, so Continue, Restart and Menu can be
        // clicked only while the pause screen shows.
        game._Pause_Screen = Make("Pause Screen", canvas, active: false);
        AddButton("Continue", game._Pause_Screen, game._Continue);
        AddButton("Restart", game._Pause_Screen, game._Restart);
        AddButton("Menu", game._Pause_Screen, game._Menu);
        // A collider with the LimitOut script; tests enter it with the vehicle's Underside to end
        // the run as a crash.
        var killVolume = Make("LimitOut");
        killVolume.AddComponent<BoxCollider>();
        killVolume.AddComponent<LimitOut>();
    }

    /// <summary>
    /// Three vehicles, each with nine children and the underside collider under child 0; the garage
    /// shows the first, the episode's wait inactive for GameManager.
    /// </summary>
    private static GameObject Vehicles(string name, bool garage)
    {
        var container = Make(name);
        for (int i = 0; i < 3; i++)
        {
            // Tagged CAR; FindGameObjectWithTag returns the first active one, so only the active
            // vehicle is found.
            var vehicle = Make("AutoMobile" + i, container, "CAR", garage && i == 0);
            vehicle.AddComponent<Rigidbody>();
            for (int c = 0; c < 9; c++)
                Make("Part" + c, vehicle, active: c != 8);
            // This collider, tagged "Underside" and placed under Part0, is what tests pass as the
            // other side of a trigger touch.
            Make("Underside", vehicle.transform.GetChild(0).gameObject, "Underside").AddComponent<BoxCollider>();
        }
        return container;
    }

    /// <summary>
    /// A stop of ten children: 2 the passenger, 3 the pickup arrow target, 4 the trigger, 5 where
    /// the vehicle stands (and the drop arrow target).
    /// </summary>
    private static void Stop(string name, GameObject stops, string trigger, Vector3 at, GameObject hud, GameObject map, GameObject traffic)
    {
        // Stops start inactive, and all ten children stand at the stop's position. Children 0 and
        // 7 start inactive, and child 2 is tagged People.
        var stop = Make(name, stops, active: false);
        for (int c = 0; c < 10; c++)
        {
            var child = Make(c == 2 ? "Passenger" : c == 4 ? trigger : "Part" + c, stop, c == 2 ? "People" : "Untagged", c != 0 && c != 7);
            child.transform.position = at;
        }
        // Lets a trigger be touched by the passenger itself, as
        // PickUpBoardsThePassengerThenSetsADrop does.
        stop.transform.GetChild(2).gameObject.AddComponent<BoxCollider>();
        var parking = stop.transform.GetChild(4).gameObject;
        Make("Marker", parking);
        parking.AddComponent<BoxCollider>();
        // Every ParkingManager shares the same Hud, Map and Traffic objects.
        var manager = parking.AddComponent<ParkingManager>();
        manager.Hud = hud;
        manager.Map = map;
        manager.Traffic = traffic;
    }

    /// <summary>
    /// The object is parented before SetActive, so activeInHierarchy is already right when
    /// SetActive(true) asks Engine to wake scripts. During LayOut that wake is skipped.
    /// </summary>
    private static GameObject Make(string name, GameObject parent = null, string tag = "Untagged", bool active = true)
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.parent = parent?.transform;
        made.SetActive(active);
        return made;
    }

    private static Text AddText(string name, GameObject parent) => Make(name, parent).AddComponent<Text>();

    private static Button AddButton(string name, GameObject parent, Action onClick)
    {
        var button = Make(name, parent).AddComponent<Button>();
        // Assigns rather than adds, so a button runs only the action given here.
        button.onClick = onClick;
        return button;
    }
}
