// Plays Unity's part for the game: loads the scenes, runs the frames and delivers the taps read from
// standard input, one command a line (see the README).
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Commands
{
    public static void Main()
    {
        // Fills SceneManager.builders. It must run before the first frame, whose LoadPending looks
        // up the Preloader builder by name.
        Scenes.Register();
        // Application.Quit only raises quitting, so this handler is what makes a game's Quit end
        // the process.
        Application.quitting += () => Environment.Exit(0);
        SceneManager.LoadScene("Preloader");
        // LoadScene only marks Preloader as pending; this frame builds it at its end, before the
        // first command is read.
        Time.Frame(1f / 30);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                // A failing command is printed and the loop goes on; its frame at the end of Run
                // is skipped.
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    // One command, then one frame.
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "call":
                Call(Find(words[1]), words[2], words.ElementAtOrDefault(3));
                break;
            case "set":
                Component target = Find(words[1]);
                FieldInfo field = target.GetType().GetField(words[2]);
                field.SetValue(target, Argument(field.FieldType, words[3]));
                break;
            case "wait":
                // Starts at 1 because Run adds one frame after the switch. For example, wait 1
                // rounds to 30, runs 29 frames here and 30 in all; wait 0 gives only the trailing
                // frame.
                for (int i = 1; i < Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 30); i++)
                {
                    Time.Frame(1f / 30);
                }
                break;
            case "state":
                // Uses activeSelf, so a child of an inactive parent is still listed.
                Console.WriteLine(string.Join(" ", GameObject.all.Where(go => go.activeSelf).Select(Path)));
                foreach (Text text in GameObject.all.Select(go => go.GetComponent<Text>()).Where(text => text != null))
                {
                    Console.WriteLine(text.name + " = " + text.text);
                }
                break;
            case "prefs":
                foreach (var pref in PlayerPrefs.prefs)
                {
                    Console.WriteLine(pref.Key + " = " + pref.Value);
                }
                break;
            case null:
                break;
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
        Time.Frame(1f / 30);
    }

    // The scene's component of that type.
    static Component Find(string type)
    {
        // Searches every object, inactive ones too, in creation order, and matches the short type
        // name; the first match wins.
        return GameObject.all.SelectMany(go => go.components).FirstOrDefault(c => c.GetType().Name == type)
            ?? throw new ArgumentException("no " + type + " in the scene");
    }

    // The overload is chosen by the argument; a routine is started as a coroutine.
    static void Call(Component component, string methodName, string argument)
    {
        // OrderBy puts overloads without a string parameter first, so an argument of 3 tries an
        // int overload before a string one, which would take any text.
        foreach (MethodInfo method in component.GetType().GetMethods().Where(m => m.Name == methodName).OrderBy(m => m.GetParameters().Any(p => p.ParameterType == typeof(string))))
        {
            ParameterInfo[] parameters = method.GetParameters();
            object[] arguments;
            try
            {
                // Single throws for a method with several parameters, and a failed conversion also
                // throws; both skip to the next overload, as does a parameter count mismatch.
                arguments = argument == null ? new object[0] : new[] { Argument(parameters.Single().ParameterType, argument) };
                if (parameters.Length != arguments.Length)
                {
                    continue;
                }
            }
            catch (Exception)
            {
                continue;
            }
            // DoNotWrapExceptions lets the game's own exception message reach the error line
            // instead of a TargetInvocationException.
            object result = method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            if (result is IEnumerator routine)
            {
                ((MonoBehaviour)component).StartCoroutine(routine);
            }
            return;
        }
        throw new ArgumentException("no " + methodName + " for " + (argument ?? "no argument"));
    }

    // A GameObject argument is the scene object of that name.
    static object Argument(Type type, string value)
    {
        // First throws when no object has that name. Other values convert with the invariant
        // culture, so 0.5 always reads as a float.
        return type == typeof(GameObject)
            ? GameObject.all.First(go => go.name == value)
            : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    static string Path(GameObject go)
    {
        return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
    }
}
