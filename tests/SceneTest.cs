using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, as Unity's is: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game's scenes on the engine stand-in, built and fed as the console host does.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Engine.SceneLoaded = scene => Scenes.Build(scene);
        Time.timeScale = 1;
        StaticClass.versusMode = false;
        StaticClass.playersSelected = 1;
    }

    protected static void Open(string scene)
    {
        Engine.Open(scene);
        Frames(0.02f);
    }

    protected static void Frames(float seconds)
    {
        for (int i = 0; i < System.Math.Max(1, (int)System.Math.Round(seconds / 0.02f)); i++)
            Engine.Frame(0.02f);
    }

    protected static void Press(string name)
    {
        Input.Press(name);
        Frames(0.02f);
    }

    protected static void Hold(string axis, float value, float seconds)
    {
        Input.SetAxis(axis, value);
        Frames(seconds);
        Input.SetAxis(axis, 0);
    }

    protected static void Click(string button)
    {
        Object.FindObjectsOfType<Button>().Single(b => b.gameObject.name == button).onClick.Invoke();
        Frames(0.02f);
    }

    /// <summary>
    /// The active object of that name, or null.
    /// </summary>
    protected static GameObject Shown(string name) =>
        Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.gameObject.name == name)?.gameObject;

    protected static T Find<T>(string name) => Shown(name).GetComponent<T>();

    protected static Player PlayerNumber(int number) => Object.FindObjectsOfType<Player>().Single(p => p.playerNumber == number);

    /// <summary>
    /// Puts the player at the shop counter, buys a glass and picks it up.
    /// </summary>
    protected static Glass BuyAndHold(int playerNumber = 1)
    {
        var player = CarryTo(0, playerNumber);
        Press("Buy" + playerNumber);
        Frames(0.02f);
        Press("Select" + playerNumber);
        return player.GetComponentInChildren<Glass>();
    }

    /// <summary>
    /// Moves the player, facing the row of stations, so a held glass is over the one at x.
    /// </summary>
    protected static Player CarryTo(float x, int playerNumber = 1)
    {
        var player = PlayerNumber(playerNumber);
        player.transform.position = new Vector3(x, 1, 4.2f);
        Frames(0.02f);
        return player;
    }

    protected static GameManager Game => GameManager.instance;
}
