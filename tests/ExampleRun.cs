using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Starts the example as a user would (mono on Example.exe, from the repo root), types the
/// commands and keeps what it printed.
/// </summary>
class ExampleRun
{
    public readonly string Output;

    public ExampleRun(string scene, params string[] commands)
    {
        var start = new ProcessStartInfo("mono", "example/bin/Debug/net48/Example.exe " + scene)
        {
            WorkingDirectory = Root,
            UseShellExecute = false,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            StandardOutputEncoding = new UTF8Encoding(false),
        };
        using (var process = Process.Start(start))
        {
            var output = process.StandardOutput.ReadToEndAsync();
            using (var input = new StreamWriter(process.StandardInput.BaseStream, new UTF8Encoding(false)))
            {
                foreach (var command in commands) input.WriteLine(command);
            }
            if (!process.WaitForExit(120000))
            {
                process.Kill();
                throw new TimeoutException("the example did not quit:\n" + output.Result);
            }
            Output = output.Result;
        }
    }

    /// <summary>The gomoku scene's two-player game, then the commands, then quit.</summary>
    public static ExampleRun Local(params string[] commands) =>
        new ExampleRun("gomoku", new[] { "click ToLocalMode", "wait 2" }.Concat(commands).Concat(new[] { "quit" }).ToArray());

    public static string Root
    {
        get
        {
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "README.md"))) dir = Path.GetDirectoryName(dir);
            return dir;
        }
    }

    /// <summary>What each show printed, in order.</summary>
    public string[] Screens => Regex.Matches(Output, "== screen ==\n(.*?)== end ==", RegexOptions.Singleline)
        .Cast<Match>().Select(m => m.Groups[1].Value).ToArray();

    /// <summary>The stone at (x, y) on a printed board: X black, O white, . empty.</summary>
    public static char Stone(string screen, int x, int y)
    {
        var row = screen.Split('\n').First(l => Regex.IsMatch(l, "^ *" + y + " [.XO]"));
        return row[4 + 2 * x];
    }

    /// <summary>The stones on a printed board, row 14 first.</summary>
    public static string Stones(string screen) =>
        string.Concat(screen.Split('\n').Where(l => Regex.IsMatch(l, @"^ *\d+ [.XO]( [.XO])*$")).Select(l => l.Substring(4).Replace(" ", "")));

    public int Count(string text) => Regex.Matches(Output, Regex.Escape(text)).Count;
}
