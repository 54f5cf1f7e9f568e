using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: registers and loads the scenes, runs the frames at a fixed step, turns
/// typed commands into taps, keys and calls, plays the animation events the game waits on, and
/// prints what changed on the screen after each command.
/// </summary>
public class Host
{
    public const float FrameStep = 1f / 30f;

    readonly TextWriter output;
    readonly Dictionary<string, string> shownTexts = new Dictionary<string, string>();
    readonly List<string> played = new List<string>();
    readonly Dictionary<Animator, (double due, Action action)> pending = new Dictionary<Animator, (double, Action)>();
    string music = "";
    double clock;

    public bool Quit { get; private set; }

    public Host(string saveFolder, TextWriter output)
    {
        this.output = output;
        EngineLoop.Reset();
        Application.persistentDataPath = saveFolder;
        Animator.played += OnPlayed;
        Application.quitting += OnQuit;
        Scenes.Register();
        SceneManager.LoadScene(0);
        Report(false);
    }

    /// <summary>Runs one command line and prints what changed.</summary>
    public void Execute(string line)
    {
        List<string> words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToList();
        if (words.Count == 0 || words[0].StartsWith("#")) return;
        string error = Run(words[0], words.Skip(1).ToList());
        if (error != null) output.WriteLine("! " + error);
        Report(words[0] == "show");
    }

    string Run(string command, List<string> args)
    {
        switch (command)
        {
            case "wait":
                int frames = (int)Math.Round(float.Parse(args[0], CultureInfo.InvariantCulture) / FrameStep);
                for (int i = 0; i < frames && !Quit; i++) Frame();
                return null;
            case "tap":
                Button button = Active(args[0])?.GetComponent<Button>();
                if (button == null || !button.IsActive()) return "no active button " + args[0];
                if (!button.interactable) return args[0] + " is not interactable";
                Input.Touch(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
                try { button.onClick.Invoke(); }
                catch (Exception e) { EngineLoop.Log(e); }
                Frame();
                return null;
            case "touch":
                GameObject touched = Active(args[0]);
                if (touched == null) return "no active object " + args[0];
                Collider2D collider = touched.GetComponent<Collider2D>();
                if (collider == null || !collider.enabled) return args[0] + " has no enabled collider";
                foreach (MonoBehaviour mb in touched.GetComponents<MonoBehaviour>()) EngineLoop.Send(mb, "OnMouseDown");
                Frame();
                return null;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), args[0]));
                Frame();
                return null;
            case "call":
                string error = Call(args[0], args[1], args.Skip(2).ToArray());
                Frame();
                return error;
            case "screen":
                Screen.SetResolution(int.Parse(args[0]), int.Parse(args[1]), true);
                return null;
            case "show":
            case "quit":
                Quit |= command == "quit";
                return null;
        }
        return "unknown command " + command;
    }

    string Call(string objectName, string method, string[] args)
    {
        GameObject go = Active(objectName);
        if (go == null) return "no active object " + objectName;
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = mb.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m == null) continue;
            object[] values = m.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            try { m.Invoke(mb, values); }
            catch (TargetInvocationException e)
            {
                EngineLoop.Log(e.InnerException);
                return e.InnerException.Message;
            }
            return null;
        }
        return "no method " + method + " with " + args.Length + " arguments on " + objectName;
    }

    /// <summary>One frame, then the animation events that have come due.</summary>
    public void Frame()
    {
        EngineLoop.Step(FrameStep);
        clock += FrameStep;
        foreach (var entry in pending.Where(p => p.Value.due <= clock + 1e-6).ToList())
        {
            pending.Remove(entry.Key);
            if (entry.Key) entry.Value.action();
        }
    }

    static GameObject Active(string name) { return GameObject.Find(name); }

    /// <summary>An object under root by name, active or not.</summary>
    public static GameObject Child(GameObject root, string name)
    {
        if (root.name == name) return root;
        for (int i = 0; i < root.transform.childCount; i++)
        {
            GameObject found = Child(root.transform.GetChild(i).gameObject, name);
            if (found != null) return found;
        }
        return null;
    }

    void OnPlayed(Animator animator, string state)
    {
        played.Add(animator.gameObject.name + ": " + state);
        string clip = state.Substring(state.LastIndexOf('.') + 1);
        foreach (var (prefix, delay, action) in Scenes.AnimationEvents)
            if (clip.StartsWith(prefix))
            {
                After(animator, delay, () => action(animator));
                return;
            }
    }

    /// <summary>Prints the texts that changed (or all of them), the states played and the music.</summary>
    void Report(bool all)
    {
        foreach (string p in played) output.WriteLine("[anim] " + p);
        played.Clear();
        var now = new Dictionary<string, string>();
        foreach (GameObject go in EngineLoop.AllGameObjects().Where(g => g.activeInHierarchy))
        {
            Graphic text = go.GetComponents<Graphic>().FirstOrDefault(g => g is Text || g is TMP_Text);
            if (text == null || !text.enabled) continue;
            string value = (text as Text)?.text ?? ((TMP_Text)text).text;
            string key = go.name;
            for (int n = 2; now.ContainsKey(key); n++) key = go.name + "#" + n;
            now[key] = value;
            bool changed = !shownTexts.TryGetValue(key, out string before) || before != value;
            if ((all || changed && !go.name.StartsWith("debugText")) && value != "")
                output.WriteLine(key + ": " + value.Replace("\n", "\\n"));
        }
        shownTexts.Clear();
        foreach (var kv in now) shownTexts[kv.Key] = kv.Value;
        if (all)
            foreach (Animator a in EngineLoop.AllGameObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Animator>()))
                if (a.state != null) output.WriteLine("[anim] " + a.gameObject.name + " is in " + a.state);
        AudioSource source = UnityEngine.Object.FindObjectOfType<SoundManager>()?.GetComponent<AudioSource>();
        string nowMusic = source?.clip == null ? "" : source.clip.name + (source.isPlaying ? "" : " (paused)");
        if (nowMusic != music) output.WriteLine("[music] " + (nowMusic == "" ? "none" : nowMusic));
        music = nowMusic;
    }

    void OnQuit() { Quit = true; }

    /// <summary>An animation event of animator, seconds of game time from now; a new one replaces it.</summary>
    void After(Animator animator, float seconds, Action action) { pending[animator] = (clock + seconds, action); }

    public void Dispose()
    {
        Animator.played -= OnPlayed;
        Application.quitting -= OnQuit;
    }
}
