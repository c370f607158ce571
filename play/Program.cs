// Starts the game as Unity would: the scenes are registered, four pads attached and Title loaded; then
// the input script runs, from FILE or from standard input.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        Scenes.Setup();
        var script = new Script(Console.Out);
        Host.LoadScene("Title");
        string line;
        for (int n = 1; (line = input.ReadLine()) != null; n++)
        {
            string error = script.Execute(line);
            if (error == null) continue;
            Console.Error.WriteLine($"line {n}: {error}");
            return 2;
        }
        return 0;
    }
}
