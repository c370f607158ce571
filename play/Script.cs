// Runs the input script: one command a line, driving the four pads and the keyboard, running game time
// and printing what happens, every line led by the game time.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Script
{
    readonly TextWriter output;

    public Script(TextWriter output)
    {
        this.output = output;
        Host.Log = Print;
    }

    void Print(string line) => output.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0:F2}] {1}", Time.time, line));

    static bool Number(string word, out float value) =>
        float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    static bool Named<T>(string word, out T value) where T : struct, Enum =>
        Enum.TryParse(word, out value) && Enum.IsDefined(value) && !char.IsDigit(word[0]);

    static bool Pad(string word, out InputDevice pad)
    {
        pad = int.TryParse(word, out int n) && n >= 1 && n <= InputManager.Devices.Count ? InputManager.Devices[n - 1] : null;
        return pad != null;
    }

    /// <summary>Runs one line; returns why it can't be read, or null.</summary>
    public string Execute(string line)
    {
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return null;
        switch (w[0])
        {
            case "wait" when w.Length == 2 && Number(w[1], out float seconds) && seconds >= 0:
                Host.Run(seconds);
                return null;
            case "press" when w.Length == 3 && Pad(w[1], out InputDevice pad) && Named(w[2], out InputControlType control):
                pad.Set(control, 1);
                return null;
            case "release" when w.Length == 3 && Pad(w[1], out InputDevice pad) && Named(w[2], out InputControlType control):
                pad.Set(control, 0);
                return null;
            case "stick" when w.Length == 4 && Pad(w[1], out InputDevice pad) && Number(w[2], out float x) && Number(w[3], out float y)
                && Math.Abs(x) <= 1 && Math.Abs(y) <= 1:
                pad.Set(InputControlType.LeftStickX, x);
                pad.Set(InputControlType.LeftStickY, y);
                return null;
            case "key" when w.Length == 3 && Named(w[1], out KeyCode key) && (w[2] == "down" || w[2] == "up"):
                Host.Key(key, w[2] == "down");
                return null;
            case "show" when w.Length == 1:
                Show();
                return null;
            case "inspect" when w.Length == 2:
                Inspect(w[1]);
                return null;
        }
        return $"can't read \"{line.Trim()}\": expected wait S, press P CONTROL, release P CONTROL, stick P X Y, key NAME down|up, show or inspect TAG";
    }

    void Show()
    {
        Print("show " + SceneManager.GetActiveScene().name);
        GameObject[] live = Host.Objects.ToArray();
        foreach (GameObject ship in live.Where(g => g.tag.EndsWith("_player")))
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "  player {0} at ({1:F1}, {2:F1})", ship.tag, ship.transform.position.x, ship.transform.position.y));
        foreach (GameObject go in live)
        {
            Text text = go.GetComponent<Text>();
            string shown = text != null && text.enabled ? text.text : go.GetComponent<TextMesh>()?.text;
            if (!string.IsNullOrEmpty(shown)) output.WriteLine($"  text {go.name}: {shown.Replace("\n", "\\n")}");
        }
        foreach (var tag in live.Select(g => g.tag).Where(t => t != "Untagged" && !t.EndsWith("_player")).GroupBy(t => t))
            output.WriteLine($"  count {tag.Key} {tag.Count()}");
    }

    void Inspect(string tag)
    {
        GameObject go = GameObject.FindWithTag(tag);
        Print($"inspect {tag}" + (go == null ? ": no active object" : ""));
        if (go == null) return;
        foreach (Component c in Host.Components(go))
        {
            foreach (var f in c.GetType().GetFields())
                output.WriteLine($"  {c.GetType().Name}.{f.Name} = {Format(f.GetValue(c))}");
            foreach (var p in c.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(p => p.CanWrite))
                output.WriteLine($"  {c.GetType().Name}.{p.Name} = {Format(p.GetValue(c))}");
        }
    }

    static string Format(object value) => value switch
    {
        UnityEngine.Object o => o == null ? "null" : o.name,
        string s => s.Replace("\n", "\\n"),
        IEnumerable list => "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]",
        float f => f.ToString("0.##", CultureInfo.InvariantCulture),
        Quaternion q => q.eulerAngles.ToString(),
        Color c => string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", c.r, c.g, c.b, c.a),
        null => "null",
        _ => Convert.ToString(value, CultureInfo.InvariantCulture),
    };
}
