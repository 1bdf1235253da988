// The host: plays Unity's part for the game. It creates the first scene's object with
// Race.Launcher, runs the frame loop at a fixed step and turns lines from standard input into the
// player's input (see README.md). It holds no game logic.
using System;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program
{
    const float Step = 0.02f;

    static int Main()
    {
        Type launcher = Type.GetType("Race.Launcher, Race");
        if (launcher == null)
        {
            Console.WriteLine("Race.Launcher is not in the build.");
            return 1;
        }
        new GameObject("Launcher").AddComponent(launcher);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2);
            string arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "": break;
                case "frames": for (int i = int.Parse(arg); i > 0 && !Engine.QuitRequested; i--) Engine.Step(Step); break;
                case "click": Press(arg); break;
                case "down": Raise(arg, EventTriggerType.PointerDown); break;
                case "up": Raise(arg, EventTriggerType.PointerUp); break;
                case "touch": string[] xy = arg.Split(' '); Input.SetPointer(new Vector2(float.Parse(xy[0]), float.Parse(xy[1]))); break;
                case "untouch": Input.SetPointer(null); break;
                case "key": Input.SetKey(Enum.Parse<KeyCode>(arg), true); break;
                case "unkey": Input.SetKey(Enum.Parse<KeyCode>(arg), false); break;
                case "show": Show(arg); break;
                case "quit": return 0;
                default: Console.WriteLine("unknown command: " + line); break;
            }
        }
        return 0;
    }

    // An active object by its full path from a root, or else by the end of its path; PATH#N takes
    // the N-th of the active objects whose path ends so (items of a list share one name).
    static GameObject Find(string path)
    {
        GameObject go = GameObject.Find(path);
        if (go != null) return go;
        string[] parts = path.Split('#');
        int nth = parts.Length > 1 ? int.Parse(parts[1]) : 1;
        foreach (GameObject o in Engine.AllObjects())
            if (o.activeInHierarchy && ("/" + PathOf(o.transform)).EndsWith("/" + parts[0]) && --nth == 0) return o;
        Console.WriteLine("no active object at " + path);
        return null;
    }

    static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

    static void Press(string path)
    {
        Button b = Find(path)?.GetComponent<Button>();
        if (b != null) b.Press();
        else Console.WriteLine("no button at " + path);
    }

    static void Raise(string path, EventTriggerType type)
    {
        EventTrigger trigger = Find(path)?.GetComponent<EventTrigger>();
        if (trigger == null) { Console.WriteLine("no event trigger at " + path); return; }
        PointerEventData data = new PointerEventData(EventSystem.current);
        trigger.Raise(type, data);
    }

    static void Show(string path)
    {
        StringBuilder sb = new StringBuilder();
        foreach (GameObject o in Engine.AllObjects())
        {
            if (!o.activeInHierarchy) continue;
            string p = PathOf(o.transform);
            if (path.Length > 0 && !("/" + p + "/").Contains("/" + path + "/")) continue;
            Text text = o.GetComponent<Text>();
            sb.Append(p).Append(text != null ? " \"" + text.text + "\"" : "").Append('\n');
        }
        Console.Write(sb.ToString());
    }
}
