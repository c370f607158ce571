using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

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

    public static readonly string[] Colours = { "red", "blue", "green", "orange" };

    public static void KeepInvincible(params string[] colours)
    {
        foreach (string colour in colours) Ship(colour).GetComponent<Invincibiity>().SetInvincible(true);
    }

    /// <summary>A coin as a destroyed ship drops it: it scatters, then stops.</summary>
    public static GameObject Coin(Vector3 at) => Object.Instantiate(Ship("red").GetComponent<Damage>().coin_prefab, at, Quaternion.identity);

    /// <summary>An asteroid from Main's spawner, at rest until given a velocity.</summary>
    public static GameObject Asteroid(Vector3 at) =>
        Object.Instantiate(GameObject.Find("AsteroidSpawner").GetComponent<SpawnAsteroids>().asteroid_prefab, at, Quaternion.identity);

    /// <summary>The powerup prefab play/ made with this tag, in whichever scene is loaded.</summary>
    public static GameObject Powerup(string tag) => new[] { "common_powerups", "uncommon_powerups", "rare_powerups" }
        .SelectMany(list => (List<GameObject>)typeof(Scenes).GetField(list, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))
        .First(p => p.CompareTag(tag));

    /// <summary>Drops a copy of the prefab onto the ship, which meets it in the next physics step.</summary>
    public static GameObject Give(string colour, GameObject prefab) =>
        Object.Instantiate(prefab, Ship(colour).transform.position, Quaternion.identity);

    /// <summary>The ship's pad steers straight at the point and flies there at 10 a second, then lets go.</summary>
    public static void FlyTo(string colour, Vector3 to)
    {
        int pad = Array.IndexOf(Colours, colour) + 1;
        Vector2 way = to - Ship(colour).transform.position;
        Play(FormattableString.Invariant($"stick {pad} {way.normalized.x} {way.normalized.y}\nwait {way.magnitude / 10}\nstick {pad} 0 0"));
    }

    public static void Wait(float seconds) => Play(FormattableString.Invariant($"wait {seconds}"));

    /// <summary>Space on the title, Space in ReadyUp, Space in the intro: Main, its ships just spawned.</summary>
    public static void StartInMain()
    {
        Start();
        Play("key Space down\nwait 0.1\nkey Space up\nwait 3.4\nkey Space down\nwait 0.05\nkey Space up");
        Assert.Equal("Main", Scene);
    }
}
