// Builds the objects of the game's scenes, as Unity would load them from the scene files (which
// are not in the project): each object with its components, serialized fields and buttons'
// onClick lists. The lab's stations stand in a row along z = 5, with the floor's top at y = 0.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Objects are made by Make, placed by At, given a box by Box, and have their scripts' fields
/// filled by Set, so all fields are in place before Awake runs in the next frame.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Builds the named scene; false for Win, Lose and VersusResult, which are not in the project.
    /// </summary>
    public static bool Build(string scene)
    {
        // An unknown name returns false, which the host takes as the end of the round.
        switch (scene)
        {
            case "Menu":
                Menu();
                return true;
            case "Tutorial":
                // CloseTutorial's tutorialCanvas gets the Canvas component of a canvas that starts
                // shown.
                Set(Make("Tutorial").AddComponent<CloseTutorial>(), "tutorialCanvas", NewCanvas("Tutorial Canvas", true).GetComponent<Canvas>());
                return true;
            case "Labor":
                Labor();
                return true;
        }
        return false;
    }

    /// <summary>
    /// Only Menu Canvas starts shown; Coop Canvas and Player Selection start hidden, and the Start
    /// button is also hidden inside its canvas.
    /// </summary>
    static void Menu()
    {
        // Buttons are bound to this behaviour's methods right away; its other fields are set at
        // the end, once every object they refer to exists.
        var behaviour = Make("Menu").AddComponent<ButtonBehaviour>();
        var menuCanvas = NewCanvas("Menu Canvas", true);
        NewButton("Coop", menuCanvas, behaviour.CoopModeSelected);
        NewButton("Versus", menuCanvas, behaviour.VersusModeSelected);
        NewButton("Tutorial", menuCanvas, behaviour.TutorialSelected);
        NewButton("Quit", menuCanvas, behaviour.QuitGame);
        var coopCanvas = NewCanvas("Coop Canvas", false);
        var normal = NewButton("Normal", coopCanvas, behaviour.NormalModeSelected);
        NewButton("HardCore", coopCanvas, behaviour.HardCoreModeSelected);
        var selection = NewCanvas("Player Selection", false);
        var start = NewButton("Start", selection, behaviour.StartGame);
        start.gameObject.SetActive(false);
        var panels = new GameObject[4];
        var figures = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            panels[i] = Make("Panel " + (i + 1), selection);
            // Figures stand along x at 2i - 3, so at -3, -1, 1 and 3.
            figures[i] = At(Make("Figure " + (i + 1)), 2 * i - 3, 0, 0);
            figures[i].AddComponent<Animator>();
            var alchemist = Make("Alchemist", figures[i]);
            alchemist.AddComponent<MeshRenderer>().material = new Material { name = "Alchemist " + (i + 1) };
            alchemist.SetActive(false);
            // Index 0 of models is the shown Einstein and index 1 the hidden Alchemist, matching
            // ShowSelectedPlayer's shown starting at 0; playerIndex is the 0-based i.
            Set(figures[i].AddComponent<ShowSelectedPlayer>(), "models", new[] { MakeEinstein(figures[i], i), alchemist }, "playerIndex", i);
        }
        // Each name must match a field of ButtonBehaviour and each value fit its type, or Set
        // throws.
        Set(behaviour, "menuCanvas", menuCanvas, "coopCanvas", coopCanvas, "placeholderCanvas", selection,
            "placeholderPanels", panels, "normalButton", normal, "startButton", start, "figures", figures);
    }

    static void Labor()
    {
        // Info starts shown and Versus Info hidden; Resume shows Info again.
        var info = NewCanvas("Info", true);
        var versusCanvas = NewCanvas("Versus Info", false);
        Set(versusCanvas.AddComponent<VersusModeCanvas>(), "timer", NewLabel("Time", versusCanvas),
            "teamOneMoneyText", NewLabel("Team One Money", versusCanvas), "teamTwoMoneyText", NewLabel("Team Two Money", versusCanvas),
            "teamOneMoneyImage", Make("Team One Image", versusCanvas).AddComponent<Image>(),
            "teamTwoMoneyImage", Make("Team Two Image", versusCanvas).AddComponent<Image>());
        var pauseMenu = NewCanvas("Pause Menu", false);
        // Resume's listeners run in order: hide the pause menu, show Info, then Player.resume
        // (added below, once the player exists), which sets timeScale back to 1.
        var resume = NewButton("Resume", pauseMenu, () => pauseMenu.SetActive(false), () => info.SetActive(true));
        Set(pauseMenu.AddComponent<PauseMenu>(), "resumeButton", resume);
        // The order is the potion id order: materials[i] becomes potion i's colour, whose name
        // Look prints.
        var potions = new[] { "spoiled", "green", "blue", "orange", "purple", "ice", "lava", "red", "yellow" };
        Set(Make("Potion Mixes").AddComponent<PotionMixes>(), "materials", potions.Select(name => new Material { name = name }).ToArray());

        // Boxes are centred on their position, as the floor (centre -0.5, height 1) has its top at
        // 0; the player's 2-high box at y 1 stands on it.
        var player = At(MakePlayer(pauseMenu), 0, 1, 0);
        resume.onClick.AddListener(player.GetComponent<Player>().resume);
        // A second player, flagged as a prefab, is handed to GameManager as playerPrefab.
        var playerPrefab = MakePlayer(pauseMenu);
        playerPrefab.prefab = true;
        var priceLabel = Make("Price Label");
        priceLabel.prefab = true;
        priceLabel.AddComponent<PriceLabel>();
        priceLabel.AddComponent<Text>();

        // The counter, 3 wide at x 0 and z 5, spans z 4.5 to 5.5; its slots sit at z 4.6 and y
        // 1.2, just above its top at 1.
        var counter = At(Box(Make("Shop Counter"), 3, 1, 1), 0, 0.5f, 5);
        Set(counter.AddComponent<Buy>(), "glass", MakeGlass(), "position1", Slot(counter, -0.6f), "position2", Slot(counter, 0),
            "position3", Slot(counter, 0.6f), "priceLabelPrefab", priceLabel);
        // The truck is a tagged trigger behind the counter with no script.
        At(Box(Make("Truck", null, "Truck"), 3, 1, 1.5f, true), 0, 0.5f, 6.2f);
        var fridge = MakeFridge("Fridge", 4, 5);
        Set(At(Box(Make("Sales Counter"), 2, 1, 1), 7, 0.5f, 5).AddComponent<Sell>(), "priceLabelPrefab", priceLabel);
        MakeStation("Bin", "Bin", 10, 5);
        // Each portal needs the other, so both are made before either's otherPortal is set.
        var portal = MakePortal("Portal A", 13, 5);
        var otherPortal = MakePortal("Portal B", 13, -5);
        Set(portal, "otherPortal", otherPortal);
        Set(otherPortal, "otherPortal", portal);
        // Fire also gets a Fire script; Robot and Robot Fire are only tagged triggers.
        MakeStation("Fire", "Fire", -4, 5).AddComponent<Fire>();
        MakeStation("Robot", "Robot", -7, 5);
        MakeStation("Robot Fire", "RobotFire", -10, 5);
        // The versus fridge and fire stand on the z -5 side and start inactive; GameManager gets
        // their transforms.
        var versusFridge = MakeFridge("Versus Fridge", 4, -5);
        var versusFire = MakeStation("Versus Fire", "Fire", -4, -5);
        versusFire.AddComponent<Fire>();
        versusFridge.SetActive(false);
        versusFire.SetActive(false);
        // Physics.Raycast straight down returns the highest top below the origin, so over open
        // ground it hits this floor.
        At(Box(Make("Floor"), 40, 1, 40), 0, -0.5f, 0);
        var lamp = At(Make("Lamp"), 0, 3, 9);
        // The same two Material objects go to the spheres and to Blinking's yellow and white
        // fields.
        Material yellow = new Material { name = "yellow" }, white = new Material { name = "white" };
        Set(lamp.AddComponent<Blinking>(), "sphere1", Sphere("Sphere 1", lamp, yellow), "sphere2", Sphere("Sphere 2", lamp, white),
            "yellow", yellow, "white", white);

        // Three spawn points stand around the placed player at (0, 1, 0).
        Set(Make("Game Manager").AddComponent<GameManager>(), "moneyInfo", NewLabel("Money", info), "time", NewLabel("Time", info),
            "moneyImage", Make("Money Image", info).AddComponent<Image>(), "moneyAdd", new Sprite { name = "money add" },
            "moneySub", new Sprite { name = "money sub" }, "moneyNormal", new Sprite { name = "money" },
            "pauseMenu", pauseMenu, "info", info, "versusModeInfoCanvas", versusCanvas, "playerPrefab", playerPrefab.transform,
            "spawnPositions", new[] { At(Make("Spawn 2"), -2, 1, 0).transform, At(Make("Spawn 3"), 2, 1, 0).transform, At(Make("Spawn 4"), 0, 1, -2).transform },
            "versusFridge", versusFridge.transform, "versusFire", versusFire.transform);
    }

    /// <summary>
    /// A solid box tagged Player, 1 wide, 2 high and 1.6 deep, with an Einstein model of number 0
    /// as its child; Player's playerNumber keeps its default 1.
    /// </summary>
    static GameObject MakePlayer(GameObject pauseMenu)
    {
        var player = Box(Make("Player", null, "Player"), 1, 2, 1.6f);
        Set(player.AddComponent<Player>(), "pauseMenu", pauseMenu);
        MakeEinstein(player, 0);
        return player;
    }

    /// <summary>
    /// A character model coloured by its player's number (inside a Player, by that player's).
    /// </summary>
    static GameObject MakeEinstein(GameObject parent, int playerNumber)
    {
        var model = Make("Einstein", parent);
        Set(model.AddComponent<Einstein>(), "clothMaterials", Materials("cloth"), "cloth", Make("Cloth", model).AddComponent<MeshRenderer>(),
            "innerButtonMaterials", Materials("inner button"), "outerButtonMaterials", Materials("outer button"),
            "buttons", Make("Buttons", model).AddComponent<MeshRenderer>(), "playerNumber", playerNumber);
        return model;
    }

    /// <summary>
    /// A 0.4 trigger cube tagged Glass, flagged as a prefab; Buy gets it as its glass.
    /// </summary>
    static Glass MakeGlass()
    {
        var glass = Box(Make("Glass", null, "Glass"), 0.4f, 0.4f, 0.4f, true);
        glass.prefab = true;
        glass.AddComponent<Animator>();
        var full = Make("potion_full", glass);
        full.AddComponent<MeshRenderer>();
        full.AddComponent<MeshFilter>().mesh.bounds.size = new Vector3(0.4f, 0.4f, 0.4f);
        var half = Make("potion_half", glass);
        half.AddComponent<MeshRenderer>();
        var split = Make("splitPotion", glass);
        split.AddComponent<ParticleSystemRenderer>();
        split.SetActive(false);
        // Each sound field gets its own AudioSource, five on the one object.
        return Set(glass.AddComponent<Glass>(), "potion_full", full, "potion_half", half, "splitPotion", split,
            "fridgeSound", glass.AddComponent<AudioSource>(), "cookingSound", glass.AddComponent<AudioSource>(),
            "binSound", glass.AddComponent<AudioSource>(), "breakSound", glass.AddComponent<AudioSource>(),
            "timerSound", glass.AddComponent<AudioSource>());
    }

    /// <summary>
    /// A trigger 3 high, so a carried glass (at y 1.5) touches it.
    /// </summary>
    static GameObject MakeStation(string name, string tag, float x, float z) => At(Box(Make(name, null, tag), 1, 3, 1, true), x, 0.5f, z);

    static GameObject MakeFridge(string name, float x, float z)
    {
        var fridge = MakeStation(name, "Fridge", x, z);
        var door = Make(name + " Door", fridge).AddComponent<MeshRenderer>();
        door.enabled = false;
        Set(fridge.AddComponent<Fridge>(), "fridgeDoor", door);
        return fridge;
    }

    /// <summary>
    /// Its top (1.4) is under a carried glass, which still touches it, so a glass let go rests on it.
    /// </summary>
    static GlassPortal MakePortal(string name, float x, float z) => At(Box(Make(name, null, "GlassPortal"), 1, 1.4f, 1, true), x, 0.7f, z).AddComponent<GlassPortal>();

    /// <summary>
    /// At sets a world position, so x is a world coordinate: the slots line up at -0.6, 0 and 0.6
    /// only because the counter stands at x 0.
    /// </summary>
    static Transform Slot(GameObject counter, float x) => At(Make("Slot", counter), x, 1.2f, 4.6f).transform;

    static GameObject Sphere(string name, GameObject lamp, Material material)
    {
        var sphere = Make(name, lamp);
        sphere.AddComponent<MeshRenderer>().material = material;
        return sphere;
    }

    /// <summary>
    /// Four materials, "cloth 1" to "cloth 4", one for each player number.
    /// </summary>
    static Material[] Materials(string name) => Enumerable.Range(1, 4).Select(i => new Material { name = name + " " + i }).ToArray();

    static GameObject NewCanvas(string name, bool shown)
    {
        var canvas = Make(name);
        canvas.AddComponent<Canvas>();
        // A hidden canvas is an inactive object, while its Canvas component stays enabled.
        canvas.SetActive(shown);
        return canvas;
    }

    static Button NewButton(string name, GameObject canvas, params Action[] onClick)
    {
        var button = Make(name, canvas).AddComponent<Button>();
        // Listeners are added in the order given.
        foreach (var call in onClick)
            button.onClick.AddListener(call);
        return button;
    }

    static Text NewLabel(string name, GameObject canvas) => Make(name, canvas).AddComponent<Text>();

    /// <summary>
    /// A new object at its parent's position.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
    {
        var made = new GameObject(name) { tag = tag };
        // A null parent leaves a root object, which Engine.Open destroys with all its children on
        // the next load.
        made.transform.parent = parent?.transform;
        made.transform.localPosition = Vector3.zero;
        return made;
    }

    static GameObject At(GameObject made, float x, float y, float z)
    {
        // Sets the world position, so it must follow Make, which zeroes the local position.
        made.transform.position = new Vector3(x, y, z);
        return made;
    }

    static GameObject Box(GameObject made, float x, float y, float z, bool trigger = false)
    {
        var box = made.AddComponent<Collider>();
        box.size = new Vector3(x, y, z);
        // Boxes are solid unless trigger is passed; only the glass, stations, portals and truck
        // are triggers.
        box.isTrigger = trigger;
        return made;
    }

    /// <summary>
    /// Sets serialized fields, public or private, by name and value pairs.
    /// </summary>
    static T Set<T>(T component, params object[] fields) where T : Component
    {
        // Fields must come in name and value pairs, or fields[i + 1] throws
        // IndexOutOfRangeException; an unknown name makes GetField return null, so SetValue
        // throws.
        for (int i = 0; i < fields.Length; i += 2)
            component.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        return component;
    }
}
