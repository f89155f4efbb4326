// The start: plays the host's part. It builds the scene, runs the first frame, then reads one
// command a line from standard input (see README.md) and prints what Debug.Log prints.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Positions from the previous Touch frame, indexed by fingerId, used to pick each finger's
    /// phase.
    /// </summary>
    private static Vector2[] fingers = new Vector2[0];

    public static void Main(string[] args)
    {
        // Without an argument, data is read from ./data.
        Start(args.Length > 0 ? args[0] : "./data");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    /// <summary>A fresh start of the app with its data in dataPath: the scene and its first frame.</summary>
    public static Painter Start(string dataPath)
    {
        // This is reset so that the first touch after a restart is reported as Began.
        fingers = new Vector2[0];
        Painter painter = Scene.Build(dataPath);
        EngineHost.Frame();
        return painter;
    }

    public static void Run(string line)
    {
        // Anything after # is ignored and blanks are dropped. For example, "touch 10 20 # start"
        // gives touch, 10, 20, while an empty or comment-only line does nothing.
        string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "touch":
                // The numbers are read as x y pairs; an odd trailing number is dropped by Touch's
                // xy.Length / 2.
                Touch(words.Skip(1).Select(float.Parse).ToArray());
                break;
            case "up":
                // A frame with no touches: every finger is simply absent, and no Ended phase is
                // sent.
                Touch();
                break;
            case "click":
                Button button = Find(words[1])?.GetComponent<Button>();
                if (button == null || !button.gameObject.activeInHierarchy)
                {
                    Console.WriteLine("no active button " + words[1]);
                    return;
                }
                // Listeners run directly, then one empty frame follows, so each click is followed
                // by a frame before the next command.
                button.onClick.Invoke();
                Touch();
                break;
            case "scroll":
                Find("Btn_PenColor/Scrollbar").GetComponent<Scrollbar>().value = float.Parse(words[1]);
                break;
            case "wait":
                // This sends empty frames until Time.time reaches the end time, with 0.001 of
                // slack for float rounding. For example, wait 0.5 at time 2 stops once Time.time
                // is at least 2.499.
                for (float end = Time.time + float.Parse(words[1]); Time.time < end - 0.001f;) Touch();
                break;
            case "dump":
                EngineHost.Roots.ToList().ForEach(root => Dump(root.transform, ""));
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    /// <summary>The object at this path of names ("Parent/Child"), active or not.</summary>
    public static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        // This returns the first match in EngineHost.All order. The path is matched from its last
        // name upward, and nothing above the first name is checked, so "Btn_PenColor/Scrollbar"
        // needs no root prefix.
        return EngineHost.All().FirstOrDefault(g => PathEndsAt(g.transform, names, names.Length - 1));
    }

    private static bool PathEndsAt(Transform transform, string[] names, int last)
    {
        return transform.gameObject.name == names[last]
            && (last == 0 || transform.parent != null && PathEndsAt(transform.parent, names, last - 1));
    }

    /// <summary>One frame with fingers at these x y pairs: Began when new, Moved when moved, else Stationary.</summary>
    private static void Touch(params float[] xy)
    {
        UnityEngine.Touch[] touches = new UnityEngine.Touch[xy.Length / 2];
        for (int i = 0; i < touches.Length; i++)
        {
            Vector2 position = new Vector2(xy[2 * i], xy[2 * i + 1]);
            // For example, if the last frame had (10,20) and the new one has 10 20 30 40, finger 0
            // is Stationary and finger 1 is Began.
            TouchPhase phase = i >= fingers.Length ? TouchPhase.Began
                : fingers[i].Equals(position) ? TouchPhase.Stationary : TouchPhase.Moved;
            touches[i] = new UnityEngine.Touch { fingerId = i, position = position, phase = phase };
        }
        // These positions are kept for the next call. A finger missing from the new list just
        // disappears from it.
        fingers = touches.Select(t => t.position).ToArray();
        EngineHost.Frame(touches);
    }

    private static void Dump(Transform transform, string indent)
    {
        GameObject obj = transform.gameObject;
        string line = indent + obj.name + (obj.activeSelf ? "" : " (inactive)") + " at " + transform.position;
        Camera camera = obj.GetComponent<Camera>();
        if (camera != null) line += $" camera fov {camera.fieldOfView:F2} aspect {camera.aspect:F4}";
        LineRenderer lr = obj.GetComponent<LineRenderer>();
        if (lr != null)
        {
            line += $" line {lr.positionCount} points";
            if (lr.positionCount > 0) line += $" from {lr.GetPosition(0)} to {lr.GetPosition(lr.positionCount - 1)}";
            line += $" colour {lr.startColor} width {lr.startWidth:F4}";
        }
        Text text = obj.GetComponent<Text>();
        if (text != null) line += $" text \"{text.text}\"";
        Image image = obj.GetComponent<Image>();
        // overrideSprite wins over sprite; when neither is set, no name is printed.
        if (image != null) line += " sprite " + (image.overrideSprite ?? image.sprite)?.name;
        Texture2D texture = obj.GetComponent<RawImage>()?.texture;
        if (texture != null) line += $" texture {texture.name} {texture.width}x{texture.height}";
        Console.WriteLine(line);
        // Children are indented two more spaces, and inactive ones are included.
        for (int i = 0; i < transform.childCount; i++)
        {
            Dump(transform.GetChild(i), indent + "  ");
        }
    }
}
