// The host: plays the Unity player's part. It loads "menu", then reads the player's actions from
// standard input, one a line, and runs a frame after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// Replays a script of player actions against the built scenes. Each input line is split into words
// and Act dispatches on the first word. An action that throws prints one error line and the loop
// goes on. The loop ends at end of input or once Application.Quit sets Engine.Quit.
Scenes.Load("menu");
string line;
while (!Engine.Quit && (line = Console.ReadLine()) != null)
{
    var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (w.Length == 0) continue;
    try
    {
        Act(w);
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + line + ": " + e.Message);
    }
}

static void Act(string[] w)
{
    switch (w[0])
    {
        case "tap":
            // For example "tap X M 3" calls public M on the first script of X that has it and
            // passes the int 3. An argument that is not a number is looked up as an object
            // instead.
            var script = Named(w[1]).GetComponents<MonoBehaviour>().FirstOrDefault(b => b.GetType().GetMethod(w[2]) != null)
                ?? throw new ArgumentException("no method " + w[2]);
            object[] args = w.Length < 4 ? null : new[] { int.TryParse(w[3], out int n) ? n : (object)Named(w[3]) };
            script.GetType().GetMethod(w[2]).Invoke(script, args);
            break;
        // These actions return before the shared Frame: Press and Run run their own frames, and
        // Load runs the scene's first frame.
        case "key": Engine.Press(Enum.Parse<KeyCode>(w[1])); return;
        case "wait": Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); return;
        case "pause":
        case "resume":
            foreach (var o in Engine.Objects.Where(o => o.activeInHierarchy).ToList()) Engine.Send(o, "OnApplicationPause", w[0] == "pause");
            break;
        case "hit": Engine.Send(Named(w[1]), "OnCollisionEnter2D", new Collision2D()); break;
        case "net": Application.internetReachability = w[1] == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; return;
        case "load": Scenes.Load(w[1]); return;
        default: throw new ArgumentException("unknown action");
    }
    Engine.Frame();
}

// Find sees only active objects, so naming a hidden panel fails with "no object".
static GameObject Named(string name) => GameObject.Find(name) ?? throw new ArgumentException("no object " + name);
