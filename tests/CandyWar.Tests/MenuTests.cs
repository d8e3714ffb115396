/*
 * Drives the game through Host.Run with command strings such as wait, click, seed and screen, and
 * then reads back the text the screen commands dump. A typical fact runs wait 3 once to create the
 * data, changes saved profiles through host.Edit, and launches again with wait 7 so the splash has
 * passed before any clicks. Assertions look for object paths and texts in the output, count
 * repeats with Count, and read persisted JSON through host.Saved. Where several dumps appear, they
 * are told apart by the echoed "> screen" command lines.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CandyWar.Tests
{
    /// <summary>The menus between levels, run from the host as a user does, on prepared data. A
    /// first launch makes the data (3 s); a later one shows the splash interstitial first (7 s).</summary>
    public class MenuTests
    {
        /// <summary>
        /// Path prefix that objects under the main menu carry in screen output.
        /// </summary>
        const string Menu = "Canvas/MainMenu/";

        /// <summary>
        /// Escaping makes the parentheses in names like CharacterItem(Clone) match literally.
        /// Matches are counted without overlap.
        /// </summary>
        static int Count(string output, string text) { return Regex.Matches(output, Regex.Escape(text)).Count; }

        [Fact]
        public void MainMenuShowsLevelHighScoreAndTheRedPointOfANewUnlock()
        {
            using (var host = new Host())
            {
                // On fresh data the menu shows level 1 with no high score and no red point, since
                // nothing has been scored or newly unlocked.
                var output = host.Run("wait 3", "screen");
                Assert.Contains(Menu + "CurrentLevelText: Level 1", output);
                Assert.DoesNotContain("HighScoreText", output);
                Assert.DoesNotContain("RedPoint", output);

                // A saved high score of 1234 and theme 2 listed in newUnlockedIds make the next
                // launch show the score panel and put a red point on the store button.
                host.Edit("PlayData", d => { d["currentLevel"] = 2; d["highScore"] = JObject.FromObject(new { score = 1234, charId = "1", themeId = "1" }); });
                host.Edit("Themes", d => { d["unlockedIds"] = new JArray("1", "2"); d["newUnlockedIds"] = new JArray("2"); });
                output = host.Run("wait 7", "screen");
                Assert.Contains(Menu + "CurrentLevelText: Level 2", output);
                Assert.Contains(Menu + "LevelBadge/currentLevelText: 2", output);
                Assert.Contains(Menu + "HighScorePanel/HighScoreText: 1234", output);
                Assert.Contains(Menu + "StoreButton/RedPoint", output);
            }
        }

        [Fact]
        public void UpgradesTakeTheirPriceAndRaiseTheirLevel()
        {
            using (var host = new Host())
            {
                host.Run("wait 3");
                // guide set to 1 keeps the upgrade guide from taking over, as the guide fact shows
                // it ends at 1.
                host.Edit("PlayData", d => { d["_gemBalance"] = 8; d["guide"] = 1; });
                // Each click with no wait after it lands before the next command. The three
                // screens show the weapon panel, the income panel and the weapon panel again.
                var output = host.Run("wait 7", "seed 1", "click WeaponTab", "wait 1", "click FireRate", "click FirePower", "click FirePower", "screen",
                    "click IncomeTab", "wait 1", "click Gem", "click OfflineIncome", "screen", "click WeaponTab", "wait 1", "screen");
                // Fire rate at level 1 reads 4/s. Fire power at level 2 reads 120%, and gem and
                // offline income at level 1 read 110%, so each of those three gains 10% per level.
                Assert.Contains("WeaponPanel/FireRateText: 4/s", output);
                Assert.Contains("WeaponPanel/FireRate/Price: 3", output);
                Assert.Contains("WeaponPanel/FirePowerText: 120%", output);
                Assert.Contains("WeaponPanel/FirePower/Price: 7", output);
                Assert.Contains("IncomePanel/GemText: 110%", output);
                Assert.Contains("IncomePanel/OfflineIncomeText: 110%", output);
                Assert.Contains("IncomePanel/OfflineIncome/Price: 3", output);
                // Eight gems pay for five purchases and leave 1. Fire rate now costs 3, so its
                // button is no longer interactable.
                Assert.Contains("[button] FireRate (not interactable)", output);
                Assert.Equal(1, (int)host.Saved("PlayData")["_gemBalance"]);
                Assert.Equal(1, (int)host.Saved("Weapons")["fireRateLevel"]);
                Assert.Equal(2, (int)host.Saved("Weapons")["firePowerLevel"]);
                Assert.Equal(1, (int)host.Saved("Income")["gemLevel"]);
                Assert.Equal(1, (int)host.Saved("Income")["offlineIncomeLevel"]);
            }
        }

        [Fact]
        public void PetsAreSelectedUpgradedAndLockedOnesTellHowToUnlock()
        {
            using (var host = new Host())
            {
                host.Run("wait 3");
                host.Edit("PlayData", d => { d["_gemBalance"] = 100; d["guide"] = 1; });
                // Pet 1 starts one step from the top of its first ability, and pet 2 starts with
                // none.
                host.Edit("Pets", d => d["unlockedPets"] = JArray.FromObject(new[] { new { id = "1", abilityUpgradeValue1 = 9 }, new { id = "2", abilityUpgradeValue1 = 0 } }));
                var output = host.Run("wait 7", "click PetTab", "wait 1", "click PetUpgrade1", "screen",
                    "click Pet2", "click PetUpgrade1", "click PetUpgrade2", "click Pet3", "wait 1", "screen", "click UpgradeClose", "wait 1");
                // The single upgrade on pet 1 reaches the top, so its first row reads Max.
                Assert.Contains("PetPanel/PetMax1: Max", output);
                Assert.Contains("PetPanel/PetText1: Fireball height 0.37", output);
                Assert.Contains("PetPanel/PetText2: Fireball power 65%", output);
                // Clicking locked pet 3 gives its condition in the message bar instead of
                // selecting it, so pet 2 stays active and only two pets are saved.
                Assert.Contains("MessageBar/Bar/MessageText: Pass level 4 to unlock", output);
                var pets = host.Saved("Pets");
                Assert.Equal("2", (string)pets["activePetId"]);
                Assert.Equal(10, (int)pets["unlockedPets"][0]["abilityUpgradeValue1"]);
                Assert.Equal(1, (int)pets["unlockedPets"][1]["abilityUpgradeValue1"]);
                Assert.Equal(1, (int)pets["unlockedPets"][1]["abilityUpgradeValue2"]);
                Assert.Equal(2, pets["unlockedPets"].Count());
                // The last step of pet 1's first ability costs 18, and the first step of each of
                // pet 2's abilities costs 1, so 100 gems leave 80.
                Assert.Equal(100 - 18 - 1 - 1, (int)host.Saved("PlayData")["_gemBalance"]);
            }
        }

        [Fact]
        public void GuideUpgradesFireRateOnceAndArrowsFollowWhatIsAffordable()
        {
            using (var host = new Host())
            {
                // This fact skips the data-making run: the guide runs on the first launch itself.
                var output = host.Run("wait 3", "screen", "click GuideUpgradeEntry", "wait 1", "screen", "click GuideFireRate", "wait 1",
                    "click UpgradeClose", "wait 1", "screen");
                // The part before the echoed click is the first screen, which has three arrow
                // hints. From LastIndexOf onwards is the final screen, where the guided buy at
                // price 1 has left 0 gems and no hints.
                Assert.Equal(3, Count(output.Substring(0, output.IndexOf("> click GuideUpgradeEntry")), "Arrow/Hint"));
                Assert.Contains("Guide/GuideStep2/FireRatePrice: 1", output);
                Assert.Equal(0, Count(output.Substring(output.LastIndexOf("> screen")), "Arrow/Hint"));
                Assert.Equal(1, (int)host.Saved("Weapons")["fireRateLevel"]);
                Assert.Equal(1, (int)host.Saved("PlayData")["guide"]);
                Assert.Equal(0, (int)host.Saved("PlayData")["_gemBalance"]);

                // With 100 gems and guide already 1, the next launch has no guide entry, and the
                // guided fire rate step is not repeated.
                host.Edit("PlayData", d => d["_gemBalance"] = 100);
                output = host.Run("wait 7", "screen", "click WeaponTab", "wait 1", "click FirePower", "screen");
                Assert.DoesNotContain("GuideUpgradeEntry", output);
                Assert.Equal(3, Count(output.Substring(0, output.IndexOf("> click WeaponTab")), "Arrow/Hint"));
                output = output.Substring(output.LastIndexOf("> screen"));
                // After fire power is bought, the weapon tab loses its hint while the pet tab
                // keeps one.
                Assert.DoesNotContain("WeaponTab/Arrow/Hint", output);
                Assert.Contains("PetTab/Arrow/Hint", output);
                Assert.Equal(1, (int)host.Saved("Weapons")["fireRateLevel"]);
            }
        }

        [Fact]
        public void StoreListsEntriesPicksRandomOrOneAndShowsUnlockConditions()
        {
            using (var host = new Host())
            {
                host.Run("wait 3");
                host.Edit("Characters", d => { d["unlockedIds"] = new JArray("1", "2"); d["newUnlockedIds"] = new JArray("2"); });
                // 150 kills is half of the 300 that the locked character needs.
                host.Edit("PlayData", d => d["enemyKilledTotal"] = 150);
                var output = host.Run("wait 7", "click StoreButton", "wait 1", "screen", "click CharacterItem(Clone) 2", "click CharacterItem(Clone) 3",
                    "wait 1", "screen", "click UnlockConditionBack", "click ThemesTab", "wait 1", "click ThemeItem(Clone) 1", "click RandomTheme", "screen",
                    "click StoreBack", "wait 1", "screen");
                Assert.Contains("Store/unlockCountText: 2/4", output);
                Assert.Contains("Store/unlockCountText: 1/3", output);
                // Element 0 holds only what came before the first screen, so Skip(1) leaves one
                // chunk per screen, each running up to the next screen echo.
                var screens = output.Split("> screen").Skip(1).ToArray();
                // Character 2 is new, so it carries a red point in the first screen. Selecting it
                // clears the point and empties newUnlockedIds.
                Assert.Contains("CharacterItem(Clone)/RedPoint", screens[0]);
                Assert.DoesNotContain("RedPoint", screens[1]);
                // Progress is kills over the target: 150 of 300 gives 0.5. The theme's 0.33 is a
                // third of its own condition.
                Assert.Contains("CharacterItem(Clone)/UnlockProgress: 0.5", output);
                Assert.Contains("ThemeItem(Clone)/UnlockProgress: 0.33", output);
                Assert.Equal(4, Count(screens[0], "[button] CharacterItem(Clone)"));
                Assert.Equal(3, Count(output, "[button] ThemeItem(Clone)"));
                Assert.Contains("Store/UnlockCondition/conditionText: Kill 300 balls", output);
                // Choosing RandomTheme marks it selected and saves randomEnabled for themes.
                // Characters stay on the single pick, character 2.
                Assert.Contains("RandomTheme/Selected/Mark", screens[2]);
                Assert.DoesNotContain("RedPoint", screens[3]);
                var characters = host.Saved("Characters");
                Assert.Equal("2", (string)characters["activeCharacterId"]);
                Assert.False((bool)characters["randomEnabled"]);
                Assert.Empty(characters["newUnlockedIds"]);
                Assert.True((bool)host.Saved("Themes")["randomEnabled"]);
            }
        }

        [Fact]
        public void ReachedUnlocksPopUpOneAfterAnotherAndANewPetBecomesActive()
        {
            using (var host = new Host())
            {
                host.Run("wait 3");
                // Level 4 in progress means 3 levels passed, which together with 3 games meets the
                // conditions for character 2 and theme 2, and for a pet as well.
                host.Edit("PlayData", d => { d["currentLevel"] = 4; d["gamesPlayed"] = 3; });
                // Each UnlockOk dismisses one popup and lets the next one come up. The last wait
                // shows that no further popup follows.
                var output = host.Run("wait 7", "screen", "click UnlockOk", "wait 5", "screen", "click UnlockOk", "wait 1", "screen", "wait 6", "screen");
                var screens = output.Split("> screen").Skip(1).ToArray();
                Assert.Contains("UnlockSuccess/title: New character", screens[0]);
                Assert.Contains("UnlockSuccess/conditionText: Play 3 games", screens[0]);
                Assert.Contains("UnlockSuccess/title: New theme", screens[1]);
                Assert.Contains("UnlockSuccess/conditionText: Pass level 3", screens[1]);
                Assert.Contains("UnlockSuccess/title: New pet", screens[2]);
                Assert.DoesNotContain("UnlockSuccess", screens[3]);
                Assert.Equal(new[] { "1", "2" }, host.Saved("Characters")["unlockedIds"].Select(x => (string)x));
                Assert.Equal(new[] { "1", "2" }, host.Saved("Themes")["unlockedIds"].Select(x => (string)x));
                var pets = host.Saved("Pets");
                // The newly unlocked pet 2 becomes the active pet.
                Assert.Equal("2", (string)pets["activePetId"]);
                Assert.Equal(2, pets["unlockedPets"].Count());
            }
        }

        [Fact]
        public void OfflineIncomeIsCollectedDoubledByVideoOrCreditedWithoutThePanel()
        {
            using (var host = new Host())
            {
                host.Run("wait 3");
                long hourAgo = DateTime.Now.AddHours(-1).Ticks;
                host.Edit("Income", d => d["lastPayoutTime"] = hourAgo);
                // With fire rate at level 1 the offline income panel appears. At level 0, further
                // down, it does not.
                host.Edit("Weapons", d => d["fireRateLevel"] = 1);
                var output = host.Run("wait 7", "screen", "click OfflineCollect", "wait 2", "screen");
                // One hour pays 175, and the video offer doubles that to 350. Collecting takes the
                // balance from 1 to 176 and moves lastPayoutTime up to the present.
                Assert.Contains("OfflineIncome/OfflineCollect/GemEarned: 175", output);
                Assert.Contains("OfflineIncome/OfflineDouble/DoubleEarned: 350", output);
                Assert.DoesNotContain("OfflineIncome", output.Substring(output.LastIndexOf("> screen")));
                Assert.Equal(176, (int)host.Saved("PlayData")["_gemBalance"]);
                Assert.True((long)host.Saved("Income")["lastPayoutTime"] > hourAgo);

                host.Edit("Income", d => d["lastPayoutTime"] = hourAgo);
                // Taking the video pays 350 and counts one video.
                host.Run("wait 7", "click OfflineDouble", "wait 4");
                Assert.Equal(176 + 350, (int)host.Saved("PlayData")["_gemBalance"]);
                Assert.Equal(1, (int)host.Saved("Ads")["videoAdsTotal"]);

                // A player who never upgraded fire rate gets it without the panel.
                host.Edit("Income", d => d["lastPayoutTime"] = hourAgo);
                host.Edit("Weapons", d => d["fireRateLevel"] = 0);
                output = host.Run("wait 7", "screen");
                Assert.DoesNotContain("OfflineCollect", output);
                // With the panel skipped, the 175 is credited directly and the payout time still
                // moves forward.
                Assert.Equal(176 + 350 + 175, (int)host.Saved("PlayData")["_gemBalance"]);
                Assert.True((long)host.Saved("Income")["lastPayoutTime"] > hourAgo);
            }
        }

        [Fact]
        public void ChineseMenusAndUnlockConditions()
        {
            // The language setting switches the texts. The second character's condition reads as
            // the Chinese counterpart of "Play 3 games".
            using (var host = new Host { language = "zh_CN.UTF-8" })
            {
                var output = host.Run("wait 3", "screen", "click StoreButton", "wait 1", "click CharacterItem(Clone) 2", "wait 1", "screen");
                Assert.Contains(Menu + "CurrentLevelText: 第1关", output);
                Assert.Contains(Menu + "RestartGamePanel/Play/StartGameTip: 点击开始", output);
                Assert.Contains("Store/CharactersTab/Caption: 角色", output);
                Assert.Contains("Lock/LockText: 未解锁", output);
                Assert.Contains("Store/UnlockCondition/conditionText: 玩3局游戏", output);
            }
        }
    }
}
