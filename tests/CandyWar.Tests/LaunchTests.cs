/*
 * Test launches end to end through the host process, checking output lines and the saved prefs
 * across runs that share one data folder. An in-process test also drives the Splash scene
 * directly, to check that a timeout during the splash interstitial loads each following scene
 * once.
 */
using System;
using System.Collections.Generic;
using CandyWar.Host;
using UnityEngine;
using Xunit;

namespace CandyWar.Tests
{
    public class LaunchTests
    {
        [Fact]
        public void FirstLaunchCreatesDefaultsAndSecondReadsThemBack()
        {
            using (var host = new Host())
            {
                // A first run with no data shows the permission dialog, inits Mul, skips the
                // interstitial and reaches the Game scene. It writes defaults: 1 gem, level 1, and
                // id "1" unlocked for characters, themes and pets.
                var output = host.Run("wait 1.5", "screen", "wait 2");
                Assert.Contains("permission dialog", output);
                Assert.Contains("Mul inited", output);
                Assert.DoesNotContain("showing Mul interstitial", output);
                Assert.Contains("jinruyouxi", output);
                Assert.DoesNotContain(CandyWar.Host.EntranceScene.Advice, output);
                Assert.Contains("Scene loaded: 2 Game", output);
                Assert.Contains("Data version is changed.", output);
                var playData = host.Saved("PlayData");
                Assert.Equal(1, (int)playData["_gemBalance"]);
                Assert.Equal(1, (int)playData["currentLevel"]);
                Assert.Equal("1", (string)host.Saved("Characters")["unlockedIds"][0]);
                Assert.Equal("1", (string)host.Saved("Themes")["unlockedIds"][0]);
                Assert.Equal("1", (string)host.Saved("Pets")["unlockedPets"][0]["id"]);

                // The second run reads the edited 42 gems back and shows the interstitial before
                // Entrance loads; the data version is not reported as changed.
                host.Edit("PlayData", d => d["_gemBalance"] = 42);
                output = host.Run("wait 6");
                Assert.True(output.IndexOf("showing Mul interstitial") < output.IndexOf("Scene loaded: 1 Entrance"), output);
                Assert.Contains("Scene loaded: 2 Game", output);
                Assert.DoesNotContain("Data version is changed.", output);
                Assert.Equal(42, (int)host.Saved("PlayData")["_gemBalance"]);
            }
        }

        [Fact]
        public void ChineseShowsTheAdvicePanel()
        {
            // With a Chinese LANG the entrance screen shows the advice text, which the English
            // runs never print.
            using (var host = new Host { language = "zh_CN.UTF-8" })
            {
                var output = host.Run("wait 2", "screen");
                Assert.Contains("AdvicePanel/AdviceText: " + CandyWar.Host.EntranceScene.Advice, output);
            }
        }

        [Fact]
        public void ChangedVersionRewritesAndUnreadableDataFallsBackToDefaults()
        {
            using (var host = new Host())
            {
                host.Run("wait 3");
                // Setting Data_Version back to 0 takes the version-change path, which rewrites it
                // to 1 and keeps the saved 7 gems.
                host.SetPref("Data_Version", 0);
                host.Edit("PlayData", d => d["_gemBalance"] = 7);
                var output = host.Run("wait 6");
                Assert.Contains("Data version is changed.", output);
                Assert.Equal(7, (int)host.Saved("PlayData")["_gemBalance"]);
                Assert.Equal(1, (int)host.Prefs["Data_Version"]);

                host.SetPref("Data_Version", 0);
                // Unparsable PlayData logs an exception, yet the run still exits with 0, as Run
                // asserts, and the profile falls back to 1 gem.
                host.SetPref("PlayData", "{not json");
                output = host.Run("wait 6");
                Assert.Contains("Exception", output);
                Assert.Equal(1, (int)host.Saved("PlayData")["_gemBalance"]);
                Assert.Equal(1, (int)host.Prefs["Data_Version"]);
            }
        }
    }

    public class SplashTimeoutTests : InProcess
    {
        [Fact]
        public void ATimeoutWhileTheSplashAdShowsLoadsTheNextSceneOnce()
        {
            var scenes = new List<string>();
            Action<LogType, string> onLog = (t, s) => { if (s.StartsWith("Scene loaded")) scenes.Add(s); };
            Debug.onLog += onLog;
            try
            {
                AdsHistory.instance.firstTimeStartGame = 1;
                Scenes.Register();
                Engine.LoadScene(0);
                var splash = UnityEngine.Object.FindObjectOfType<SplashController>();
                Engine.Run(2f);
                // The interstitial is showing when the five seconds run out.
                splash.Set("_timer", 0f);
                Engine.Run(5f);
            }
            finally
            {
                Debug.onLog -= onLog;
            }
            // Comparing the whole list also proves that no scene loaded twice.
            Assert.Equal(new[] { "Scene loaded: 0 Splash", "Scene loaded: 1 Entrance", "Scene loaded: 2 Game" }, scenes);
        }
    }
}
