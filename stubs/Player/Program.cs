// Stand-in for the Unity player: runs a scene list on the simulated clock, reads typed commands, prints what a player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public class Host
{
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    List<object> buttons = new List<object>();
    bool ended;

    public Host(string list)
    {
        Engine.Reset();
        Scenes.Register(list);
        Engine.LoadFirstScene();
        frames(2);
    }

    public static void Main(string[] args)
    {
        Host host = new Host(args.Length > 0 ? args[0] : "panels");
        Console.WriteLine(host.Screen);
        string line;
        while (!host.ended && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line.Trim());
            Console.WriteLine(host.Do(line));
        }
    }

    /// <summary>Runs one command (show, click, key, hold, release, touch, tilt, wait, quit) and returns the screen after it.</summary>
    public string Do(string command)
    {
        string[] a = command.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        string arg = a.Length > 1 ? command.Trim().Substring(a[0].Length).Trim() : "", error = null;
        if (buttons.Count == 0) _ = Screen;
        AudioSource.played.Clear();
        Engine.openedUrl = null;
        try
        {
            switch (a.Length == 0 ? "show" : a[0])
            {
                case "show": break;
                case "quit": ended = true; break;
                case "click": error = click(arg); break;
                case "key": error = key(arg, true); if (error == null) { frames(1); key(arg, false); frames(2); } break;
                case "hold": error = press(arg, true); if (error == null) frames(2); break;
                case "release": error = press(arg, false); if (error == null) frames(2); break;
                case "touch": error = touch(a.Skip(1).ToArray()); if (error == null) frames(3); break;
                case "tilt": Input.acceleration = new Vector3(num(a[1]), num(a[2]), num(a[3])); frames(2); break;
                case "wait": frames((int)Math.Round(num(a[1]) / Engine.frameTime)); break;
                default: error = "unknown command: " + a[0]; break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException) { error = "bad arguments: " + command.Trim(); }
        ended |= Engine.quitRequested;
        return (error != null ? "! " + error + "\n" : "") + Screen;
    }

    static float num(string s) { return float.Parse(s, Inv); }

    void frames(int n)
    {
        for (int i = 0; i < n && !Engine.quitRequested; i++) Engine.Step();
    }

    static string key(string name, bool pressed)
    {
        if (!Enum.TryParse(name, true, out KeyCode code) || int.TryParse(name, out _)) return "unknown key: " + name;
        Input.SetKey(code, pressed);
        return null;
    }

    // A key by its KeyCode name, else a panel button by name, as UICamera sends OnPress(true) and OnPress(false).
    static string press(string name, bool pressed)
    {
        if (key(name, pressed) == null) return null;
        GameObject go = find(name, panelObjects());
        if (go == null) return "unknown key or panel button: " + name;
        go.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
        return null;
    }

    string click(string name)
    {
        object target = null;
        if (name.StartsWith("#") && int.TryParse(name.Substring(1), out int n))
        {
            if (n < 1 || n > buttons.Count) return "no button " + name;
            target = buttons[n - 1];
        }
        else target = GUI.widgets.Where(w => w.StartsWith("button ") && text(w.Substring(7)) == name).Select(w => w.Substring(7)).FirstOrDefault()
            ?? (object)find(name, panelObjects());
        if (target is GameObject go)
        {
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            frames(2);
            return null;
        }
        if (target == null) return "nothing to click: " + name;
        GUI.press = (string)target;
        for (int i = 0; i < 5 && GUI.press != null; i++) frames(1);
        if (GUI.press != null) { GUI.press = null; return "not pressed: " + name; }
        frames(2);
        return null;
    }

    string touch(string[] a)
    {
        if (a.Length == 2) { Input.Tap(new Vector2(num(a[0]), num(a[1]))); return null; }
        string name = string.Join(" ", a);
        GameObject go = find(name, panelObjects()) ?? GameObject.Find(name);
        if (go == null) return "nothing to touch: " + name;
        Camera cam = null;
        foreach (Camera c in Object.FindObjectsOfType(typeof(Camera)))
            if (c != Camera.main && (c.cullingMask & (1 << go.layer)) != 0) cam = c;
        cam = cam ?? Camera.main;
        if (cam == null) return "no camera sees " + name;
        Vector3 p = cam.WorldToScreenPoint(go.transform.position);
        Input.Tap(new Vector2(p.x, p.y));
        return null;
    }

    static string path(Transform t)
    {
        return t.parent == null ? t.name : path(t.parent) + "/" + t.name;
    }

    static GameObject find(string name, List<GameObject> objects)
    {
        return objects.FirstOrDefault(g => g.name == name) ?? objects.FirstOrDefault(g => path(g.transform).EndsWith("/" + name));
    }

    static List<GameObject> panelObjects()
    {
        var list = new List<GameObject>();
        if (GuiRoot.instance != null) walk(GuiRoot.instance.transform, list);
        return list;
    }

    static void walk(Transform t, List<GameObject> list)
    {
        if (!t.gameObject.active) return;
        list.Add(t.gameObject);
        for (int i = 0; i < t.childCount; i++) walk(t.GetChild(i), list);
    }

    static bool clickable(GameObject go)
    {
        return go.GetComponent<UIButton>() != null || go.GetComponents<MonoBehaviour>().Any(b => b != null && b.GetType().GetMethod("OnClick", Any) != null);
    }

    static string pct(float f) { return Mathf.RoundToInt(f * 100) + "%"; }

    static string text(string s) { return (s ?? "").Replace("\r", "").Replace("\n", " | ").Replace("\t", " ").Trim(); }

    static IEnumerable<T> all<T>() where T : Object
    {
        return Object.FindObjectsOfType(typeof(T)).Cast<T>().OrderBy(o => o.name, StringComparer.Ordinal);
    }

    /// <summary>What the player would see now, one line each.</summary>
    public string Screen
    {
        get
        {
            var lines = new List<string> { string.Format(Inv, "scene {0}  t={1:0.0}s{2}", Application.loadedLevelName, Time.realtimeSinceStartup, Time.timeScale == 0 ? " paused" : "") };
            buttons.Clear();
            int n = 0;
            foreach (string w in GUI.widgets)
            {
                if (w.StartsWith("button ")) { buttons.Add("#" + ++n); lines.Add("button #" + buttons.Count + " " + (w.Length > 7 ? text(w.Substring(7)) : "\"\"")); }
                else lines.Add(text(w));
            }
            List<GameObject> panel = panelObjects();
            foreach (GameObject go in panel)
            {
                string id = panel.Count(g => g.name == go.name) > 1 ? go.transform.parent.name + "/" + go.name : go.name;
                UILabel label = go.GetComponent<UILabel>();
                UICheckbox check = go.GetComponent<UICheckbox>();
                if (label != null && label.enabled) lines.Add("panel label " + id + ": " + text(label.text));
                if (check != null) { buttons.Add(go); lines.Add("panel check #" + buttons.Count + " " + id + " " + (check.isChecked ? "on" : "off")); }
                else if (clickable(go)) { buttons.Add(go); lines.Add("panel button #" + buttons.Count + " " + id); }
            }
            var hud = Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>().Where(c => c.gameObject.layer == World.GUI_LAYER && !panel.Contains(c.gameObject)).Select(c => c.name);
            if (hud.Any()) lines.Add("hud touch " + string.Join(" ", hud.Distinct()));
            foreach (TextMesh t in all<TextMesh>()) if (!string.IsNullOrEmpty(t.text)) lines.Add("hud text " + t.name + ": " + text(t.text));
            foreach (Bar b in all<Bar>()) lines.Add("hud bar " + b.name + " " + pct(b.progress));
            foreach (Sector s in all<Sector>()) lines.Add("hud sector " + s.name + " " + pct(s.progress));
            Music music = (Music)Object.FindObjectOfType(typeof(Music));
            AudioSource current = music != null ? (AudioSource)typeof(Music).GetField("current", Any).GetValue(music) : null;
            if (current != null && current.clip != null && Music.Enabled) lines.Add("music " + current.clip.name);
            if (AdMobAndroid.visible) lines.Add("ad banner");
            if (AudioSource.played.Count > 0) lines.Add("sfx " + string.Join(" ", AudioSource.played.GroupBy(n => n).Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key)));
            if (Engine.openedUrl != null) lines.Add("link " + Engine.openedUrl);
            foreach (GUIText g in all<GUIText>()) if (g.enabled && !string.IsNullOrEmpty(g.text)) lines.Add("text " + text(g.text));
            foreach (Cursor c in all<Cursor>()) markers(c, lines);
            world(lines);
            var shown = new List<string>();
            for (int i = 0, k; i < lines.Count; i = k)
            {
                for (k = i + 1; k < lines.Count && lines[k] == lines[i]; k++) { }
                shown.Add(k - i > 1 ? lines[i] + " x" + (k - i) : lines[i]);
            }
            return string.Join("\n", shown);
        }
    }

    static void world(List<string> lines)
    {
        Camera cam = Camera.main;
        Ship player = Controller.sharedController != null ? Controller.sharedController.ship : null;
        if (player != null)
        {
            Vector3 p = player.transform.position;
            float speed = (float)typeof(Ship).GetField("currentSpeed", Any).GetValue(player);
            lines.Add(string.Format(Inv, "ship {0} at {1:0.0},{2:0.0} heading {3:0} speed {4:0.0} life {5}", player.name, p.x, p.z,
                player.transform.eulerAngles.y, speed, pct(player.GetLifeProgress())));
        }
        if (cam == null) return;
        Vector3 from = player != null ? player.transform.position : cam.transform.position;
        var seen = new List<KeyValuePair<float, string>>();
        var objects = all<Target>().Cast<Component>().Concat(all<Crate>()).Concat(all<Port>());
        foreach (Component c in objects)
        {
            if (c == player || !visible(c, cam)) continue;
            float d = Vector3.Distance(from, c.transform.position);
            Target t = c as Target;
            seen.Add(new KeyValuePair<float, string>(d, string.Format(Inv, "see {0} {1} {2:0}m{3}", c.GetType().Name, c.name, d,
                t == null ? "" : t.peace ? " peace" : " hostile")));
        }
        lines.AddRange(seen.OrderBy(s => s.Key).ThenBy(s => s.Value, StringComparer.Ordinal).Select(s => s.Value));
    }

    // The Cursor's shown slots: a life bar over a target on screen, an arrow at the edge toward one off screen.
    static void markers(Cursor c, List<string> lines)
    {
        var bars = (Transform[])typeof(Cursor).GetField("lifebars", Any).GetValue(c);
        var arrows = (Transform[])typeof(Cursor).GetField("markers", Any).GetValue(c);
        for (int i = 0; bars != null && c.targets != null && i < c.targets.Count && c.targets[i]; i++)
        {
            Transform m = bars[i].gameObject.active ? bars[i] : arrows[i].gameObject.active ? arrows[i] : null;
            Vector3 v = m != null ? UICamera.currentCamera.WorldToViewportPoint(m.position) : Vector3.zero;
            if (m == null || !(v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1)) continue;
            Material k = m.renderer.sharedMaterial;
            lines.Add(string.Format(Inv, "marker {0} {1} {2}{3}", m == bars[i] ? "over" : "toward", c.targets[i].name,
                k == c.alliesMaterial ? "ally" : k == c.enemiesMaterial ? "enemy" : "neutral", m == bars[i] ? " life " + pct(m.localScale.x / c.lifebarSource.localScale.x) : ""));
        }
    }

    static bool visible(Component c, Camera cam)
    {
        Renderer[] rs = c.GetComponentsInChildren<Renderer>();
        if (rs.Length > 0) return rs.Any(r => r.isVisible);
        Vector3 v = cam.WorldToViewportPoint(c.transform.position);
        return v.z > 0 && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
    }
}
