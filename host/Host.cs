/*
 * Runs the game from a console. Main loads a scene, MenuInicial unless the first argument names
 * another. It then reads commands, one a line, and passes each to Execute until input ends or
 * Engine.Quit is set. Execute first starts any new scripts, then does one of several things: runs
 * frames, sets an input axis or key press, calls a public method on an object's script as a UI
 * click would, writes a value into an input field, slider or dropdown, or prints active objects
 * whose names share a prefix. Command errors go to standard error, and the printed object states
 * go to standard output.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

/// <summary>
/// Does what the Unity player does: loads a scene, runs frames, and takes the player's input as
/// commands, one a line.
/// </summary>
public static class Host
{
    public static void Main(string[] args)
    {
        // With the invariant culture, command numbers parse with a dot as the decimal separator
        // and printed numbers use one, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Start(args.Length > 0 ? args[0] : "MenuInicial");
        string line;
        while (!Engine.Quit && (line = Console.ReadLine()) != null)
        {
            Execute(line);
        }
    }

    public static void Start(string scene)
    {
        // Registration must come before Load, which looks the name up in Engine.Scenes. A scene
        // name that was never registered throws KeyNotFoundException there.
        Scenes.Register();
        Engine.Quit = false;
        Time.timeScale = 1;
        Engine.Load(scene);
    }

    public static void Execute(string line)
    {
        // The line splits into at most three words, and the third keeps the rest of the line
        // whole. So "set SenhaLogin a b" sets the text "a b".
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        // Start runs before anything the player can see or do in a frame.
        Engine.Starts();
        string arg = words.Length > 1 ? words[1] : null;
        string rest = words.Length > 2 ? words[2] : "";
        switch (words[0])
        {
            case "run":
                // "run" alone runs one frame, and a count of 0 or less runs none. A count that is
                // not a number throws FormatException out of Execute. The loop also stops early
                // once a frame sets Engine.Quit.
                for (int i = arg == null ? 1 : int.Parse(arg); i > 0 && !Engine.Quit; i--)
                {
                    Engine.Frame();
                }
                break;
            case "axis":
                Input.SetAxis(arg, float.Parse(rest, CultureInfo.InvariantCulture));
                break;
            case "press":
                Input.Press(arg);
                break;
            case "click":
                // Find gives null for a missing or inactive object and has already reported it.
                // Click then reports the missing script, while Set writes nothing more.
                Click(Find(arg), rest);
                break;
            case "set":
                Set(Find(arg), rest);
                break;
            case "show":
                Show(arg ?? "");
                break;
            default:
                Console.Error.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    static GameObject Find(string name)
    {
        GameObject found = GameObject.Find(name);
        if (found == null)
        {
            Console.Error.WriteLine("no active object " + name);
        }
        return found;
    }

    static void Click(GameObject target, string method)
    {
        // GetMethod with only a name and types sees public instance methods, so only a public
        // parameterless handler can be clicked. The first script on the object that has one is
        // used.
        MonoBehaviour script = target?.GetComponents<MonoBehaviour>().FirstOrDefault(s => s.GetType().GetMethod(method, Type.EmptyTypes) != null);
        if (script == null)
        {
            Console.Error.WriteLine("no script with " + method + " on " + target?.name);
            return;
        }
        try
        {
            script.GetType().GetMethod(method, Type.EmptyTypes).Invoke(script, null);
        }
        catch (TargetInvocationException e)
        {
            // An exception inside the clicked method is logged and the host keeps reading
            // commands, as Engine does for Update.
            Debug.LogError(e.InnerException);
        }
    }

    static void Set(GameObject target, string value)
    {
        // The first widget found wins, in this order: input field, slider, dropdown. A slider or
        // dropdown value that does not parse throws FormatException.
        if (target?.GetComponent<TMP_InputField>() is TMP_InputField field)
        {
            field.text = value;
        }
        else if (target?.GetComponent<Slider>() is Slider slider)
        {
            slider.value = float.Parse(value, CultureInfo.InvariantCulture);
        }
        else if (target?.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown)
        {
            dropdown.value = int.Parse(value, CultureInfo.InvariantCulture);
        }
        else if (target != null)
        {
            Console.Error.WriteLine(target.name + " takes no value");
        }
    }

    static void Show(string prefix)
    {
        // An empty prefix, from "show" alone, lists every active object. "show Life" lists Life
        // (1) to Life (14).
        foreach (GameObject o in Engine.Objects.Where(o => o.name.StartsWith(prefix)).ToList())
        {
            Vector3 p = o.transform.position;
            // Position uses two decimals and the z rotation up to two. A player at (-10, 1) with
            // no rotation prints "Player x=-10.00 y=1.00 z=0".
            string line = string.Format(CultureInfo.InvariantCulture, "{0} x={1:0.00} y={2:0.00} z={3:0.##}", o.name, p.x, p.y, o.transform.eulerAngles.z);
            // The first component that has text supplies it, in this order: label, input field,
            // slider value, dropdown index. Newlines are escaped so that each object stays on one
            // output line.
            string text = o.GetComponent<TextMeshProUGUI>()?.text ?? o.GetComponent<TMP_InputField>()?.text
                ?? o.GetComponent<Slider>()?.value.ToString(CultureInfo.InvariantCulture) ?? o.GetComponent<TMP_Dropdown>()?.value.ToString();
            if (text != null)
            {
                line += " text=\"" + text.Replace("\n", "\\n") + "\"";
            }
            // When an object has both, the sprite's color is shown rather than the 2D light's.
            Color? color = o.GetComponent<SpriteRenderer>()?.color ?? o.GetComponent<Light2D>()?.color;
            if (color != null)
            {
                line += " color=" + color;
            }
            if (o.GetComponent<SpriteRenderer>() is SpriteRenderer sprite)
            {
                line += " order=" + sprite.sortingOrder;
            }
            Console.WriteLine(line);
        }
    }
}
