// The engine's part: opens a scene, runs frames and turns typed commands into pointer input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Reads commands from standard input, one per line, and runs engine frames after each so the
/// input's effects play out before the next line is read.
/// </summary>
public static class Program
{
    /// <summary>
    /// Frames run after every successful command except wait and show; failed commands return early
    /// and run none.
    /// </summary>
    const int FramesPerCommand = 3;
    /// <summary>
    /// Scene name queued by Load and opened by Frames after the current frame ends, so a handler
    /// that asks for a scene never has the scene torn down while it is still running.
    /// </summary>
    static string pending;

    public static void Main(string[] args)
    {
        // With no argument the game starts at "levels"; the loop ends at end of input.
        Start(args.Length > 0 ? args[0] : "levels");
        string line;
        while ((line = Console.ReadLine()) != null)
            Run(line);
    }

    /// <summary>A new start of the game in the given scene.</summary>
    public static void Start(string scene)
    {
        Engine.Reset();
        pending = null;
        // The array keeps its length but every entry is dropped, so sprites stored in it by an
        // earlier run do not carry into a new start.
        CommonManager.dress = new Sprite[CommonManager.dress.Length];
        Open(scene);
    }

    /// <summary>Loads a scene at the end of this command, as a button's scene load would.</summary>
    public static void Load(string scene)
    {
        // Only records the name; if two loads happen within one frame, the later one wins.
        pending = scene;
    }

