// Stands in for the engine's player/host: boots the game's build list in the engine stand-in and
// runs frames in real time until the game quits. Scene loads and what `screen` asks for go to
// standard output, the engine's log to standard error. Typed lines drive the input:
//   key NAME      press a KeyCode (enum name) and release it one frame later
//   hold NAME     press a KeyCode and keep it down
//   release NAME  release a KeyCode
//   click X Y     move the mouse to X Y (screen pixels, origin bottom-left), press button 0,
//                 release it one frame later
//   move X Y      move the mouse
//   screen        print the scene, the enabled renderers and GUI textures, and the last frame's
//                 GUI draws
//   quit          quit the way Application.Quit does (OnApplicationQuit first)
// Arguments NAME=true|false set the cabinet build flags of MainProcess (IsAndroid, IsGalneZo,
// IsIBM, IsPhilips, IsLenovo, IsEvritra, UseKeyboard, IsSendScore, DebugMode, IsShowDemoUIWord);
// nothing else, and never the licence fields: the licence check stays in force.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Program
{
    /// <summary>The MainProcess flags an argument may set.</summary>
    public static readonly string[] Flags =
    {
        "IsAndroid", "IsGalneZo", "IsIBM", "IsPhilips", "IsLenovo", "IsEvritra",
        "UseKeyboard", "IsSendScore", "DebugMode", "IsShowDemoUIWord",
    };

    const double FrameSeconds = 1.0 / 30.0;

    static readonly ConcurrentQueue<string> Lines = new ConcurrentQueue<string>();

    public static int Main(string[] args)
    {
        foreach (string arg in args)
        {
            string error = ApplyFlag(arg);
            if (error != null)
            {
                Console.Error.WriteLine(error);
                Console.Error.WriteLine("usage: Player [NAME=true|false ...] with NAME one of " + string.Join(", ", Flags));
                return 2;
            }
        }

        Scenes.Register();
        PlayerPrefs.FilePath = Path.Combine(Environment.CurrentDirectory, "player-prefs.txt");
        Host.LevelLoaded += (index, name) => Console.WriteLine("scene " + index + " " + name);

        Thread reader = new Thread(ReadInput) { IsBackground = true, Name = "stdin" };
        reader.Start();

        Host.LoadLevel(0);

        // Input to release one frame after it was pressed (key, click).
        List<KeyCode> releaseKeys = new List<KeyCode>();
        bool releaseMouse = false;

        Stopwatch clock = Stopwatch.StartNew();
        double last = clock.Elapsed.TotalSeconds;
        while (!Host.QuitRequested)
        {
            // At most one input line a frame, and none in the frame of a release, so that every
            // press and release is an edge of its own frame.
            bool inputDone = releaseKeys.Count > 0 || releaseMouse;
            foreach (KeyCode k in releaseKeys) Host.ReleaseKey(k);
            releaseKeys.Clear();
            if (releaseMouse) Host.ReleaseMouse(0);
            releaseMouse = false;

            while (Lines.TryPeek(out string line))
            {
                bool input = IsInput(line);
                if (input && inputDone) break;
                Lines.TryDequeue(out line);
                Command(line, releaseKeys, ref releaseMouse);
                if (input) inputDone = true;
            }

            double now = clock.Elapsed.TotalSeconds;
            Host.Step((float)(now - last));
            last = now;
            Console.Out.Flush();

            double wait = FrameSeconds - (clock.Elapsed.TotalSeconds - now);
            if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
        }
        Console.WriteLine("quit");
        Console.Out.Flush();
        return 0;
    }

    /// <summary>Sets one cabinet flag from "NAME=true|false"; returns an error text or null.</summary>
    public static string ApplyFlag(string arg)
    {
        int eq = arg.IndexOf('=');
        if (eq <= 0) return "not NAME=true|false: " + arg;
        string name = arg.Substring(0, eq);
        string text = arg.Substring(eq + 1);
        if (Array.IndexOf(Flags, name) < 0) return "not a settable flag: " + name;
        if (!bool.TryParse(text, out bool value)) return "not true or false: " + arg;
        FieldInfo field = typeof(MainProcess).GetField(name, BindingFlags.Public | BindingFlags.Static);
        if (field == null || field.FieldType != typeof(bool)) return "no static bool MainProcess." + name;
        field.SetValue(null, value);
        return null;
    }

    static void ReadInput()
    {
        try
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
                Lines.Enqueue(line);
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("input: " + e.Message);
        }
        // End of input: the game goes on until it quits.
    }

    static bool IsInput(string line)
    {
        string w = line.TrimStart();
        return w.StartsWith("key ") || w.StartsWith("hold ") || w.StartsWith("release ")
            || w.StartsWith("click ") || w.StartsWith("move ");
    }

    static void Command(string line, List<KeyCode> releaseKeys, ref bool releaseMouse)
    {
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        switch (w[0])
        {
            case "key":
            case "hold":
            case "release":
                if (w.Length != 2 || !Enum.TryParse(w[1], true, out KeyCode key) || !Enum.IsDefined(typeof(KeyCode), key))
                {
                    Console.Error.WriteLine("usage: " + w[0] + " KEYCODE (e.g. Return, DownArrow, A)");
                    return;
                }
                if (w[0] == "release") Host.ReleaseKey(key);
                else Host.PressKey(key);
                if (w[0] == "key") releaseKeys.Add(key);
                return;
            case "click":
            case "move":
                if (w.Length != 3 || !TryFloat(w[1], out float x) || !TryFloat(w[2], out float y))
                {
                    Console.Error.WriteLine("usage: " + w[0] + " X Y");
                    return;
                }
                Host.MoveMouse(x, y);
                if (w[0] == "click")
                {
                    Host.PressMouse(0);
                    releaseMouse = true;
                }
                return;
            case "screen":
                Console.Write(Screen());
                return;
            case "quit":
                Application.Quit();
                return;
            default:
                Console.Error.WriteLine("unknown command: " + line + " (key, hold, release, click, move, screen, quit)");
                return;
        }
    }

    static bool TryFloat(string s, out float f)
    {
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
    }

    /// <summary>What is on the screen: the scene, the enabled renderers, GUI textures and GUI draws.</summary>
    public static string Screen()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("screen ").Append(Application.loadedLevelName)
          .Append(' ').Append(UnityEngine.Screen.width).Append('x').Append(UnityEngine.Screen.height).Append('\n');
        Camera view = TopCamera();
        foreach (GameObject go in Host.LiveObjects)
        {
            if (!go || !ActiveInHierarchy(go)) continue;
            foreach (Renderer r in go.GetComponents<Renderer>())
            {
                if (!r.enabled) continue;
                sb.Append("renderer ").Append(go.name);
                Material[] mats = r.materials;
                for (int i = 0; i < mats.Length; i++)
                {
                    Material m = mats[i];
                    if (m == null) continue;
                    sb.Append(" texture=").Append(m.mainTexture ? m.mainTexture.name : "-")
                      .Append(" color=").Append(Col(m.color));
                }
                if (view) sb.Append(" at ").Append(Pixel(view, go.transform.position));
                sb.Append('\n');
            }
            foreach (GUITexture g in go.GetComponents<GUITexture>())
            {
                if (!g.enabled) continue;
                sb.Append("guitexture ").Append(go.name)
                  .Append(" texture=").Append(g.texture ? g.texture.name : "-")
                  .Append(" color=").Append(Col(g.color)).Append('\n');
            }
        }
        foreach (GuiDraw d in Host.Draws)
        {
            sb.Append("gui ").Append(d.kind).Append(' ')
              .Append(F(d.rect.x)).Append(',').Append(F(d.rect.y)).Append(',')
              .Append(F(d.rect.width)).Append(',').Append(F(d.rect.height))
              .Append(' ').Append(d.text ?? "").Append('\n');
        }
        sb.Append("end\n");
        return sb.ToString();
    }

    static bool ActiveInHierarchy(GameObject go)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
            if (!t.gameObject.activeSelf) return false;
        return true;
    }

    /// <summary>The enabled camera with the highest depth (the one the mouse ray goes through first).</summary>
    static Camera TopCamera()
    {
        Camera best = null;
        foreach (GameObject go in Host.LiveObjects)
        {
            if (!go || !ActiveInHierarchy(go)) continue;
            Camera c = go.GetComponent<Camera>();
            if (c && c.enabled && (!best || c.depth > best.depth)) best = c;
        }
        return best;
    }

    /// <summary>The screen pixel (origin bottom-left) where the camera's ray meets this point.</summary>
    static string Pixel(Camera cam, Vector3 p)
    {
        float h = UnityEngine.Screen.height, w = UnityEngine.Screen.width;
        Vector3 c = cam.transform.position;
        float x = w / 2 + (p.x - c.x) * h / (2 * cam.orthographicSize);
        float y = h / 2 + (p.y - c.y) * h / (2 * cam.orthographicSize);
        return F(x) + "," + F(y);
    }

    static string Col(Color c)
    {
        return "(" + F(c.r) + "," + F(c.g) + "," + F(c.b) + "," + F(c.a) + ")";
    }

    static string F(float f)
    {
        return Math.Round(f, 2).ToString(CultureInfo.InvariantCulture);
    }
}
