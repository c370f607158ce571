using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Starts the game through play/ as the program does, and plays script lines on it.</summary>
static class Game
{
    static Script script;
    public static StringWriter Output { get; private set; }

    public static void Start()
    {
        Scenes.Setup();
        Output = new StringWriter();
        script = new Script(Output);
        Host.LoadScene("Title");
    }

    public static void Play(string lines)
    {
        foreach (string line in lines.Split('\n')) Assert.Null(script.Execute(line));
        Assert.DoesNotContain("] error ", Output.ToString());
    }

    public static string Scene => SceneManager.GetActiveScene().name;

    public static T Find<T>(string tag) => GameObject.FindWithTag(tag).GetComponent<T>();

    public static GameObject Ship(string colour) => GameObject.FindWithTag(colour + "_player");

    public static GameObject[] Lasers() => GameObject.FindGameObjectsWithTag("laser");

    public static PlayerStats Stats(string colour) => Find<PlayerStats>(colour + "_player_stats");

    /// <summary>Space on the title, Space in ReadyUp, Space in the intro: Main, its ships just spawned.</summary>
    public static void StartInMain()
    {
        Start();
        Play("key Space down\nwait 0.1\nkey Space up\nwait 3.4\nkey Space down\nwait 0.05\nkey Space up");
        Assert.Equal("Main", Scene);
    }
}
