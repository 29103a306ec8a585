/*
 * Drives the game headless from a script read on standard input. After the scene is built, a
 * reader thread queues input lines, and the main loop takes at most one line per frame, runs it
 * through Run, then steps the engine. Frames are paced to the wall clock. Commands address objects
 * by slash-separated path and reach components by reflection through Call, Set and Get. Output
 * lines start with '>' for the echoed command, '=' for values and '!' for errors.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

/// <summary>
/// The engine's part: builds the scene, runs the frames at 60 a second and carries out the
/// commands read from standard input, one a line.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Scene.Build();
        Engine.Step();
        // The reader thread fills this and the main loop drains it; CompleteAdding at end of input
        // lets the loop tell "nothing yet" from "nothing more".
        BlockingCollection<string> lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        // Engine time before which no further command is taken; a wait command pushes it forward
        // while frames keep stepping.
        float waitUntil = 0;
        Stopwatch clock = Stopwatch.StartNew();
        while (!Application.quitRequested)
        {
            string line;
            if (Time.time >= waitUntil && lines.TryTake(out line))
            {
                try
                {
                    waitUntil = Run(line.Trim(), waitUntil);
                }
                catch (Exception e)
                {
                    // Reflection wraps a thrown exception in one whose InnerException holds the
                    // real cause, so that message is printed, and the loop carries on with the
                    // next line.
                    Console.WriteLine("! " + (e.InnerException ?? e).Message);
                }
                if (line.Trim() == "quit")
                {
                    break;
                }
            }
            else if (Time.time >= waitUntil && lines.IsCompleted)
            {
                break;
            }
            Engine.Step();
            // Keeps engine time from running ahead of real time: if a step leaves Time.time at
            // 1.000 s after 990 ms have passed, the loop sleeps 10 ms; when it is behind, it does
            // not sleep.
            int sleep = (int)(Time.time * 1000 - clock.ElapsedMilliseconds);
            if (sleep > 0)
            {
                Thread.Sleep(sleep);
            }
        }
        PlayerPrefs.Save();
        return 0;
    }

    static float Run(string line, float waitUntil)
    {
        // Runs of spaces are dropped, so arguments joined back together (type, set, find) come out
        // with single spaces.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return waitUntil;
        }
        Console.WriteLine("> " + line);
        // These commands take no object path as their second word; for the rest, a second word
        // must name an existing object or the line is rejected.
        bool noPath = "find wait key mouse pause".Split(' ').Contains(words[0]);
        GameObject go = words.Length > 1 && !noPath ? Scene.FindPath(words[1]) : null;
        if (go == null && words.Length > 1 && !noPath)
        {
            Console.WriteLine("! no object at " + words[1]);
            return waitUntil;
        }
        switch (words[0])
        {
            case "click":
                NGUIEvents.Click(go);
                break;
            case "press":
                NGUIEvents.Press(go, bool.Parse(words[2]));
                break;
            case "type":
                go.GetComponent<UIInput>().value = string.Join(" ", words.Skip(2));
                break;
            case "call":
                Call(go, words[2], words.Skip(3).ToArray());
                break;
            case "set":
                Set(go, words[2], string.Join(" ", words.Skip(3)));
                break;
            case "key":
                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
                Input.SetKey(key, true);
                Input.SetKey(key, false);
                break;
            case "wait":
                // Returns the new hold time, e.g. wait 0.5 at Time.time 2 gives 2.5; the invariant
                // culture makes the decimal point parse in any locale.
                return Time.time + float.Parse(words[1], CultureInfo.InvariantCulture);
            case "show":
                Show(go.transform, "");
                break;
            case "find":
                foreach (GameObject root in Engine.Roots)
                {
                    Find(root.transform, string.Join(" ", words.Skip(1)));
                }
                break;
            case "get":
                Console.WriteLine("= " + Get(go, words[2]));
                break;
            case "mouse":
                Input.mousePosition = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0f);
                Input.SetMouseButton(0, bool.Parse(words[3]));
                break;
            case "pause":
                Engine.Broadcast("OnApplicationPause", bool.Parse(words[1]));
                break;
            case "quit":
                break;
            default:
                Console.WriteLine("! unknown command " + words[0]);
                break;
        }
        return waitUntil;
    }

    static void Call(GameObject go, string method, string[] args)
    {
        // The first component, in GetComponents order, with a matching method wins. A match needs
        // both the name (public name or context-menu label) and the argument count, so overloads
        // are told apart only by count.
        foreach (Component c in go.GetComponents<Component>())
        {
            // A public method, or a context-menu item (as the editor runs it) by its name.
            MethodInfo m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).FirstOrDefault(x =>
                (x.IsPublic && x.Name == method || x.GetCustomAttribute<ContextMenu>()?.menuItem == method) && x.GetParameters().Length == args.Length);
            if (m != null)
            {
                object result = m.Invoke(c, m.GetParameters().Select((p, i) => Parse(args[i], p.ParameterType)).ToArray());
                if (m.ReturnType != typeof(void))
                {
                    Console.WriteLine("= " + result);
                }
                return;
            }
        }
        Console.WriteLine("! no method " + method);
    }

    static void Set(GameObject go, string field, string value)
    {
        foreach (Component c in go.GetComponents<Component>())
        {
            // Fields win over properties; a component whose property has no setter is passed over
            // for the next one.
            FieldInfo f = c.GetType().GetField(field);
            PropertyInfo p = c.GetType().GetProperty(field);
            if (f != null)
            {
                f.SetValue(c, Parse(value, f.FieldType));
                return;
            }
            if (p != null && p.CanWrite)
            {
                p.SetValue(c, Parse(value, p.PropertyType));
                return;
            }
        }
        Console.WriteLine("! no field " + field);
    }

    static object Get(GameObject go, string member)
    {
        foreach (Component c in go.GetComponents<Component>())
        {
            FieldInfo f = c.GetType().GetField(member);
            PropertyInfo p = c.GetType().GetProperty(member);
            if (f != null || p != null)
            {
                return f != null ? f.GetValue(c) : p.GetValue(c);
            }
        }
        // Returned rather than printed, so a miss still shows after the '=' prefix.
        return "no field " + member;
    }

    static object Parse(string value, Type type)
    {
        // Enum values are given by member name; other types are converted with the invariant
        // culture, so "1.5" reads as a float everywhere.
        return type.IsEnum ? Enum.Parse(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Prints the subtree one object a line, indented two spaces per level, with its active state
    /// and the values of known widgets.
    /// </summary>
    static void Show(Transform t, string indent)
    {
        string widgets = "";
        foreach (Component c in t.gameObject.GetComponents<Component>())
        {
            if (c is UILabel) widgets += " text=\"" + ((UILabel)c).text + "\"";
            if (c is UISprite) widgets += " sprite=" + ((UISprite)c).spriteName;
            if (c is UIInput) widgets += " value=\"" + ((UIInput)c).value + "\"";
            if (c is UIToggle) widgets += " value=" + ((UIToggle)c).value;
            if (c is UISlider) widgets += " value=" + ((UISlider)c).value;
            if (c is UIButton) widgets += " enabled=" + ((UIButton)c).isEnabled;
        }
        Console.WriteLine(indent + t.name + (t.gameObject.activeInHierarchy ? " (active)" : " (inactive)") + widgets);
        foreach (Transform child in t)
        {
            Show(child, indent + "  ");
        }
    }

    static void Find(Transform t, string text)
    {
        // Matches a case-sensitive substring of the name and prints the full path, which Run
        // accepts back as an object path.
        if (t.name.Contains(text))
        {
            Console.WriteLine(Scene.PathOf(t));
        }
        foreach (Transform child in t)
        {
            Find(child, text);
        }
    }
}
