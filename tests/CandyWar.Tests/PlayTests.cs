/*
 * Drives a game Host through command scripts such as `wait`, `click`, `touch`, `release`, `seed`
 * and `screen`. Each test then checks the text each `screen` command prints and the saved JSON
 * profiles the run leaves. Prepared boots a host and rewrites saved profile fields before play,
 * and In and Sweep build the command lists. Screens splits the run output into one string per
 * `screen` command, in order, so tests index screens by the order the commands were issued. Number
 * and Fill then read labelled values out of one screen.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CandyWar.Tests
{
    /// <summary>The play field and the level's panels, played through the host as a user does.
    /// `seed N` right before a level makes its random draws repeatable.</summary>
    public class PlayTests
    {
        /// <summary>A fresh host run to the game scene, so the saved profiles exist to be prepared.</summary>
        static Host Prepared(params string[] edits)
        {
            // The host is returned undisposed, so each caller owns it and wraps it in `using`.
            var host = new Host();
            host.Run("wait 6");
            foreach (var edit in edits)
            {
                // Each edit has the form `Profile.key=json`. For example,
                // "PlayData.currentLevel=5" gives profile PlayData, key currentLevel and value 5.
                var parts = edit.Split('=');
                var key = parts[0].Split('.');
                // JToken.Parse means the value must be JSON: numbers and arrays as they are, and
                // strings quoted, as in `Pets.activePetId="4"`. Only the first two dotted parts
                // are used, so the key is one top-level field.
                host.Edit(key[0], d => d[key[1]] = JToken.Parse(parts[1]));
            }
            return host;
        }

        /// <summary>Commands and command lists, flattened.</summary>
        static string[] In(params object[] parts)
        {
            // A string is not an IEnumerable<string>, so it falls through to the cast and becomes
            // one command. Arrays and Sweep's iterator are spliced in whole.
            return parts.SelectMany(p => p as IEnumerable<string> ?? new[] { (string)p }).ToArray();
        }

        /// <summary>The player sweeps across the field, firing, for about that many seconds.</summary>
        static IEnumerable<string> Sweep(float seconds, bool screens = false)
        {
            // Each pass is four touches with 0.4 s waits, so 1.6 s. The loop repeats until t
            // reaches seconds, which rounds up: Sweep(48) runs 30 passes, and Sweep(60) runs 38
            // passes, about 60.8 s.
            for (float t = 0; t < seconds; t += 1.6f)
            {
                foreach (var x in new[] { "200", "540", "880", "540" }) { yield return "touch " + x; yield return "wait 0.4"; }
                // With screens on there is one screen per pass, so screens are about 1.6 s apart.
                if (screens) yield return "screen";
            }
        }

        /// <summary>The output of each `screen` command, in order.</summary>
        static string[] Screens(string output)
        {
            // This relies on the output echoing each command after "> ". Each capture runs lazily
            // to the next echoed command or to the end, and Singleline lets it span lines.
            return Regex.Matches(output, @"> screen\n(.*?)(?=\n> |$)", RegexOptions.Singleline).Select(m => m.Groups[1].Value).ToArray();
        }

        static int Number(string text, string label)
        {
            // The label may match the tail of a longer path, and only the first match counts.
            // Regex.Escape keeps '/' and '(' literal.
            var m = Regex.Match(text, Regex.Escape(label) + @": (\d+)");
            Assert.True(m.Success, label + " in " + text);
            return int.Parse(m.Groups[1].Value);
        }

        static double Fill(string text, string path)
        {
            // Invariant culture makes a fill such as "0.5" parse the same in every locale.
            var m = Regex.Match(text, Regex.Escape(path) + @": ([\d.]+)");
            Assert.True(m.Success, path + " in " + text);
            return double.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
        }

        static JObject PlayData(Host host) { return host.Saved("PlayData"); }

        [Fact]
        public void LevelSpawnsBallsThatAreHitSplitDropGemsAndPassesAtTheQuota()
        {
            using (var host = new Host())
            {
                // Screen 0 is taken 0.45 s after Play and screen 1 about 1.05 s after Play. Screen
                // 2 follows 10 s of firing at the centre, and screen 3 comes 40 s later, by which
                // time the level has ended.
                var s = Screens(host.Run("wait 6", "seed 1", "click Play", "wait 0.45", "screen", "wait 0.6", "screen",
                    "touch 540", "wait 10", "screen", "wait 40", "screen"));
                Assert.DoesNotContain("/Canvas/Value", s[0]);
                // By the second screen exactly this pattern shows: a value label reading 1.
                Assert.Matches(@"\n\[text\] \w+/Canvas/Value: 1\n", s[1]);
                Assert.InRange(Number(s[2], "PlayingPanel/Score"), 1, 30);
                Assert.InRange(Number(s[2], "ProgressText"), 1, 99);
                Assert.True(Regex.Matches(s[2], "/Canvas/Value").Count >= 2, s[2]);
                Assert.Contains("DieVfx(Clone)", s[2]);
                Assert.InRange(Number(s[2], "LevelGemBar/Gems"), 1, 27);
                Assert.Contains("Firework(Clone)", s[3]);
                Assert.Contains("PassScorePanel/PassLevel: Level 1 passed!", s[3]);
                Assert.Contains("GameOver/Crown/CrownText", s[3]);
                // The level's gem count and the kill total are both 28, so with seed 1 the quota
                // counts match.
                Assert.Equal(28, Number(s[3], "LevelGems"));
                var data = PlayData(host);
                Assert.Equal(2, (int)data["currentLevel"]);
                // Passing stores the level score shown on the pass panel as the saved high score.
                Assert.Equal(Number(s[3], "LevelScore"), (int)data["highScore"]["score"]);
                Assert.Equal(28, (int)data["enemyKilledTotal"]);
            }
        }

        [Fact]
        public void CollectPaysTheLevelGemsOnceTwiceByVideoOrByTheDrawnPrizeThenTheNextLevelPlays()
        {
            using (var host = new Host())
            {
                // Three levels are played with seeds 1, 2 and 3. Screens 0, 2 and 4 are the pass
                // panels, and screens 1, 3 and 5 follow Collect, Double and the prize spin.
                var output = host.Run("wait 6", "seed 1", "click Play", "touch 540", "wait 45", "release", "wait 3", "screen", "click Collect", "wait 3", "screen",
                    "seed 2", "click NextLevel", "touch 540", "wait 60", "release", "wait 3", "screen", "click Double", "wait 6", "screen",
                    "seed 3", "click NextLevel", "touch 540", "wait 60", "release", "wait 3", "screen", "click Prize", "wait 1", "click Spin", "wait 8", "screen");
                var s = Screens(output);
                int gems1 = Number(s[0], "LevelGems"), gems2 = Number(s[2], "LevelGems"), gems3 = Number(s[4], "LevelGems");
                // The starting balance is 1 gem, so Collect adds exactly the level's gems once.
                Assert.Equal(1 + gems1, Number(s[1], "GemBar/GemText"));
                Assert.Contains("NextLevelText: Next level 2", s[1]);
                Assert.Contains("开始关卡：lvl2", output);
                Assert.Contains("[button] Double", s[2]);
                // Double, offered after level 2, pays that level's gems twice on top of the
                // earlier balance.
                Assert.Equal(1 + gems1 + 2 * gems2, Number(s[3], "GemBar/GemText"));
                Assert.Contains("[button] Prize", s[4]);
                Assert.DoesNotContain("[button] Double", s[4]);
                // The drawn multiplier is read from the log line that pairs it with level 3's
                // gems. The pattern takes a single digit, spelled "multipler" as the output prints
                // it.
                int prize = int.Parse(Regex.Match(output, @"multipler: (\d), " + gems3).Groups[1].Value);
                Assert.InRange(prize, 2, 5);
                // Worked total: 1 + gems1 + 2·gems2 + prize·gems3, for example 1 + 28 + 2·30 +
                // 3·25 = 164.
                Assert.Equal(1 + gems1 + 2 * gems2 + prize * gems3, (long)PlayData(host)["_gemBalance"]);
                Assert.Contains("NextLevelText: Next level 4", s[5]);
                Assert.Equal(0, (int)host.Saved("Ads")["rewardVideoLevelPassed"]);
            }
        }

        [Fact]
        public void LossOffersASecondChanceByVideoElseTheGameOverPanelAndARestart()
        {
            // Touching at x 100 after 8 s and releasing is the script's way to lose. Screen 0 is 4
            // s after release and screen 1 is 2.5 s later, when the second-chance countdown shows.
            var die = new[] { "seed 1", "click Play", "touch 540", "wait 8", "touch 100", "release", "wait 4", "screen", "wait 2.5", "screen" };
            using (var host = new Host())
            {
                // Without the video, the extra 4 s wait lets the countdown run out before screen
                // 2.
                var s = Screens(host.Run(In("wait 6", die, "wait 4", "screen", "click Collect", "wait 3", "screen")));
                Assert.Contains("[fill] Canvas/Resurrect/Countdown", s[1]);
                Assert.Contains("[button] Video", s[1]);
                Assert.DoesNotContain("Resurrect", s[2]);
                // The failure panel's ProgressLeft must equal the progress shown at the loss.
                Assert.Equal(100 - Number(s[0], "ProgressText"), 100 - Number(s[2], "FailScorePanel/ProgressLeft"));
                Assert.Contains("[button] Play", s[3]);
                Assert.Equal(1, (int)PlayData(host)["currentLevelAttempts"]);
                Assert.Equal(1, (int)PlayData(host)["gamesPlayed"]);

                // This run's screens restart at 0. Screen 2 is after the video revive, and screen
                // 3 is after 60 s more of firing.
                s = Screens(host.Run(In("wait 6", die, "click Video", "wait 4", "screen", "touch 540", "wait 60", "screen")));
                // The revive keeps the score and progress from the moment of the loss.
                Assert.Contains("PlayingPanel/Score: " + Number(s[0], "PlayingPanel/Score") + "\n", s[2]);
                Assert.Contains("ProgressText: " + Number(s[0], "ProgressText") + "%", s[2]);
                Assert.Contains("Level 1 passed!", s[3]);
                Assert.Equal(2, (int)PlayData(host)["gamesPlayed"]);
            }
        }

        [Fact]
        public void PauseStopsTheLevelWithAnInterstitialAndResumeGoesOn()
        {
            using (var host = new Host())
            {
                var output = host.Run("wait 6", "seed 1", "click Play", "touch 540", "wait 3", "click Pause", "wait 1", "screen", "wait 2", "screen",
                    "click Resume", "wait 2", "screen", "pause", "screen");
                var s = Screens(output);
                // The run pauses twice, by the Pause button and by the host's `pause` command, and
                // exactly two interstitials are logged in all.
                Assert.Equal(2, Regex.Matches(output, @"\[AdSdk\] showing Mul interstitial").Count);
                Assert.Contains("PausePanel/Paused: Paused", s[0]);
                Assert.DoesNotContain("PlayingPanel", s[0]);
                // Screens 2 s apart while paused are identical, so nothing moves or changes.
                Assert.Equal(s[0], s[1]);
                Assert.Contains("PlayingPanel/Score", s[2]);
                // Only the clone position lines are compared, which shows objects moved after
                // Resume.
                Assert.NotEqual(string.Join("\n", s[1].Split('\n').Where(l => l.Contains("Clone) at"))), string.Join("\n", s[2].Split('\n').Where(l => l.Contains("Clone) at"))));
                Assert.Contains("[button] Resume", s[3]);
            }
        }

        [Fact]
        public void MenuAfterALevelShowsInterstitialsAtTheirPace()
        {
            // The profile is set up with the interstitial counter at 5 and today's date as the
            // last play, before any level.
            using (var host = Prepared("Ads.firstTimeGamePlayed=3", "PlayData.interactionAdsCounter=5", "PlayData.lastPlayedDateTicks=" + System.DateTime.Today.Ticks))
            {
                // Each `lose` plays 20 s without touching and collects.
                var lose = new[] { "seed 1", "click Play", "wait 20", "click Collect", "wait 3" };
                var output = host.Run(In("wait 6", lose, "screen", lose));
                // The last load of scene 2 must come before the `screen` command. The text before
                // that command has no interstitial, and the text after it, the second loss, has
                // exactly one.
                var afterFirst = output.Substring(output.LastIndexOf("Scene loaded: 2"));
                var second = afterFirst.Substring(afterFirst.IndexOf("> screen"));
                Assert.DoesNotContain("showing Mul interstitial", afterFirst.Substring(0, afterFirst.IndexOf("> screen")));
                Assert.Single(Regex.Matches(second, "showing Mul interstitial"));
                // The counter goes from 5 to 7, one step per level ended.
                Assert.Equal(7, (int)PlayData(host)["interactionAdsCounter"]);
            }
        }

        [Fact]
        public void StoreChangeLoadsTheCharacterAndThemeOnTheRestart()
        {
            using (var host = Prepared("Characters.unlockedIds=[\"1\",\"2\"]", "Characters.randomEnabled=false", "Themes.unlockedIds=[\"1\",\"2\"]", "Themes.randomEnabled=false"))
            {
                // Screen 0 is the menu with the first character. Character 2 and theme 2 are then
                // picked in the store, and screen 1 is 2 s into the next level.
                var s = Screens(host.Run("wait 6", "screen", "click StoreButton", "wait 1", "click CharacterItem(Clone) 2", "click ThemesTab", "wait 0.5",
                    "click ThemeItem(Clone) 2", "click StoreBack", "wait 1", "seed 1", "click Play", "touch 540", "wait 2", "screen"));
                Assert.Contains("Player/Character1(Clone)", s[0]);
                Assert.Contains("Player/Character2(Clone)", s[1]);
                Assert.Contains("DarkBullet(Clone)", s[1]);
                Assert.DoesNotContain("Exception", s[1]);
            }
        }

        [Fact]
        public void BossLevelShowsTheBannerThenTheBossFightsAndDiesOrTheSecretBossComes()
        {
            // the pets and theme that passing level 4 unlocks, so no unlock popup comes up
            const string pets = "Pets.unlockedPets=[{\"id\":\"1\"},{\"id\":\"2\"},{\"id\":\"3\"},{\"id\":\"4\"}]";
            using (var host = Prepared("PlayData.currentLevel=5", "Pets.activePetId=\"4\"", pets, "Themes.unlockedIds=[\"1\",\"2\"]", "Characters.randomEnabled=false"))
            {
                // Level 5 is played with a screen every 1.6 s for about 48 s.
                var output = host.Run(In("wait 6", "seed 1", "click Play", Sweep(48, true)));
                var s = Screens(output);
                Assert.Contains("BossComing: Boss is coming!", s[0]);
                // For the first three screens, about the first 4.8 s, no score has been made yet.
                Assert.All(s.Take(3), x => Assert.Contains("PlayingPanel/Score: 0\n", x));
                // The boss body's position differs between screens 2 and 3, so it moves.
                Assert.NotEqual(Regex.Match(s[2], @"Boss\(Clone\)/Body at \S+").Value, Regex.Match(s[3], @"Boss\(Clone\)/Body at \S+").Value);
                Assert.Matches(@"(Candy|Donut|Jelly)/Canvas/Value", string.Join("", s));
                Assert.Contains("Boss(Clone)/Laser", output);
                Assert.Contains("Boss(Clone)/Fury", output);
                Assert.Contains("Level 5 passed!", output);
                Assert.Equal(1, (int)PlayData(host)["bossKilledTotal"]);
                Assert.Equal(6, (int)PlayData(host)["currentLevel"]);

                // The level is reset to 5 and character 12 is made active, with no seed. The
                // second run then shows the secret boss instead of the boss body.
                host.Edit("PlayData", d => d["currentLevel"] = 5);
                host.Edit("Characters", d => { d["unlockedIds"] = new JArray("1", "12"); d["activeCharacterId"] = "12"; });
                output = host.Run("wait 6", "click Play", "wait 3", "screen");
                Assert.Contains("SecretBoss(Clone)", output);
                Assert.DoesNotContain("Boss(Clone)/Body", output);
            }
        }

        [Fact]
        public void EachPetAbilityPlaysAfterItsCoolDownWithItsUpgradedValues()
        {
            // pet id, upgrade level, what shows while it plays, the effect's seconds (the bar counts them down)
            var pets = new[]
            {
                new[] { "1", "0", "Player/PowerVfx(Clone)", "3" },
                new[] { "2", "3", "Dragon(Clone)/Fire", "3" },
                new[] { "3", "10", "Hole(Clone)", "5" },
                new[] { "4", "5", "Arrow(Clone)", "3" },
                new[] { "5", "5", "Panda(Clone)/StickVisual", "3.5" },
            };
            // Each pet gets its own freshly prepared host, so no profile state carries over
            // between pets.
            foreach (var pet in pets)
            {
                var unlocked = "Pets.unlockedPets=[{\"id\":\"1\"},{\"id\":\"" + pet[0] + "\",\"abilityUpgradeValue1\":" + pet[1] + ",\"abilityUpgradeValue2\":" + pet[1] + "}]";
                using (var host = Prepared("Pets.activePetId=\"" + pet[0] + "\"", unlocked))
                {
                    var s = Screens(host.Run("wait 6", "seed 1", "click Play", "touch 540", "wait 5", "screen", "wait 6", "screen"));
                    // Five seconds after Play, the cool-down bar is about half full.
                    Assert.InRange(Fill(s[0], "PetCoolDown"), 0.48, 0.52);
                    Assert.DoesNotContain(pet[2], s[0]);
                    Assert.Contains(pet[2], s[1]);
                    // The fill must be 1 − 1/seconds within 0.03. For 3 s that is about 0.667, for
                    // 5 s 0.8, and for 3.5 s about 0.714.
                    Assert.InRange(Fill(s[1], "PetCoolDown") - (1 - 1 / double.Parse(pet[3])), -0.03, 0.03);
                }
            }
        }

        [Fact]
        public void AfterTwoLossesAPetTrialByVideoPlaysAtTopValuesForThatLevelOnly()
        {
            // With one attempt already saved, the loss under seed 2 makes the second loss.
            using (var host = Prepared("PlayData.currentLevelAttempts=1", "Pets.unlockedPets=[{\"id\":\"1\"},{\"id\":\"5\"}]"))
            {
                var play = new[] { "seed 1", "click Play", "wait 11", "screen", "wait 15", "click Collect", "wait 3" };
                // Screen 0 is the pet panel after that loss. Pet 5 is then chosen and its video
                // plays, and the same level is played twice without touching, with a screen 11 s
                // into the first play.
                var s = Screens(host.Run(In("wait 6", "seed 2", "click Play", "wait 30", "click Collect", "wait 3", "click PetTab", "wait 1", "screen",
                    "click Pet5", "wait 4", "click UpgradeClose", "wait 1", play, play)));
                Assert.Contains("PetPanel/Pet5/TrialLabel: Trial", s[0]);
                Assert.Contains("Panda(Clone)/StickVisual", s[1]);
                // 0.8 is 1 − 1/5, a longer effect than the 1 − 1/3.5 that upgrade level 5 gives in
                // the ability test.
                Assert.InRange(Fill(s[1], "PetCoolDown"), 0.78, 0.82);
                // On the next play the bar no longer reads the trial value, so the trial held for
                // one level.
                Assert.InRange(Fill(s[2], "PetCoolDown"), 0.48, 0.52);
            }
        }

        [Fact]
        public void PowerUpContainerDropsAPowerUpWhoseTimerAndEffectLastItsTime()
        {
            using (var host = Prepared("PlayData.currentLevel=3", "PlayData.currentLevelAttempts=8", "Pets.unlockedPets=[{\"id\":\"1\"},{\"id\":\"2\"}]"))
            {
                // Level 3 with eight saved attempts is swept for about 60 s, with a screen every
                // pass.
                var output = host.Run(In("wait 6", "seed 1", "click Play", Sweep(60, true)));
                var s = Screens(output);
                Assert.Contains("PowerUpBox/PowerUpBox(Clone)", output);
                var timed = s.Where(x => x.Contains("PowerUpTimer(Clone)/Time")).ToArray();
                // Six or seven screens show the timer, about 10 s at 1.6 s per screen.
                Assert.InRange(timed.Length, 6, 7);
                Assert.All(timed, x => Assert.Contains("Player/Brother1(Clone)", x));
                // If those screens are consecutive, the first and the sixth are about 8 s apart,
                // and the timer must fall by more than 0.5 between them.
                Assert.True(Fill(timed[0], "PowerUpTimer(Clone)/Time") > Fill(timed[5], "PowerUpTimer(Clone)/Time") + 0.5);
                // By the last screen the power-up's extra player figure is gone.
                Assert.DoesNotContain("Brother1", s.Last());
                Assert.True((int)PlayData(host)["powerupsCollectedTotal"] >= 1);
            }
        }
    }
}
