using System.Linq;
using InitScriptName;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts every test from a new game on the example's scenes and reads what the screen showed.
/// </summary>
public abstract class Play
{
    protected Play()
    {
        Engine.Load("", () => { });
        PlayerPrefs.DeleteAll();
        Engine.Said.Clear();
        Engine.Quit = false;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Firebase.FirebaseApp.Answer = Firebase.DependencyStatus.Available;
        InitScript.Gems = 0;
    }

    /// <summary>The player starts on "menu"; the map is loaded from there.</summary>
    protected static CanvasManager Open(string scene)
    {
        Scenes.Load("menu");
        if (scene == "map") Scenes.Load("map");
        return Obj("Canvas").GetComponent<CanvasManager>();
    }

    protected static GameObject Obj(string name) => Engine.Objects.Single(o => o.name == name);

    /// <summary>The screen so far.</summary>
    protected static string[] Lines()
    {
        return Engine.Said.ToArray();
    }

    protected static bool Saw(string line) => Lines().Contains(line);

    /// <summary>Opens the free spins panel on a wheel that holds the given prizes, if any.</summary>
    protected static SpinWheel Wheel(params string[] prizes)
    {
        var canvas = Open("map");
        var wheel = Obj("Wheel").GetComponent<SpinWheel>();
        if (prizes.Length > 0) wheel.prize = prizes.ToList();
        canvas.freespin();
        Engine.Frame();
        return wheel;
    }
}
