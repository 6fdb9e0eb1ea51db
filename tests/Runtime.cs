using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests that run scripts in this process share the stand-in's static runtime, MsgDispatcher and
/// the singletons, so they run one at a time, each on an emptied scene.
/// </summary>
[CollectionDefinition("unity runtime", DisableParallelization = true)]
public class UnityRuntime
{
    /// <summary>Empties the scene and runs a frame, so Time.time is now.</summary>
    public static void Clear()
    {
        Host.Shutdown();
        Host.Frame();
    }

    /// <summary>What the action printed (logs, sounds).</summary>
    public static string Logged(Action action)
    {
        var saved = Console.Out;
        var text = new StringWriter();
        Console.SetOut(text);
        try { action(); }
        finally { Console.SetOut(saved); }
        return text.ToString();
    }

    /// <summary>Runs frames, about 60 a second, for that long.</summary>
    public static void Run(float seconds)
    {
        var end = DateTime.UtcNow.AddSeconds(seconds);
        do
        {
            Host.Frame();
            Thread.Sleep(16);
        } while (DateTime.UtcNow < end);
    }
}