    static void Open(string scene)
    {
        Action build;
        // An unknown name prints a message and leaves the current scene running.
        if (!Scenes.All.TryGetValue(scene, out build))
        {
            Console.WriteLine("no scene " + scene);
            return;
        }
        Engine.Unload();
        build();
        Engine.Begin();
        Console.WriteLine("scene: " + scene);
        // These 30 frames can themselves open a pending scene, so Open may run again from inside
        // this call.
        Frames(30);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
            // Checked after every frame, so a load queued during frame 1 of 3 opens at once, and
            // the remaining 2 frames run in the new scene.
            if (pending != null)
            {
                string scene = pending;
                pending = null;
                Open(scene);
            }
        }
    }

    public static void Run(string line)
    {
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // These commands take an object name as their second word; looking it up before the switch
        // gives them all the same error messages.
        bool named = new[] { "drag", "click", "scroll", "call", "show" }.Contains(words[0]);
        GameObject go = named && words.Length > 1 ? Find(words[1]) : null;
        if (named && go == null)
        {
            Console.WriteLine(words.Length > 1 ? "no object " + words[1] : words[0] + " needs an object's name");
            return;
        }
        switch (words[0])
        {
            case "drag":
                // Words after the name become coordinates, and words that are not numbers become
                // NaN; "drag Soap/0 1 2 3 4" yields the points (1,2) and (3,4).
                float[] xy = words.Skip(2).Select(Number).ToArray();
                if (xy.Length < 2 || xy.Length % 2 != 0 || xy.Any(float.IsNaN)) { Console.WriteLine("drag NAME X Y [X Y ...]"); return; }
                EventSystem.Drag(go, Enumerable.Range(0, xy.Length / 2).Select(i => new Vector3(xy[2 * i], xy[2 * i + 1], 0)).ToArray());
                break;
            case "click": EventSystem.Click(go); break;
            case "scroll":
                Scrollbar bar = go.GetComponent<Scrollbar>();
                if (bar == null || words.Length < 3 || float.IsNaN(Number(words[2]))) { Console.WriteLine("scroll takes a scrollbar and a value"); return; }
                bar.value = Number(words[2]);
                // Setting the value and then invoking the listeners mirrors a user moving the bar.
                Engine.Safe(bar.onValueChanged.Invoke);
                break;
            case "call": if (!Call(go, words.Skip(2).ToArray())) return; break;
            case "wait":
                if (words.Length < 2 || float.IsNaN(Number(words[1]))) { Console.WriteLine("wait SECONDS"); return; }
                // The frame count is seconds divided by frame time, rounded up: 0.5 seconds at a
                // deltaTime of 0.02 gives 25 frames; zero or negative seconds run none, and the
                // usual extra frames are skipped.
                Frames((int)Math.Ceiling(Number(words[1]) / Time.deltaTime));
                return;
            case "show": Console.WriteLine(Show(go)); return;
            case "load":
                // The name is checked now because Open would only report it after the command's
                // frames had run.
                if (words.Length < 2 || !Scenes.All.ContainsKey(words[1])) { Console.WriteLine("no scene " + (words.Length > 1 ? words[1] : "")); return; }
                Load(words[1]);
                break;
            default:
                Console.WriteLine("unknown command " + words[0] + " (drag, click, scroll, call, wait, show, load)");
                return;
        }
        Frames(FramesPerCommand);
    }

    static float Number(string s)
    {
        float f;
        // Invariant culture makes "1.5" parse the same on every machine; failure returns NaN,
        // which callers test instead of catching exceptions.
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : float.NaN;
    }

    /// <summary>By name, or by a path of names such as "Soap/0"; a shown object before a hidden one.</summary>
    public static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        // Names are matched from the last one upward through parents: "Soap/0" matches an object
        // named "0" whose parent is "Soap", whatever sits above that; running out of parents fails
        // the match.
        return Engine.Objects.Where(go =>
        {
            Transform t = go.transform;
            for (int i = names.Length - 1; i >= 0; i--, t = t.parent)
                if (t == null || t.name != names[i]) return false;
            // The sort is stable, so among equally shown objects Engine.Objects order decides;
            // null when nothing matches.
            return true;
        }).OrderBy(go => go.activeInHierarchy ? 0 : 1).FirstOrDefault();
    }

    /// <summary>Calls a public method of a script, as an event wired in the editor would.</summary>
    static bool Call(GameObject go, string[] words)
    {
        if (words.Length == 0) { Console.WriteLine("call NAME METHOD [ARG ...]"); return false; }
        foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
        {
            // Only the name and argument count are compared, so the first component with such a
            // method wins, and among same-count overloads the first one GetMethods lists.
            MethodInfo m = b.GetType().GetMethods().FirstOrDefault(x => x.Name == words[0] && x.GetParameters().Length == words.Length - 1);
            if (m == null) continue;
            object[] args = m.GetParameters().Select((p, i) => Arg(p.ParameterType, words[i + 1])).ToArray();
            // Arg signals any unconvertible word with null, so a single null rejects the whole
            // call.
            if (args.Contains(null)) { Console.WriteLine("bad argument for " + words[0]); return false; }
            Engine.Safe(() => m.Invoke(b, args));
            return true;
        }
        Console.WriteLine(go.name + " has no method " + words[0] + " with " + (words.Length - 1) + " arguments");
        return false;
    }

    static object Arg(Type type, string word)
    {
        // Strings pass through as is; numbers and bools go through invariant-culture conversion,
        // and a parse failure becomes null.
        if (type == typeof(string)) return word;
        if (type == typeof(int) || type == typeof(float) || type == typeof(bool))
        {
            try { return Convert.ChangeType(word, type, CultureInfo.InvariantCulture); } catch { return null; }
        }
        // Any other parameter type is read as an object path for Find, then given as the object
        // itself or as its component of that type, fetched through the generic GetComponent.
        GameObject go = Find(word);
        if (go == null) return null;
        if (type == typeof(GameObject)) return go;
        return go.GetType().GetMethod("GetComponent").MakeGenericMethod(type).Invoke(go, null);
    }

    public static string Show(GameObject go)
    {
        List<string> s = new List<string> { go.activeInHierarchy ? "shown" : "hidden", "at " + go.transform.position, "scale " + go.transform.localScale };
        // Rotation is listed only when z is not zero, with at most one decimal, so 45.67 prints as
        // "45.7".
        if (go.transform.eulerAngles.z != 0) s.Add("rotation " + go.transform.eulerAngles.z.ToString("0.#", CultureInfo.InvariantCulture));
        Image img = go.GetComponent<Image>();
        if (img != null)
            s.Add(string.Format(CultureInfo.InvariantCulture, "sprite {0}, alpha {1:0.##}, fill {2:0.##}", img.sprite != null ? img.sprite.name : "none", img.color.a, img.fillAmount));
        Text text = go.GetComponent<Text>();
        if (text != null) s.Add("text \"" + text.text + "\"");
        Animator anim = go.GetComponent<Animator>();
        if (anim != null) s.Add("animator " + (anim.enabled ? anim.state : "off"));
        Button button = go.GetComponent<Button>();
        if (button != null) s.Add(button.enabled ? "button on" : "button off");
        EventTrigger trigger = go.GetComponent<EventTrigger>();
        // EventTrigger is reported as drag, since the scenes use it to wire drag listeners.
        if (trigger != null) s.Add(trigger.enabled ? "drag on" : "drag off");
        ParticleSystem ps = go.GetComponent<ParticleSystem>();
        if (ps != null && ps.isPlaying) s.Add("particles playing");
        // Each AudioSource gets its own entry, showing its clip or none, its play state and
        // whether it is muted.
        foreach (AudioSource a in go.GetComponents<AudioSource>())
            s.Add("sound " + (a.clip != null ? a.clip.name : "none") + (a.isPlaying ? " playing" : a.isPaused ? " paused" : " stopped") + (a.mute ? " muted" : ""));
        if (go.transform.childCount > 0)
            s.Add("children " + string.Join(" ", Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).name)));
        return go.name + ": " + string.Join(", ", s);
    }
}
