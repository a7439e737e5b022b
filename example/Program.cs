// The start: plays the Unity player's part. Loads a scene (default Title) and reads a player's
// commands from standard input, one a line:
//   wait S                        run the clock S seconds
//   call [Type.]Method [arg ...]  what a button, inventory slot or animation event does
//   tap Name                      a tap on the scene object Name
//   load Scene                    load another scene
using System;
using System.Collections.Generic;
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
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "wait":
                EngineHost.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "call":
                Call(arg ?? string.Empty, words.Skip(2).ToArray());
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

    // Invokes the public method of the scene's part, or else of the scene's other component, that
    // has it; the words after it are its arguments, a missing one takes its parameter's default.
    static void Call(string name, string[] args)
    {
        string type = name.Contains('.') ? name.Substring(0, name.IndexOf('.')) : null;
        string method = name.Substring(name.IndexOf('.') + 1);
        foreach (Component part in SceneTable.parts.Concat(UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()).ToArray())
        {
            if (type != null && part.GetType().Name != type) continue;
            MethodInfo m = part.GetType().GetMethods().FirstOrDefault(x => x.Name == method);
            if (m == null) continue;
            ParameterInfo[] ps = m.GetParameters();
            object[] values = new object[ps.Length];
            try
            {
                for (int i = 0; i < ps.Length; i++)
                    values[i] = i >= args.Length ? (ps[i].HasDefaultValue ? ps[i].DefaultValue : throw new ArgumentException("argument " + ps[i].Name + " is missing"))
                        : ps[i].ParameterType == typeof(GameObject) ? GameObject.Find(args[i]) ?? new GameObject(args[i])
                        : Convert.ChangeType(args[i], ps[i].ParameterType, CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                Console.WriteLine("cannot call " + name + ": " + e.Message);
                return;
            }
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
            + "] [items " + string.Join(", ", gm.item.item_state) + "] [buttons " + string.Join(", ", Buttons(gm)) + "]");
    }

    /// <summary>The toolbar buttons a player sees: the action and move bars' own when shown, menu with the top bar.</summary>
    public static IEnumerable<string> Buttons(GameManager gm)
    {
        UI_Toolbar tool = gm.ui.tool;
        IEnumerable<string> buttons = new[] { tool.action.btn_tap, tool.action.btn_back, tool.action.btn_close }.Where(b => tool.action.obj.activeSelf)
            .Concat(new[] { tool.move.btn_left, tool.move.btn_right, tool.move.btn_center }.Where(b => tool.move.obj.activeSelf))
            .Where(b => b.activeSelf).Select(b => b.name.Substring("btn_".Length));
        return tool.top.obj.activeSelf ? buttons.Append("menu") : buttons;
    }
}
