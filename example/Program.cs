// The start: plays the Unity player's part. Loads a scene (default Title) and reads a player's
// commands from standard input, one a line:
//   wait S                     run the clock S seconds
//   call [Type.]Method [arg]   what a button, inventory slot or animation event does
//   tap Name                   a tap on the scene object Name
//   load Scene                 load another scene
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        SceneTable.Register();
        SceneManager.LoadScene(args.Length > 0 ? args[0] : "Title");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line);
            Command(line);
            Status();
        }
    }

    public static void Command(string line)
    {
        string[] words = line.Trim().Split(' ', 3);
        string arg = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "wait":
                EngineHost.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "call":
                Call(arg, words.Length > 2 ? words[2] : null);
                break;
            case "tap":
                UICamera.onClick?.Invoke(GameObject.Find(arg) ?? new GameObject(arg));
                break;
            case "load":
                SceneManager.LoadScene(arg);
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    // Invokes the public method of the scene's component that has it.
    static void Call(string name, string arg)
    {
        string type = name.Contains('.') ? name.Substring(0, name.IndexOf('.')) : null;
        string method = name.Substring(name.IndexOf('.') + 1);
        foreach (Component part in SceneTable.parts.ToArray())
        {
            if (type != null && part.GetType().Name != type) continue;
            MethodInfo m = part.GetType().GetMethods().FirstOrDefault(x => x.Name == method);
            if (m == null) continue;
            object[] values = m.GetParameters().Select(p =>
                arg == null ? p.DefaultValue
                : p.ParameterType == typeof(int) ? int.Parse(arg)
                : p.ParameterType == typeof(GameObject) ? GameObject.Find(arg) ?? new GameObject(arg)
                : (object)arg).ToArray();
            try { m.Invoke(part, values); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return;
        }
        Console.WriteLine("no " + name + " in this scene");
    }

    static void Status()
    {
        GameManager gm = SceneTable.parts.OfType<GameManager>().FirstOrDefault();
        if (gm == null) return;
        Console.WriteLine("[screen " + gm.screen.now_screen + "] [view " + gm.up_screen.now_up + "] [text " + gm.ui.text_label.text
            + "] [items " + string.Join(", ", gm.item.item_state) + "]");
    }
}
