// The start: does Unity's part for the game (scenes, frames, keyboard and mouse) and takes typed
// commands from standard input, one a line. The README lists them.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Commands {
    static readonly string[] keys = {"W", "A", "S", "D", "Space", "Fire1"};
    readonly TextWriter output;
    string scene;

    public Commands(TextWriter output) {
        this.output = output;
        Game.Start();
        Say("scene " + (scene = Application.loadedLevelName));
    }

    static void Main() {
        var commands = new Commands(Console.Out);
        string line;
        while ((line = Console.ReadLine()) != null)
            commands.Run(line);
    }

    void Say(string line) => output.WriteLine(line);

    public void Run(string line) {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return;
        // Object names may hold spaces: the name is what stands between the command and its last words.
        string Name(int last) => string.Join(" ", w.Skip(1).Take(w.Length - 1 - last));
        try {
            switch (w[0]) {
                case "run":
                    for (int i = int.Parse(w[1]); i > 0; i--) {
                        Engine.Frame();
                        if (Application.loadedLevelName != scene)
                            Say("scene " + (scene = Application.loadedLevelName));
                    }
                    break;
                case "press":
                case "release":
                    foreach (string key in w.Skip(1))
                        if (keys.Contains(key))
                            Input.Set(key, w[0] == "press");
                        else
                            Say("unknown key " + key);
                    break;
                case "mouse":
                    if (Camera.main == null)
                        Say("no camera in this scene");
                    else
                        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(Number(w[1]), Number(w[2])));
                    break;
                case "send":
                    Send(Find(Name(1)), w[^1]);
                    break;
                case "set":
                    Set(Find(Name(2)), w[^2], w[^1]);
                    break;
                case "list":
                    foreach (GameObject o in Engine.SceneObjects)
                        Say(o.name + " " + o.transform.position);
                    break;
                case "show":
                    Show(Find(Name(0)));
                    break;
                default:
                    Say("unknown command " + w[0]);
                    break;
            }
        } catch (Exception e) {
            Say("cannot do: " + line + " (" + e.GetBaseException().Message + ")");
        }
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    GameObject Find(string name) {
        GameObject go = GameObject.Find(name);
        if (go == null)
            Say("no object " + name);
        return go;
    }

    // What a UI control does: calls a public method with no arguments.
    void Send(GameObject go, string method) {
        if (go == null)
            return;
        foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
            if (b.GetType().GetMethod(method, Type.EmptyTypes) is MethodInfo m) {
                m.Invoke(b, null);
                return;
            }
        Say("no method " + method + " on " + go.name);
    }

    // An inspector edit of a public field or property: a number, bool or enum.
    void Set(GameObject go, string name, string text) {
        if (go == null)
            return;
        foreach (Component c in go.GetComponents<Component>()) {
            FieldInfo f = c.GetType().GetField(name);
            PropertyInfo p = c.GetType().GetProperty(name);
            Type type = f?.FieldType ?? (p != null && p.CanWrite ? p.PropertyType : null);
            if (type == null)
                continue;
            object value = type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            if (f != null)
                f.SetValue(c, value);
            else
                p.SetValue(c, value);
            return;
        }
        Say("no field " + name + " on " + go.name);
    }

    void Show(GameObject go) {
        if (go == null)
            return;
        Transform t = go.transform;
        Say($"{go.name} tag {go.tag} position {t.position} rotation {t.rotation.eulerAngles} scale {t.localScale}");
        foreach (Component c in go.GetComponents<Component>().Where(c => !(c is Transform))) {
            Say("  " + c.GetType().Name);
            foreach ((string name, object value) in Members(c))
                Say($"    {name} = {Format(value, true)}");
        }
    }

    // Fields and properties declared by the script or engine component itself, not by Component.
    static (string, object)[] Members(object o) {
        const BindingFlags own = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        var members = new System.Collections.Generic.List<(string, object)>();
        for (Type type = o.GetType(); type != typeof(Component) && type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType) {
            foreach (FieldInfo f in type.GetFields(own | BindingFlags.DeclaredOnly).Where(f => !f.Name.Contains('<')))
                members.Add((f.Name, f.GetValue(o)));
            foreach (PropertyInfo p in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly).Where(p => p.CanRead))
                members.Add((p.Name, p.GetValue(o)));
        }
        return members.ToArray();
    }

    // Objects by name; a plain class of the game (a Gun) with its own fields, one level deep.
    static string Format(object value, bool expand) {
        switch (value) {
            case null:
                return "null";
            case UnityEngine.Object o:
                return o == null ? "null" : o.name ?? o.GetType().Name;
            case float f:
                return f.ToString("0.###", CultureInfo.InvariantCulture);
            case string s:
                return s;
            case ICollection list:
                return list.Count + " items";
        }
        if (expand && value.GetType().Assembly == typeof(HeroController).Assembly && value.GetType().IsClass)
            return "{" + string.Join(", ", Members(value).Select(m => m.Item1 + " = " + Format(m.Item2, false))) + "}";
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
