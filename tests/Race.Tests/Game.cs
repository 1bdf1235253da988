// Runs the game in the host program, as a player would: a fresh process with its own save folder
// (RACE_DATA_DIR) and no game server unless one is named, fed with host commands, and gives back what it printed.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

// The game runs frames as fast as it can while server replies come in real time, so the tests run
// one at a time: games started side by side would slow each other past the game's own time-outs.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Race.Tests
{
    public sealed class Game : IDisposable
    {
        /// <summary>The game server's base URL; by default a loopback port where nothing listens.</summary>
        public string ServerUrl = "http://127.0.0.1:9";
        /// <summary>More settings for the game's environment, e.g. RACE_PLATFORM or RACE_CHANNEL.</summary>
        public readonly System.Collections.Generic.Dictionary<string, string> Settings = new System.Collections.Generic.Dictionary<string, string>();
        public readonly string SaveDir = Path.Combine(Path.GetTempPath(), "race-test-" + Guid.NewGuid().ToString("N"));

        /// <summary>The save file (PlayerPrefs) and its text, which a test may edit between runs.</summary>
        public string SaveFile { get { return Path.Combine(SaveDir, "PlayerPrefs.json"); } }
        public string Prefs { get { return File.ReadAllText(SaveFile); } }

        /// <summary>The commands of start, then more.</summary>
        public static string[] Then(string[] start, params string[] more) { return start.Concat(more).ToArray(); }

        public string Run(params string[] commands)
        {
            ProcessStartInfo psi = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Race.Host.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = AppContext.BaseDirectory,
            };
            psi.Environment["RACE_DATA_DIR"] = SaveDir;
            psi.Environment["RACE_SERVER_URL"] = ServerUrl;
            foreach (var setting in Settings) psi.Environment[setting.Key] = setting.Value;
            using Process p = Process.Start(psi);
            var stdout = p.StandardOutput.ReadToEndAsync();
            var stderr = p.StandardError.ReadToEndAsync();
            foreach (string c in commands) p.StandardInput.WriteLine(c);
            p.StandardInput.WriteLine("quit");
            p.StandardInput.Close();
            if (!p.WaitForExit(120000)) { p.Kill(true); throw new TimeoutException("The game did not quit within 2 minutes."); }
            return stdout.Result + stderr.Result;
        }

        public void Dispose() { if (Directory.Exists(SaveDir)) Directory.Delete(SaveDir, true); }
    }
}
