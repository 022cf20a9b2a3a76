// A run of the host from a clean profile (or from given stored prefs), driven by the host's commands, and the
// steps the tests share: a new game from the menu, flying by the arrows, reading the state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using State = System.Collections.Generic.Dictionary<string, string>;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

class Play
{
    readonly StringWriter output = new StringWriter();
    readonly Host host;

    /// <summary>Prefs as key, value pairs (int or string), stored before the game starts.</summary>
    public Play(params object[] prefs)
    {
        string path = Path.GetTempFileName();
        PlayerPrefs.UseFile(path);
        for (int i = 0; i < prefs.Length; i += 2)
        {
            if (prefs[i + 1] is int n) PlayerPrefs.SetInt((string)prefs[i], n);
            else PlayerPrefs.SetString((string)prefs[i], (string)prefs[i + 1]);
        }
        UnityEngine.Advertisements.Advertisement.result = UnityEngine.Advertisements.ShowResult.Finished;
        host = new Host(output);
        host.Boot(1);
    }

    public Play Do(params string[] commands)
    {
        foreach (string command in commands) host.Execute(command);
        return this;
    }

    /// <summary>The `state` screen as name -> value.</summary>
    public Dictionary<string, string> State() => host.State().Split('\n', System.StringSplitOptions.RemoveEmptyEntries)
        .Select(line => line.Split(": ", 2)).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : "");

    public string this[string name] => State().TryGetValue(name, out string value) ? value : null;

    /// <summary>What the host printed: URLs opened, shares, vibrations, moves to background.</summary>
    public string Output => output.ToString();

    public static Play Game(params object[] prefs) =>
        new Play(prefs.Length > 0 ? prefs : new object[] { "pref_tutorialshown", 1 }).Do("wait 1", "click SceneManagerMenu.NewGame", "wait 3.5");

    public static float N(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    public static float[] Player(State s) => s["player"].Split(' ').Select(N).ToArray();

    /// <summary>A place on the birthplace's tile, or on the gun's east of it: the grid moves them by 5 tiles (2000) at a time.</summary>
    public static (float, float)? At(State s, float x, float z)
    {
        float[] world = s["world"].Split(' ').Select(N).ToArray();
        return (x + 2000 * MathF.Round(world[0] / 2000), z + 2000 * MathF.Round(world[1] / 2000));
    }

    /// <summary>Steers by the arrows toward the target (boost once it lies ahead; straight on while it is close
    /// and off to a side, not to circle it) until done, for at most the time given.</summary>
    public static State Fly(Play p, Func<State, (float x, float z)?> target, Func<State, bool> done, float seconds = 40)
    {
        State s = p.State();
        for (float t = 0; t < seconds && !done(s); t += 0.1f, s = p.State())
        {
            string key = null;
            if (s["alive"] == "True" && target(s) is (float x, float z))
            {
                float[] me = Player(s);
                float h = me[2] * MathF.PI / 180, dx = x - me[0], dz = z - me[1];
                float cross = MathF.Cos(h) * dx - MathF.Sin(h) * dz, dot = -MathF.Sin(h) * dx - MathF.Cos(h) * dz;
                float angle = MathF.Abs(MathF.Atan2(cross, dot));
                key = angle < 0.07f ? "Space" : angle > 0.6f && dx * dx + dz * dz < 150 * 150 ? null : cross > 0 ? "LeftArrow" : "RightArrow";
            }
            p.Do("release LeftArrow", "release RightArrow", "release Space");
            if (key != null) p.Do("hold " + key);
            p.Do("wait 0.1");
        }
        p.Do("release LeftArrow", "release RightArrow", "release Space");
        Assert.True(done(s), "not reached in " + seconds + " s: " + string.Join(" | ", s.Where(kv => !kv.Key.StartsWith("text") && !kv.Key.StartsWith("anim"))));
        return s;
    }

    public static bool Dead(State s) => s["alive"] == "False";

    public static string Pref(State s, string key) => s["prefs"].Split(' ').Select(kv => kv.Split('=')).FirstOrDefault(kv => kv[0] == key)?[1];
}
