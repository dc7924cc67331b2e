// The start: does the Unity player's part. It registers the scene builders and prefabs, loads EntranceScene,
// runs the player loop and reads the player's input from standard input, one command a line.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        var screen = Environment.GetEnvironmentVariable("GAME_SCREEN_SIZE");   // 手机屏幕的分辨率 WIDTHxHEIGHT，默认 1080x1920
        if (!string.IsNullOrEmpty(screen))
        {
            // The value is split at x into width and height, so 720x1280 sets width 720 and height
            // 1280. A value with no x, or with non-numbers, throws before any scene loads.
            var size = screen.Split('x');
            Screen.width = int.Parse(size[0]);
            Screen.height = int.Parse(size[1]);
        }
        Scenes.Register();
        Engine.Reset();
        // The scene loads only after the screen size and the scene builders are in place, because
        // StartScene reads Screen.height while building. The 0.1-second run lets the entrance
        // scene start up before the first prompt.
        SceneManager.LoadScene("EntranceScene");
        Engine.Run(0.1f);
        Console.WriteLine("> commands: tap PATH | drag PATH VALUE | hold PATH left|right SECONDS | key KEY [SECONDS] | touch PATH PATH [Enter|Stay|Exit] | event PATH NAME | wait SECONDS | show [PATH] | quit");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped, so scripted input can carry
            // comments.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (line == "quit") break;
            // A failing command prints its message after > and the loop moves on to the next line.
            try { Console.Write(Command(line)); }
            catch (Exception e) { Console.WriteLine("> " + e.Message); }
        }
    }

    /// <summary>Runs one typed command and the player loop after it; returns what the player is told.</summary>
    public static string Command(string line)
    {
        // Splitting drops empty entries, so extra spaces are harmless, but a name containing a
        // space becomes two parts; only show joins them back.
        var parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string Arg(int i) => parts.Length > i ? parts[i] : throw new ArgumentException("missing argument: " + line);
        switch (parts[0])
        {
            case "tap":
                Tap(Finger(Arg(1)));
                Engine.RunFrame();
                return "";
            case "drag":
                // The slider value is set directly rather than dragged: drag
                // InputScrollBar/ScrollBar -1 means full left, and Unity clamps the value to the
                // slider's range.
                Finger(Arg(1)).GetComponent<Slider>().value = Number(Arg(2));
                Engine.RunFrame();
                return "";
            case "hold":
                var area = Finger(Arg(1));
                // Left presses at a quarter of the width and right at three quarters, each clear
                // of the half-width split UIinputArea uses. With width 1080, x is 270 or 810
                // against the 540 split.
                var press = Pointer(Arg(2) == "left" ? 0.25f : Arg(2) == "right" ? 0.75f : throw new ArgumentException("left or right: " + line));
                ExecuteEvents.Execute(area, press, ExecuteEvents.pointerDownHandler);
                Engine.Run(Number(Arg(3)));
                ExecuteEvents.Execute(area, press, ExecuteEvents.pointerUpHandler);
                Engine.RunFrame();
                return "";
            case "key":
                var key = (KeyCode)Enum.Parse(typeof(KeyCode), Arg(1), true);
                Engine.SetKey(key, true);
                // Without a seconds argument the key is held for one frame time.
                Engine.Run(parts.Length > 2 ? Number(parts[2]) : Engine.FrameTime);
                Engine.SetKey(key, false);
                Engine.RunFrame();
                return "";
            case "touch":
                Engine.Contact(Find(Arg(1)), Find(Arg(2)), parts.Length > 3 ? parts[3] : "Enter");
                Engine.RunFrame();
                return "";
            case "event":
                Find(Arg(1)).SendMessage(Arg(2));
                Engine.RunFrame();
                return "";
            case "wait":
                Engine.Run(Number(Arg(1)));
                return "";
            case "show":
                var sb = new StringBuilder();
                if (parts.Length > 1) Show(Find(string.Join(" ", parts.Skip(1))).transform, 0, sb);   // 路径里可以有空格："Main Camera"
                else
                    foreach (var root in Engine.Roots()) Show(root.transform, 0, sb);
                return sb.ToString();
            default:
                throw new ArgumentException("unknown command: " + parts[0]);
        }
    }

    /// <summary>
    /// Invariant culture keeps 0.5 meaning one half whatever the machine's locale.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>An active object by its path from a root ("StatsUI/UIControl/Stats") or by its name; "NAME#2" is the second of that name.</summary>
    public static GameObject Find(string path)
    {
        var nth = path.Split('#');
        // FindObjectsOfType returns only active objects, and ElementAtOrDefault yields null past
        // the end, so NAME#3 with two matches, or NAME#0, throws here. A path with more than one #
        // falls through to GameObject.Find.
        if (nth.Length == 2) return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == nth[0]).Select(t => t.gameObject).ElementAtOrDefault(int.Parse(nth[1]) - 1) ?? throw new ArgumentException("no active object at " + path);
        return GameObject.Find(path) ?? throw new ArgumentException("no active object at " + path);
    }

    /// <summary>The object at path, where the EventSystem lets a finger reach it.</summary>
    static GameObject Finger(string path)
    {
        var g = Find(path);
        // When Engine.Reachable says no, the command fails with this message instead of sending
        // any events.
        return Engine.Reachable(g) ? g : throw new ArgumentException("a CanvasGroup keeps the finger from " + path);
    }

    /// <summary>A finger on the screen at the given fraction of its width, halfway up.</summary>
    static PointerEventData Pointer(float x)
    {
        return new PointerEventData(EventSystem.current) { position = new Vector2(Screen.width * x, Screen.height / 2f) };
    }

    /// <summary>A finger's tap: pointer down, up and click on the object, as the EventSystem would send them.</summary>
    public static void Tap(GameObject g)
    {
        // Down, up and click are sent in that order at the screen centre, all sharing one event
        // data object.
        var data = Pointer(0.5f);
        ExecuteEvents.Execute(g, data, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(g, data, ExecuteEvents.pointerUpHandler);
        ExecuteEvents.Execute(g, data, ExecuteEvents.pointerClickHandler);
    }

    static void Show(Transform t, int depth, StringBuilder sb)
    {
        var g = t.gameObject;
        sb.Append(new string(' ', depth * 2)).Append(g.name);
        if (!g.activeSelf) sb.Append(" [inactive]");
        // Only root objects show where they are: a position for scene objects, and sizeDelta for
        // UI roots.
        if (depth == 0 && !(t is RectTransform)) sb.Append(" at ").Append(t.position);   // 场景里的物体在哪里
        else if (depth == 0) sb.Append(" size=").Append(((RectTransform)t).sizeDelta);   // 背景按屏幕适配后的大小
        var camera = g.GetComponent<Camera>();
        if (camera != null) sb.Append(" size=").Append(camera.orthographicSize.ToString("0.##", CultureInfo.InvariantCulture));
        var text = g.GetComponent<Text>();
        if (text != null) sb.Append(" \"").Append(text.text).Append('"');
        var cg = g.GetComponent<CanvasGroup>();
        if (cg != null) sb.Append(" alpha=").Append(cg.alpha.ToString("0.##", CultureInfo.InvariantCulture));
        var audio = g.GetComponent<AudioSource>();
        if (audio != null) sb.Append(" clip=").Append(audio.clip?.name).Append(audio.mute ? " muted" : "");
        var toggle = g.GetComponent<Toggle>();
        if (toggle != null) sb.Append(toggle.isOn ? " on" : " off");
        var slider = g.GetComponent<Slider>();
        if (slider != null) sb.Append(" value=").Append(slider.value.ToString("0.##", CultureInfo.InvariantCulture));
        var image = g.GetComponent<Image>();
        // Fill is listed only below 1, so full images print nothing extra; a fill of 0.333 prints
        // as 0.33.
        if (image != null && image.fillAmount < 1) sb.Append(" fill=").Append(image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
        sb.AppendLine();
        // Iterating a transform includes inactive children, so those are printed too and marked
        // [inactive].
        foreach (Transform c in t) Show(c, depth + 1, sb);
    }
}
