using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>The scenes the host can build, by the name given on the command line.</summary>
static class Scenes
{
    static readonly Dictionary<string, Action> all = new Dictionary<string, Action>
    {
        { "gomoku", GomokuScene.Build },
        { "network", NetworkScenes.Chat },
        { "tester", NetworkScenes.Tester },
        { "library", LibraryScene.Build },
    };

    public static IEnumerable<string> Names => all.Keys;

    public static Action Find(string name) => all.TryGetValue(name, out var build) ? build : null;
}
