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
                var output = host.Run("wait 1", "screen", "wait 1");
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

                host.Edit("PlayData", d => d["_gemBalance"] = 42);
                output = host.Run("wait 2");
                Assert.DoesNotContain("Data version is changed.", output);
                Assert.Equal(42, (int)host.Saved("PlayData")["_gemBalance"]);
            }
        }

        [Fact]
        public void ChineseShowsTheAdvicePanel()
        {
            using (var host = new Host { language = "zh_CN.UTF-8" })
            {
                var output = host.Run("wait 1", "screen");
                Assert.Contains("AdvicePanel/AdviceText: " + CandyWar.Host.EntranceScene.Advice, output);
            }
        }

        [Fact]
        public void ChangedVersionRewritesAndUnreadableDataFallsBackToDefaults()
        {
            using (var host = new Host())
            {
                host.Run("wait 2");
                host.SetPref("Data_Version", 0);
                host.Edit("PlayData", d => d["_gemBalance"] = 7);
                var output = host.Run("wait 2");
                Assert.Contains("Data version is changed.", output);
                Assert.Equal(7, (int)host.Saved("PlayData")["_gemBalance"]);
                Assert.Equal(1, (int)host.Prefs["Data_Version"]);

                host.SetPref("Data_Version", 0);
                host.SetPref("PlayData", "{not json");
                output = host.Run("wait 2");
                Assert.Contains("Exception", output);
                Assert.Equal(1, (int)host.Saved("PlayData")["_gemBalance"]);
                Assert.Equal(1, (int)host.Prefs["Data_Version"]);
            }
        }
    }
}
