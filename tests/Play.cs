// A run of the host from a clean profile (or from given stored prefs), driven by the host's commands.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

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
}
