// The console host: plays Unity's part for the game's scripts on the engine stand-in. It builds
// each scene the game loads (Scenes.cs), runs frames of 0.02 s and feeds the commands it reads,
// one a line, as controller input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Time step of every frame the host runs; Run turns seconds into a count of these.
const float frame = 0.02f;
bool over = false;
// Engine.Open calls this after destroying the old scene, at start and whenever a script's
// LoadScene takes effect at a frame's end; setting over there also stops a Run that is mid-wait.
Engine.SceneLoaded = scene =>
{
    if (Scenes.Build(scene))
    {
        Console.WriteLine("Scene " + scene + " loaded.");
        return;
    }
    // Win, Lose and VersusResult are not in the project: the round ends here.
    Console.WriteLine(scene == "VersusResult"
        ? $"{scene}: team one {StaticClass.versusMoneyAmounts[0]}, team two {StaticClass.versusMoneyAmounts[1]}"
        : $"{scene}: {StaticClass.amount} money");
    over = true;
};
// The menu is built here, but its scripts get Awake and Start only in the first frame a command
// runs.
Engine.Open("Menu");

string line;
while (!over && !Application.hasQuit && (line = Console.ReadLine()) != null)
{
    // A blank line gives no words, so FirstOrDefault is null and no frame runs.
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            // The name counts as released only for the one frame Run runs, since Engine.Frame
            // clears input at its end: "press Select1" makes GetButtonUp("Select1") true in that
            // frame's Update.
            case "press":
            case "key":
                Input.Press(words[1]);
                Run(frame);
                break;
            case "mouse":
                Input.Press("mouse" + int.Parse(words[1]));
                Run(frame);
                break;
            // No frame runs; the axis keeps its value until set again, so "axis Vertical1 1" then
            // "wait 1" walks player 1 forward for 50 frames.
            case "axis":
                Input.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "click":
                // If several buttons share the name, the first found is clicked; its listeners run
                // at once, then one frame follows.
                var button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == words[1]);
                if (button)
                    button.onClick.Invoke();
                else
                    Console.WriteLine("No button " + words[1] + " is shown.");
                Run(frame);
                break;
            case "wait":
                Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "look":
                Look();
                break;
            case "quit":
                over = true;
                break;
            default:
                // Unknown verbs share the help text with missing words and unreadable numbers.
                throw new FormatException();
        }
    }
    catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
    {
        Console.WriteLine("Commands: press BUTTON, mouse N, key NAME, axis NAME VALUE, click NAME, wait SECONDS, look, quit");
    }
}
if (Application.hasQuit)
    Console.WriteLine("The game quit.");

// Runs max(1, round(seconds / 0.02)) frames: "wait 1" gives 50, "wait 0" still one; it stops early
// once the round is over or the game quit.
void Run(float seconds)
{
    for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / frame)) && !over && !Application.hasQuit; i++)
        Engine.Frame(frame);
}

void Look()
{
    Console.WriteLine("Scene " + SceneManager.GetActiveScene().name);
    foreach (var text in Object.FindObjectsOfType<Text>())
        Console.WriteLine($"  {text.gameObject.name}: {text.text}");
    foreach (var player in Object.FindObjectsOfType<Player>())
    {
        var held = player.GetComponentInChildren<Glass>();
        Console.WriteLine($"  Player {player.playerNumber} at {player.transform.position} facing {player.transform.rotation.eulerAngles.y:0}°, holding {(held ? Potion(held) : "nothing")}");
    }
    foreach (var glass in Object.FindObjectsOfType<Glass>())
    {
        var holder = glass.GetComponentInParent<Player>();
        var parent = glass.transform.parent;
        // A held glass's parent is the player, so the holder is checked before the parent.
        Console.WriteLine($"  Glass of {Potion(glass)} at {glass.transform.position}, " + (holder ? "held by player " + holder.playerNumber : parent ? "in " + parent.gameObject.name : "loose"));
    }
    // Any other collider, the floor and truck included, is listed as a station.
    var stations = Object.FindObjectsOfType<Collider>().Where(c => !c.CompareTag("Player") && !c.CompareTag("Glass"));
    if (stations.Any())
        Console.WriteLine("  Stations: " + string.Join(", ", stations.Select(c => c.gameObject.name + " " + c.transform.position)));
    foreach (var canvas in Object.FindObjectsOfType<Canvas>().Where(c => c.enabled))
        Console.WriteLine("  Canvas " + canvas.gameObject.name + ": " + string.Join(", ", canvas.GetComponentsInChildren<Button>().Select(b => b.gameObject.name)));
}

// A glass with no potion data yet prints "nothing yet".
string Potion(Glass glass) => glass.potionData?.Color.name ?? "nothing yet";
