// The start program: plays Unity's part for the scripts. It loads a scene by name, runs the frames
// for a number of game seconds with the keys and pad buttons pressed at the given times, and prints
// the log, each scene load, and at the end the live objects (the screen's stand-in).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    const string Usage = "usage: Host SCENE [--seconds N] [--seed N] [--press KEY@T] [--hold KEY@T1-T2] [--demo]";

    public static int Main(string[] args)
    {
        string scene = null;
        float seconds = 20f;
        int? seed = null;
        bool demo = false;
        var inputs = new List<(string control, float from, float to)>();
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--seconds": seconds = Number(args[++i]); break;
                case "--seed": seed = int.Parse(args[++i], CultureInfo.InvariantCulture); break;
                case "--demo": demo = true; break;
                case "--press":
                case "--hold":
                    string[] parts = args[i + 1].Split('@');
                    string[] times = parts[1].Split('-');
                    float from = Number(times[0]);
                    inputs.Add((parts[0], from, args[i] == "--hold" ? Number(times[1]) : from));
                    i++;
                    break;
                default:
                    if (args[i].StartsWith("--") || scene != null)
                    {
                        Console.Error.WriteLine(Usage);
                        return 2;
                    }
                    scene = args[i];
                    break;
            }
        }
        if (scene == null)
        {
            Console.Error.WriteLine(Usage);
            return 2;
        }

        Game.Start(scene, seed, demo);
        var pressed = new HashSet<(string, float, float)>();
        EngineHost.Run(seconds, frameTime =>
        {
            foreach (var input in inputs)
            {
                bool down = frameTime >= input.from - 1e-4f && (frameTime <= input.to + 1e-4f || !pressed.Contains(input));
                if (down)
                {
                    Input.Press(input.control);
                    pressed.Add(input);
                }
                else if (pressed.Contains(input)) Input.Release(input.control);
            }
        });
        Console.WriteLine(Game.Screen());
        return EngineHost.SceneLoadFailed ? 1 : 0;
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);
}
