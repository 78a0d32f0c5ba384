// The host's input: builds the scenes, runs frames and turns each input line into what the user does.
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    /// <summary>Where the sample server's files are served from (the WWW folder setting).</summary>
    public static string WebRoot;

    /// <summary>Settings, scenes and prefabs, then the first scene and its first frame.</summary>
    public static void Start(string scene)
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Input.SetTouches();
        string data = Environment.GetEnvironmentVariable("RALSARIO_DATA");
        if (string.IsNullOrEmpty(data)) data = NewFolder("data");
        Application.persistentDataPath = data;
        Application.platform = RuntimePlatform.IPhonePlayer;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        WebRoot = Environment.GetEnvironmentVariable("RALSARIO_WWW");
        if (string.IsNullOrEmpty(WebRoot))
        {
            WebRoot = NewFolder("www");
            Serve(Path.Combine(AppContext.BaseDirectory, "server"), WebRoot);
            Environment.SetEnvironmentVariable("RALSARIO_WWW", WebRoot);
        }
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("RALSARIO_BMOB")))
            Environment.SetEnvironmentVariable("RALSARIO_BMOB", NewFolder("bmob"));
        Scenes.Register();
        Engine.LoadScene(scene);
        Engine.Frame();
    }

    /// <summary>This process's temp folder: the folders of every run go under it; Clean removes it, as the end of the process does.</summary>
    static string temp;

    public static string NewFolder(string kind)
    {
        if (temp == null)
        {
            temp = Path.Combine(Path.GetTempPath(), "ralsario-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            AppDomain.CurrentDomain.ProcessExit += delegate { Clean(); };
        }
        string dir = Path.Combine(temp, kind + "-" + Guid.NewGuid().ToString("N").Substring(0, 8));
        Directory.CreateDirectory(dir);
        return dir;
    }

    public static void Clean()
    {
        if (temp != null && Directory.Exists(temp)) Directory.Delete(temp, true);
    }

    /// <summary>Copies the sample server; a folder named *.zip is served as that zip of its files.</summary>
    static void Serve(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string file in Directory.GetFiles(from))
            File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
        foreach (string dir in Directory.GetDirectories(from))
        {
            string target = Path.Combine(to, Path.GetFileName(dir));
            if (dir.EndsWith(".zip")) ZipFile.CreateFromDirectory(dir, target);
            else Serve(dir, target);
        }
    }

    /// <summary>One input line: what the user does, then one frame.</summary>
    public static void Do(string line)
    {
        string[] w = line.Trim().Split(new[] { ' ' }, 2);
        string arg = w.Length > 1 ? w[1].Trim() : string.Empty;
        switch (w[0])
        {
            case "click": EventSystem.Click(Get(arg)); break;
            case "press": EventSystem.Press(Get(arg)); break;
            case "release": EventSystem.Release(Get(arg)); break;
            case "type":
                {
                    // the path is the longest start of the line that names an object (names may hold spaces)
                    int cut = arg.Length;
                    while (cut > 0 && Engine.Find(arg.Substring(0, cut)) == null) cut = arg.LastIndexOf(' ', cut - 1);
                    InputField field = Get(cut > 0 ? arg.Substring(0, cut) : arg).GetComponent<InputField>();
                    field.text = cut < arg.Length ? arg.Substring(cut + 1) : string.Empty;
                    field.onEndEdit.Invoke(field.text);
                    break;
                }
            case "tap":
                {
                    string[] p = arg.Split(' ');
                    Input.SetMousePosition(new Vector3(Number(p[0]), Number(p[1]), 0));
                    Input.PressMouse(0);
                    Engine.Frame();
                    Input.ReleaseMouse(0);
                    break;
                }
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg));
                Engine.Frame();
                Input.ReleaseKey((KeyCode)Enum.Parse(typeof(KeyCode), arg));
                break;
            case "drag": Drag(arg.Split(' ')); break;
            case "pinch": Pinch(arg.StartsWith("out"), arg.Contains(" ") ? int.Parse(arg.Split(' ')[1]) : 10); break;
            case "found": Vuforia.VuforiaCamera.Found(arg); break;
            case "lost": Vuforia.VuforiaCamera.Lost(arg); break;
            case "network":
                Application.internetReachability = arg == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            case "platform": Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), arg); break;
            case "hear": Hear(arg); break;
            case "load": Engine.LoadScene(arg); break;
            case "wait": Engine.Wait(Number(arg)); return;
            case "dump": Console.WriteLine(arg.Length == 0 ? Engine.Dump() : Dump(Get(arg))); return;
            default: Console.WriteLine("unknown input: " + line); return;
        }
        Engine.Frame();
    }

    static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>The object at a path, or a clear message when the scene has none.</summary>
    public static GameObject Get(string path)
    {
        GameObject go = Engine.Find(path);
        if (go == null) throw new ArgumentException("no object at " + path);
        return go;
    }

    static string Dump(GameObject go)
    {
        string s = go.name + (go.activeInHierarchy ? "" : " (inactive)");
        foreach (Component c in go.GetComponents<Component>())
        {
            s += "\n  " + c.GetType().Name + (c is Behaviour && !((Behaviour)c).enabled || c is Renderer && !((Renderer)c).enabled || c is Collider && !((Collider)c).enabled ? " (disabled)" : "");
            if (c is MediaPlayerCtrl) s += " " + ((MediaPlayerCtrl)c).GetCurrentState();
            if (c is AudioSource) s += " clip=" + (((AudioSource)c).clip == null ? "" : ((AudioSource)c).clip.name) + (((AudioSource)c).isPlaying ? " playing" : "") + (((AudioSource)c).mute ? " mute" : "");
            if (c is Transform && go.transform.position != Vector3.zero) s += " position=" + go.transform.position;
            if (c is Image && ((Image)c).sprite != null) s += " sprite=" + ((Image)c).sprite.name;
            if (c is Text) s += " text=" + ((Text)c).text;
            if (c is InputField) s += " text=" + ((InputField)c).text;
            if (c is TextMesh) s += " text=" + ((TextMesh)c).text.Replace("\n", "\\n");
        }
        foreach (Transform t in go.transform) s += "\n  child " + t.name + (t.gameObject.activeSelf ? "" : " (inactive)");
        return s;
    }

    /// <summary>Two fingers moving apart (out) or together (in) over some frames.</summary>
    static void Pinch(bool apart, int frames)
    {
        Vector2 c = new Vector2(Screen.width / 2f, Screen.height / 2f);
        for (int i = 0; i <= frames; i++)
        {
            float d = apart ? 100 + 10 * i : 300 - 10 * i;
            TouchPhase phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved;
            Input.SetTouches(
                new Touch { fingerId = 0, position = c - new Vector2(d / 2, 0), phase = phase },
                new Touch { fingerId = 1, position = c + new Vector2(d / 2, 0), phase = phase });
            Engine.Frame();
        }
        Input.SetTouches();
    }

    /// <summary>Press at the first point, move the mouse and, on a phone, the first touch to the second over some
    /// frames (the Mouse X / Mouse Y axes give each frame's move), then release.</summary>
    static void Drag(string[] p)
    {
        Vector2 from = new Vector2(Number(p[0]), Number(p[1])), to = new Vector2(Number(p[2]), Number(p[3]));
        bool phone = Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android;
        int frames = p.Length > 4 ? int.Parse(p[4]) : 10;
        Vector2 step = (to - from) * (1f / frames);
        Input.SetMousePosition(from);
        if (phone) Input.SetTouches(new Touch { fingerId = 0, position = from, phase = TouchPhase.Began });
        Input.PressMouse(0);
        Engine.Frame();
        Input.SetAxis("Mouse X", step.x);
        Input.SetAxis("Mouse Y", step.y);
        for (int i = 1; i <= frames; i++)
        {
            Vector2 at = from + step * i;
            Input.SetMousePosition(at);
            if (phone) Input.SetTouches(new Touch { fingerId = 0, position = at, phase = TouchPhase.Moved });
            Engine.Frame();
        }
        Input.SetAxis("Mouse X", 0);
        Input.SetAxis("Mouse Y", 0);
        Input.SetTouches();
        Input.ReleaseMouse(0);
    }

    /// <summary>What the microphone "hears": the speech service's answer for the next request.</summary>
    static void Hear(string words)
    {
        string dir = Path.Combine(WebRoot, "vop.baidu.com");
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "server_api"),
            "{\"err_no\":\"0\",\"err_msg\":\"success.\",\"sn\":\"1\",\"result\":[\"" + words + "\"]}");
    }

    /// <summary>Sets a serialized field, as the scene file would.</summary>
    public static void Set(object target, string field, object value)
    {
        Type t = target.GetType();
        FieldInfo f = null;
        while (f == null && t != null)
        {
            f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            t = t.BaseType;
        }
        f.SetValue(target, value);
    }
}
