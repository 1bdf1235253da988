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
                case "type": Enter(arg); break;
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

    // A tap, as Unity's event system gives it: nothing when the object's graphic takes no raycasts,
    // else its Button's click and its EventTrigger's PointerClick.
    static void Press(string path)
    {
        GameObject go = Find(path);
        Graphic graphic = go?.GetComponent<Graphic>();
        if (graphic != null && !graphic.raycastTarget) { Console.WriteLine("no tap reaches " + path); return; }
        Button b = go?.GetComponent<Button>();
        EventTrigger trigger = go?.GetComponent<EventTrigger>();
        if (b != null) b.Press();
        if (trigger != null) trigger.Raise(EventTriggerType.PointerClick, Pointer(go));
        else if (b == null) Console.WriteLine("no button at " + path);
    }

    static void Raise(string path, EventTriggerType type)
    {
        GameObject go = Find(path);
        EventTrigger trigger = go?.GetComponent<EventTrigger>();
        if (trigger == null) { Console.WriteLine("no event trigger at " + path); return; }
        trigger.Raise(type, Pointer(go));
    }

    // The pointer's event data: the object it pressed is the one its raycast hit.
    static PointerEventData Pointer(GameObject go) { return new PointerEventData(EventSystem.current) { pointerPressRaycast = new RaycastResult { gameObject = go } }; }

    // Typing into the InputField at PATH: its text becomes TEXT (empty when none is given).
    static void Enter(string arg)
    {
        string[] words = arg.Split(' ', 2);
        InputField field = Find(words[0])?.GetComponent<InputField>();
        if (field != null) field.text = words.Length > 1 ? words[1] : "";
        else Console.WriteLine("no input field at " + words[0]);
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
