/*
 * Provide two bases for the tests. InProcess points the data folder at a fresh temp path and
 * resets the simulated engine. Host runs the built host program as a child process, feeds it
 * commands, and reads and edits its PlayerPrefs JSON between runs. Both rely on process-wide state
 * (the CANDYWAR_DATA variable and the engine's statics), which is why parallel test runs are
 * turned off for the assembly.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CandyWar.Tests
{
    /// <summary>In-process tests: a data folder of their own, the engine's static state reset and
    /// the default tuning chosen.</summary>
    public abstract class InProcess : IDisposable
    {
        /// <summary>
        /// This is only a path; Dispose deletes the folder if anything created it.
        /// </summary>
        readonly string _folder = Path.Combine(Path.GetTempPath(), "candywar-" + Guid.NewGuid().ToString("N"));

        protected InProcess()
        {
            Environment.SetEnvironmentVariable("CANDYWAR_DATA", _folder);
            UnityEngine.Engine.Reset();
            CandyWar.Gameplay.Choose(UnityEngine.ScriptableObject.CreateInstance<CandyWar.Gameplay>());
        }

        public virtual void Dispose()
        {
            UnityEngine.Engine.Reset();
            if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
        }
    }

    /// <summary>Runs the host as a user does: typed input on standard input, a data folder of its
    /// own, the output read back.</summary>
    public sealed class Host : IDisposable
    {
        public readonly string dataFolder = Path.Combine(Path.GetTempPath(), "candywar-test-" + Guid.NewGuid().ToString("N"));
        public string language = "en_US.UTF-8";

        public Host() { Directory.CreateDirectory(dataFolder); }

        public string Run(params string[] input)
        {
            var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "CandyWar.Host.dll") + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            start.Environment["CANDYWAR_DATA"] = dataFolder;
            start.Environment["LANG"] = language;
            // LC_ALL would override LANG in the child's locale, so it is removed for language to
            // take effect.
            start.Environment.Remove("LC_ALL");
            using (var p = Process.Start(start))
            {
                // Reading standard error in the background while standard output is read to its
                // end keeps either pipe from filling and stalling the child.
                var stderr = p.StandardError.ReadToEndAsync();
                // All commands go in at once and the stream is closed, so the host sees the end of
                // its input.
                p.StandardInput.Write(string.Join("\n", input) + "\n");
                p.StandardInput.Close();
                var output = p.StandardOutput.ReadToEnd();
                // Waits at most two minutes; a failing exit code puts both outputs in the message.
                Assert.True(p.WaitForExit(120000), "the host did not end");
                Assert.True(p.ExitCode == 0, output + stderr.Result);
                return output;
            }
        }

        string PrefsPath { get { return Path.Combine(dataFolder, "PlayerPrefs.json"); } }

        public JObject Prefs { get { return JObject.Parse(File.ReadAllText(PrefsPath)); } }

        /// <summary>A saved profile, parsed from its JSON.</summary>
        public JObject Saved(string key) { return JObject.Parse((string)Prefs[key]); }

        public void SetPref(string key, JToken value)
        {
            var prefs = File.Exists(PrefsPath) ? Prefs : new JObject();
            prefs[key] = value;
            File.WriteAllText(PrefsPath, prefs.ToString());
        }

        /// <summary>Changes fields of a saved profile.</summary>
        public void Edit(string key, Action<JObject> edit)
        {
            var data = Saved(key);
            edit(data);
            // Profiles are stored as JSON strings inside the prefs object, so the edited profile
            // is written back as one compact string.
            SetPref(key, data.ToString(Newtonsoft.Json.Formatting.None));
        }

        public void Dispose()
        {
            try { Directory.Delete(dataFolder, true); } catch (IOException) { }
        }
    }
}
