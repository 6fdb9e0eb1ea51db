using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// Does the Unity player's part: builds the scene named on the command line, runs the player
/// loop at about 60 frames a second and applies one typed command after each frame.
/// End of input quits.
/// </summary>
static class Program
{
    static int Main(string[] args)
    {
        Console.OutputEncoding = new UTF8Encoding(false);
        Console.InputEncoding = new UTF8Encoding(false);
        string scene = args.Length > 0 ? args[0] : "";
        Action build = Scenes.Find(scene);
        if (build == null)
        {
            Console.Error.WriteLine("usage: Example.exe SCENE   (scenes: " + string.Join(", ", Scenes.Names) + ")");
            return 2;
        }
        Host.LoadScene(build);

        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null) lines.Add(line);
            lines.Add("quit");
        }) { IsBackground = true }.Start();

        var commands = new Commands();
        var clock = Stopwatch.StartNew();
        long frame = 0;
        while (!Host.QuitRequested)
        {
            Host.Frame();
            frame++;
            if (!Host.QuitRequested && !commands.Waiting && lines.TryTake(out string command)) commands.Run(command);
            int ahead = (int)(frame * 1000 / 60 - clock.ElapsedMilliseconds);
            if (ahead > 0) Thread.Sleep(ahead);
        }
        Host.Shutdown();
        // The player ends the process, whatever threads the scripts left running.
        Environment.Exit(0);
        return 0;
    }
}
