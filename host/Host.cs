// The host's commands and its `state` screen (README.md lists them).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the game from text commands: each Execute call splits a line into words and then feeds
/// input (keys, touches, clicks, drags, focus), advances time through Engine, or prints State's
/// snapshot. The constructor must run before Boot, because it registers the scenes that Boot loads
/// and routes the engine's reports to the writer that commands and State also use. Click and Drag
/// find their targets with Active, which searches only objects active in the hierarchy, so methods
/// on hidden panels cannot be reached. State reads live scene objects and static Game fields, and
/// formats every float through F so the output stays stable across machines.
/// </summary>
public class Host
{
    readonly TextWriter output;

    public Host(TextWriter output)
    {
        this.output = output;
        Scenes.Register();
        // Engine reports go to the same writer as command output, so the two interleave in the
        // order they happen.
        Engine.OnReport = report => output.WriteLine(report);
    }

    public void Boot(int seed) => Engine.Boot("init", seed);

    /// <summary>Runs one command line; false on quit.</summary>
    public bool Execute(string line)
    {
        // Empty entries are dropped, so extra spaces between words are ignored; only the first two
        // words are read, except by click, which also takes a third.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return true;
        string arg = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            // Numbers parse with the invariant culture, so "wait 1.5" passes one and a half
            // whatever the machine's locale.
            case "wait": Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
            // press keeps the key down for exactly one Engine.Frame and then releases it; hold and
            // release do the same two steps across separate commands.
            case "press": Input.Hold(Key(arg)); Engine.Frame(); Input.Release(Key(arg)); break;
            case "hold": Input.Hold(Key(arg)); break;
            case "release": Input.Release(Key(arg)); break;
            case "touch": Input.AddTouch(float.Parse(arg, CultureInfo.InvariantCulture)); break;
            case "untouch": Input.ClearTouches(); break;
            case "click": Click(arg, words.Length > 2 ? words[2] : null); break;
            case "drag": Drag(float.Parse(arg, CultureInfo.InvariantCulture)); break;
            // "focus on" passes true; any other word, or no word, passes false.
            case "focus": Engine.Focus(arg == "on"); break;
            case "state": output.Write(State()); break;
            // quit is the only command that returns false, which ends Program's read loop.
            case "quit": return false;
            default: output.WriteLine("unknown command: " + words[0]); break;
        }
        return true;
    }

    /// <summary>
    /// Matching ignores case, so "space" and "Space" both parse to the same KeyCode.
    /// </summary>
    static KeyCode Key(string name) => Enum.Parse<KeyCode>(name, true);

    /// <summary>
    /// Returns the first component, in Engine.Objects order, whose class name (without namespace)
    /// equals type exactly; null when no active object has one.
    /// </summary>
    static MonoBehaviour Active(string type) => Engine.Objects
        .Where(go => go.activeInHierarchy)
        .SelectMany(go => go.GetComponents<MonoBehaviour>())
        .FirstOrDefault(c => c.GetType().Name == type);

    /// <summary>What a UI button does: calls TYPE.METHOD on the active TYPE component.</summary>
    void Click(string target, string arg)
    {
        // target is TYPE.METHOD. For example, "click GUIMenu.SetState stats" finds the active
        // GUIMenu, and SetState's parameter is the enum GUIMenu.GUIState, so Enum.Parse turns
        // "stats" into GUIState.stats.
        string[] parts = target.Split('.');
        MonoBehaviour component = Active(parts[0]);
        MethodInfo method = component?.GetType().GetMethod(parts[1]);
        // A missing component and a missing method give the same message, because component?.
        // leaves method null in both cases.
        if (method == null) { output.WriteLine("no active " + target); return; }
        ParameterInfo[] parameters = method.GetParameters();
        // Only the first parameter is filled from arg. Enum parameters go through Enum.Parse,
        // which is case-sensitive here; other types go through Convert.ChangeType with the
        // invariant culture, so "0.5" becomes 0.5 for a float parameter.
        object[] values = parameters.Length == 0 ? null : new[] { parameters[0].ParameterType.IsEnum
            ? Enum.Parse(parameters[0].ParameterType, arg)
            : Convert.ChangeType(arg, parameters[0].ParameterType, CultureInfo.InvariantCulture) };
        try { method.Invoke(component, values); }
        catch (TargetInvocationException e) { output.WriteLine("exception: " + e.InnerException.Message); } // Unity logs it and plays on
    }

    /// <summary>A drag on the carousel: press (its event trigger), move the content, release.</summary>
    void Drag(float dx)
    {
        // Active matches by class name; a null result casts to null and takes the message branch.
        var panel = (SelectPlanePanel)Active(nameof(SelectPlanePanel));
        if (panel == null) { output.WriteLine("no active SelectPlanePanel"); return; }
        panel.PointerDown();
        // The content is moved while the pointer is down, and one frame runs before PointerUp so
        // the panel sees the moved row. For example, dx -600 shifts the row by one of the 600-wide
        // cells built in MenuScene.
        panel.content.anchoredPosition += new Vector2(dx, 0);
        Engine.Frame();
        panel.PointerUp();
    }

    public string State()
    {
        var s = new StringWriter();
        // These lookups use Unity's object truthiness below, so a missing object prints "-"
        // instead of failing.
        var guiMenu = UnityEngine.Object.FindObjectOfType<GUIMenu>();
        var guiGame = UnityEngine.Object.FindObjectOfType<GUIGame>();
        s.WriteLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // The menu's state takes precedence when both GUIs exist.
        s.WriteLine("gui: " + (guiMenu ? guiMenu.guiState.ToString() : guiGame ? guiGame.guiState.ToString() : "-"));
        s.WriteLine("timescale: " + F(Time.timeScale));
        s.WriteLine("level: " + Game.level);
        s.WriteLine("phase: " + Game.levelPhase);
        s.WriteLine("lives: " + Game.lives);
        s.WriteLine("kills: " + Game.kills);
        s.WriteLine("credits: " + Game.playerAssets.credits);
        s.WriteLine("plane: " + Game.selectedPlayerPlaneID);
        s.WriteLine("alive: " + Game.playerAlive);
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // Prints x, z and heading (the y rotation in degrees).
        s.WriteLine("player: " + (player ? F(player.transform.position.x) + " " + F(player.transform.position.z) + " " + F(player.transform.eulerAngles.y) : "-"));
        var aiPlaneManager = UnityEngine.Object.FindObjectOfType<AIPlaneManager>();
        // Groups every AI plane by its aiPlaneInstance and counts the present ones in each group
        // as KEY=COUNT; a group with none present still prints, with 0.
        s.WriteLine("ai: " + (aiPlaneManager ? string.Join(" ", aiPlaneManager.aiPlanes.GroupBy(p => p.aiPlaneInstance)
            .Select(g => g.Key + "=" + g.Count(p => p.IsPresent()))) : "-"));
        // Lists only present planes, as INSTANCE@X,Z.
        s.WriteLine("aiplanes: " + (aiPlaneManager ? string.Join(" ", aiPlaneManager.aiPlanes.Where(p => p.IsPresent())
            .Select(p => p.aiPlaneInstance + "@" + F(p.flightModel.GetPosition().x) + "," + F(p.flightModel.GetPosition().z))) : "-"));
        s.WriteLine("camera: " + (Camera.main ? F(Camera.main.transform.position.x) + " " + F(Camera.main.transform.position.z) + " " + ColorUtility.ToHtmlStringRGBA(Camera.main.backgroundColor) : "-"));
        var world = UnityEngine.Object.FindObjectOfType<WorldTileManager>();
        // Prints the mean X and mean Z over all WorldTile children of the manager.
        s.WriteLine("world: " + (world ? F(world.GetComponentsInChildren<WorldTile>().Average(t => t.GetX())) + " " + F(world.GetComponentsInChildren<WorldTile>().Average(t => t.GetZ())) : "-"));
        var pool = UnityEngine.Object.FindObjectOfType<GameObjectPool>();
        // Reads GameObjectPool's own private array fields by reflection; DeclaredOnly leaves out
        // inherited fields. For each array it counts the elements whose public inGame field is
        // true.
        s.WriteLine("pooled: " + (pool ? string.Join(" ", typeof(GameObjectPool).GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
            .Where(f => f.FieldType.IsArray)
            .Select(f => f.Name + "=" + ((Array)f.GetValue(pool)).Cast<object>().Count(e => (bool)e.GetType().GetField("inGame").GetValue(e)))) : "-"));
        // Sorting by key keeps this line identical between runs, whatever order the stored prefs
        // come back in.
        s.WriteLine("prefs: " + string.Join(" ", PlayerPrefs.All().OrderBy(p => p.Key).Select(p => p.Key + "=" + p.Value)));
        var sound = UnityEngine.Object.FindObjectOfType<SoundManager>();
        // Prints the listener volume, then the ambience clip name, whether the ambience is playing
        // or paused, and the last entry of the game-sound source's played list.
        s.WriteLine("audio: " + F(AudioListener.volume) + (sound ? " " + sound.soundAmbience.GetComponent<AudioSource>().clip?.name
            + (sound.soundAmbience.isPlaying ? " playing " : " paused ") + sound.audioSrcGameSound.played.LastOrDefault() : ""));
        var fader = UnityEngine.Object.FindObjectOfType<ScreenFader>();
        s.WriteLine("fader: " + (fader && fader.image.enabled ? ColorUtility.ToHtmlStringRGBA(fader.image.color) : "-"));
        var dim = UnityEngine.Object.FindObjectOfType<GameFader>();
        // GameFader.SetAlpha disables its image at alpha 0, so a fully clear dim prints "-".
        s.WriteLine("dim: " + (dim && dim.image.enabled ? F(dim.image.color.a) : "-"));
        var shot = UnityEngine.Object.FindObjectOfType<ScreenshotManager>();
        s.WriteLine("preview: " + (shot && shot.screenshotPreview.texture ? shot.screenshotPreview.texture.width + "x" + shot.screenshotPreview.texture.height : "-"));
        // Only enabled Text components are listed. Newlines become a literal \n, so each entry
        // stays on a single output line.
        foreach (GameObject go in Engine.Objects.Where(go => go.activeInHierarchy))
        {
            foreach (Text text in go.GetComponents<Text>().Where(t => t.enabled))
                s.WriteLine("text " + Engine.Path(go) + ": " + text.text?.Replace("\n", "\\n"));
            foreach (Animator animator in go.GetComponents<Animator>().Where(a => a.state != null))
                s.WriteLine("anim " + Engine.Path(go) + ": " + animator.state);
            if (go.GetComponent<Pulse>()) // a menu carousel model: material, parent (a cell or the center), height
                s.WriteLine("model " + go.name + ": " + go.GetComponentInChildren<MeshRenderer>().material.name + " " + go.transform.parent.name + " " + F(go.transform.localPosition.y));
        }
        return s.ToString();
    }

    /// <summary>
    /// Gives at most two decimals, drops trailing zeros and uses a dot: 3f gives "3", 0.5f gives
    /// "0.5", and 1.256f gives "1.26".
    /// </summary>
    static string F(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);
}
