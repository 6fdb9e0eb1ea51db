using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// Does the Unity player's part: builds the scene named on the command line, runs the player
/// loop at about 60 frames a second and applies one typed command after each frame (a show
/// takes no frame).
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
        // The player's window, which the scenes' layout assumes.
        Screen.SetResolution(1920, 1080, false);
        Host.LoadScene(build);

        var lines = new ConcurrentQueue<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null) lines.Enqueue(line);
            lines.Enqueue("quit");
        }) { IsBackground = true }.Start();

        var commands = new Commands();
        var clock = Stopwatch.StartNew();
        long frame = 0;
        while (!Host.QuitRequested)
        {
            Host.Frame();
            frame++;
            // One command that acts a frame, with the shows that come before or after it: a show
            // takes no frame.
            commands.Tick();
            bool acted = false;
            while (!Host.QuitRequested && !commands.Waiting && lines.TryPeek(out string command) && !(acted && Commands.TakesFrame(command)))
            {
                lines.TryDequeue(out command);
                acted |= commands.Run(command);
            }
            int ahead = (int)(frame * 1000 / 60 - clock.ElapsedMilliseconds);
            if (ahead > 0) Thread.Sleep(ahead);
        }
        Host.Shutdown();
        // The player ends the process, whatever threads the scripts left running.
        Environment.Exit(0);
        return 0;
    }
}
