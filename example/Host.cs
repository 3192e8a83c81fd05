using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part that Unity's player and editor would play: it points the engine stand-in at the
/// data, builds the scene that is loaded, runs the frames, and lets a person click (call handlers)
/// and look (print what the screen shows).
/// </summary>
public class Host
{
    static readonly Dictionary<string, Type> types = typeof(NewCoreEngine).Assembly.GetTypes()
        .Concat(typeof(GameObject).Assembly.GetTypes()).Where(t => typeof(Component).IsAssignableFrom(t))
        .GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());

    public string Scene { get; private set; }

    /// <summary>The folder of StreamingAssets and Resources: the repository, above the build.</summary>
    public static string Root
    {
        get
        {
            string root = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "StreamingAssets"))) root = Path.GetDirectoryName(root);
            return root;
        }
    }

    public Host(string dataPath, string assetsPath = null, TextWriter output = null)
    {
        Engine.Reset();
        Directory.CreateDirectory(dataPath);
        Application.persistentDataPath = dataPath;
        Application.streamingAssetsPath = string.IsNullOrEmpty(assetsPath) ? Path.Combine(Root, "StreamingAssets") : assetsPath;
        Engine.ResourcesPath = Path.Combine(Root, "Resources");
        Engine.Out = output ?? Console.Out;
    }

    /// <summary>Loads the scene and runs its first frame.</summary>
    public void Start(string scene)
    {
        Load(scene);
        Frame();
    }

    void Load(string scene)
    {
        Engine.Unload();
        if (!Scenes.Builders.TryGetValue(scene, out Action build))
        {
            Engine.Out.WriteLine("Scene '" + scene + "' couldn't be loaded");
            return;
        }
        Scene = scene;
        Engine.Building = true;
        try { build(); }
        finally { Engine.Building = false; }
        foreach (GameObject root in Engine.Roots.ToList()) Engine.Wake(root);
        // The scripts of the new scene start, and what they destroy goes, before it is first seen.
        Engine.StartAll();
        Engine.FlushDestroy();
    }

    /// <summary>One frame: Start, Update, coroutines, the animation clips' events, then at its end
    /// the destroys and the scene load asked for, whose scripts start at once.</summary>
    public void Frame()
    {
        Engine.StartAll();
        Engine.UpdateAll();
        Engine.StepCoroutines(false);
        ClipEvents();
        Engine.StepCoroutines(true);
        Engine.FlushDestroy();
        Engine.AdvanceLoad();
        if (Engine.PendingScene != null)
        {
            string next = Engine.PendingScene;
            Engine.PendingScene = null;
            Load(next);
        }
        Engine.KeysDown.Clear();
    }

    public void Frames(int n)
    {
        for (int i = 0; i < n; i++) Frame();
    }

    /// <summary>The result panel's clips call composeCal.show (ele11, ele22, ele33: 0, 1, 2) and
    /// at their end COM_Back.ComeTrue.</summary>
    void ClipEvents()
    {
        var triggers = Engine.NewTriggers.ToList();
        Engine.NewTriggers.Clear();
        foreach (var t in triggers)
        {
            int i = Array.IndexOf(new[] { "ele11", "ele22", "ele33" }, t.Value);
            if (i < 0 || !t.Key || !t.Key.gameObject.activeInHierarchy) continue;
            Guard(() => t.Key.GetComponent<composeCal>()?.show(i));
            Guard(() => t.Key.GetComponent<COM_Back>()?.ComeTrue());
        }
    }

    static void Guard(Action a)
    {
        try { a(); }
        catch (Exception e) { Engine.Report(e); }
    }

    /// <summary>Reads commands until the input ends, quit, or the game quits.</summary>
    public void Run(TextReader input, bool echo)
    {
        string line;
        while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
        {
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
            if (echo) Engine.Out.WriteLine("> " + line);
            if (!Execute(line)) break;
        }
    }

    /// <summary>Runs one command and then one frame; false for quit.</summary>
    public bool Execute(string line)
    {
        string rest = line.Trim();
        string command = Next(ref rest);
        try
        {
            switch (command)
            {
                case "quit": return false;
                case "frames": Frames(int.Parse(rest)); return true;
                case "load": Engine.PendingScene = rest; break;
                case "show": Show(Unquote(rest)); break;
                case "key": Engine.KeysDown.Add((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); break;
                case "call":
                    {
                        string path = Next(ref rest), component = Next(ref rest), method = Next(ref rest);
                        Call(path, component, method, rest);
                        break;
                    }
                case "type": { string path = Next(ref rest); TypeText(path, rest); break; }
                case "toggle": Clickable(Unquote(rest)).GetComponent<Toggle>().isOn = true; break;
                case "pick": { string path = Next(ref rest); Clickable(path).GetComponent<Dropdown>().value = int.Parse(rest); break; }
                default: Engine.Out.WriteLine("unknown command: " + command); return true;
            }
        }
        catch (Exception e) { Engine.Report(e); }
        Frame();
        return true;
    }

    static string Next(ref string rest)
    {
        rest = rest.TrimStart();
        int end = rest.StartsWith("\"") ? rest.IndexOf('"', 1) + 1 : rest.IndexOf(' ');
        if (end <= 0) end = rest.Length;
        string word = Unquote(rest.Substring(0, end));
        rest = rest.Substring(end).Trim();
        return word;
    }

    static string Unquote(string s)
    {
        return s.Length >= 2 && s.StartsWith("\"") && s.EndsWith("\"") ? s.Substring(1, s.Length - 2) : s;
    }

    /// <summary>PATH names objects from a root down, split by '/'; NAME#N picks the Nth of the
    /// siblings that share that name.</summary>
    public static GameObject At(string path)
    {
        IEnumerable<GameObject> level = Engine.Roots.Where(r => r);
        GameObject found = null;
        foreach (string part in path.Split('/'))
        {
            string name = part;
            int n = 1, hash = part.LastIndexOf('#');
            if (hash > 0 && int.TryParse(part.Substring(hash + 1), out n)) name = part.Substring(0, hash);
            else n = 1;
            found = level.Where(g => g.name == name).Skip(n - 1).FirstOrDefault();
            if (found == null) throw new ArgumentException("no object at " + path);
            level = found.transform.Cast<Transform>().Select(t => t.gameObject).Where(g => g);
        }
        return found;
    }

    static GameObject Clickable(string path)
    {
        GameObject go = At(path);
        if (!go.activeInHierarchy) throw new InvalidOperationException(path + " is not on the screen");
        return go;
    }

    /// <summary>Calls a handler as a button's click would: the method, then the button's own
    /// listeners. A button that is not interactable takes no click. A method of one parameter takes
    /// the rest of the line, one of several a word each; what it returns is printed.</summary>
    public void Call(string path, string component, string method, string arg = "")
    {
        GameObject go = Clickable(path);
        Button button = go.GetComponent<Button>();
        if (button != null && !button.interactable) throw new InvalidOperationException(path + " is not interactable");
        object target = component == "GameObject" ? go : go.GetComponent(types[component]);
        if (target == null) throw new ArgumentException(path + " has no " + component);
        var words = new List<string>();
        for (string rest = arg.Trim(); rest.Length > 0;) words.Add(Next(ref rest));
        if (words.Count > 1 && !target.GetType().GetMethods().Any(x => x.Name == method && x.GetParameters().Length == words.Count))
            words = new List<string> { Unquote(arg.Trim()) };
        MethodInfo m = target.GetType().GetMethods().First(x => x.Name == method && x.GetParameters().Length == words.Count);
        object[] args = m.GetParameters().Select((p, i) => Convert(words[i], p.ParameterType)).ToArray();
        try
        {
            object result = m.Invoke(target, args);
            if (m.ReturnType != typeof(void)) Engine.Out.WriteLine("= " + Describe(result));
        }
        catch (TargetInvocationException e) { Engine.Report(e.InnerException); }
        if (button != null) button.onClick.Invoke();
    }

    static string Describe(object value)
    {
        if (value == null || value is string || value.GetType().IsPrimitive) return value == null ? "null" : value.ToString();
        if (value is UnityEngine.Object o) return o.name;
        if (value is IEnumerable items) return "[" + string.Join(", ", items.Cast<object>().Select(Describe)) + "]";
        return "{" + string.Join(" ", value.GetType().GetFields().Select(f => f.Name + "=" + Describe(f.GetValue(value)))) + "}";
    }

    static object Convert(string arg, Type type)
    {
        if (type == typeof(string)) return arg;
        if (type == typeof(GameObject)) return At(arg);
        if (typeof(Component).IsAssignableFrom(type)) return At(arg).GetComponent(type);
        return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    public void TypeText(string path, string text)
    {
        GameObject go = Clickable(path);
        InputField field = go.GetComponent<InputField>();
        if (field != null) field.text = text;
        else go.GetComponent<Text>().text = text;
    }

    /// <summary>Prints each active object (under PATH) with what it shows, then the sounds played
    /// and the animator triggers set since the last show.</summary>
    public void Show(string path = "")
    {
        if (string.IsNullOrEmpty(path)) foreach (GameObject root in Engine.Roots.ToList()) Print(root, 0);
        else Print(At(path), 0);
        foreach (string heard in Engine.Log) Engine.Out.WriteLine("  * " + heard);
        Engine.Log.Clear();
    }

    /// <summary>A colour other than the component's own, as #RRGGBB (and AA where not opaque).</summary>
    static string Tint(Color32 c, Color32 plain)
    {
        if (c.r == plain.r && c.g == plain.g && c.b == plain.b && c.a == plain.a) return "";
        return " #" + c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2") + (c.a == 255 ? "" : c.a.ToString("X2"));
    }

    static void Print(GameObject go, int depth)
    {
        if (!go || !go.activeSelf) return;
        var shows = new List<string>();
        Text text = go.GetComponent<Text>();
        if (text != null) shows.Add("\"" + text.text.Replace("\r", "").Replace("\n", "\\n") + "\"" + Tint(text.color, new Color32(50, 50, 50, 255)));
        InputField field = go.GetComponent<InputField>();
        if (field != null) shows.Add("input \"" + field.text + "\"");
        Image image = go.GetComponent<Image>();
        if (image != null && image.overrideSprite) shows.Add("[" + image.overrideSprite.name + "]");
        if (image != null && Tint(image.color, new Color32(255, 255, 255, 255)) != "") shows.Add(Tint(image.color, new Color32(255, 255, 255, 255)).Trim());
        Button button = go.GetComponent<Button>();
        if (button != null && !button.interactable) shows.Add("(not interactable)");
        Slider slider = go.GetComponent<Slider>();
        if (slider != null) shows.Add("slider " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle != null) shows.Add(toggle.isOn ? "(on)" : "(off)");
        CanvasScaler scaler = go.GetComponent<CanvasScaler>();
        if (scaler != null) shows.Add("match " + scaler.matchWidthOrHeight.ToString(CultureInfo.InvariantCulture));
        Dropdown dropdown = go.GetComponent<Dropdown>();
        if (dropdown != null) shows.Add("options " + string.Join(" | ", dropdown.options.Select(o => o.text)) + " (value " + dropdown.value + ")");
        Engine.Out.WriteLine(new string(' ', depth * 2) + go.name + (shows.Count > 0 ? " " + string.Join(" ", shows) : ""));
        foreach (Transform child in go.transform) Print(child.gameObject, depth + 1);
    }
}
