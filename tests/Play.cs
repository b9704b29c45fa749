using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is global state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the scenes with the example's builders and acts with the example's commands.
/// </summary>
public abstract class Play
{
    protected Play()
    {
        Engine.Reset();
        Scenes.Register();
    }

    // The scene loads at the end of one frame and starts in the next.
    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Run("wait 0", "wait 0");
    }

    // The main menu after the first run and the welcome reward: 200 cash, 20 gold, 5 grenades,
    // 5 kits, 80 energy.
    protected static void Menu()
    {
        Load("MainMenu");
        Run("call MainMenuManager _CollectFirstTimeRewardButton");
    }

    // Level n of the Game scene, reached from the menu.
    protected static void Level(int n)
    {
        Menu();
        PlayerPrefs.SetInt("SELECTEDLEVELINDEX", n);
        Load("Game");
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Commands.Run(line);
        }
    }

    // What the commands print: sounds, ads, the store and the links.
    protected static string Output(params string[] lines)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Run(lines);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    // A scene object by name, or a child by parent/child.
    protected static GameObject Obj(string path)
    {
        string[] names = path.Split('/');
        GameObject go = GameObject.all.First(o => o.name == names[0]);
        return names.Length == 1 ? go : go.transform.Find(names[1]).gameObject;
    }

    protected static bool Active(string path)
    {
        return Obj(path).activeSelf;
    }

    protected static string Text(string name)
    {
        return Obj(name).GetComponent<Text>().text;
    }

    protected static int Pref(string key)
    {
        return PlayerPrefs.GetInt(key);
    }

    protected static T Get<T>()
    {
        return GameObject.all.SelectMany(go => go.components).OfType<T>().First();
    }
}
