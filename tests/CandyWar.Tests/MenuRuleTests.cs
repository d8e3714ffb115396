/*
 * Drives menu rules in-process. Each fact starts from loaded user data, and most boot the game
 * scene, press buttons found by game object name, and then read the singletons that hold play,
 * weapon, pet, unlock and settings state. Find, Click and Active all search Engine.AllObjects by
 * name, so when several objects share a name only the first is pressed. Click fails the test if a
 * press is refused, then advances the engine so that animations and video rewards can land. The
 * offline income and brief number facts work on plain values and never load the scene.
 */
using System;
using System.IO;
using System.Linq;
using CandyWar.Host;
using Fancy.Ads;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace CandyWar.Tests
{
    /// <summary>The menus' rules: the classes called directly, or the game scene loaded in-process.</summary>
    public class MenuRuleTests : InProcess
    {
        public MenuRuleTests()
        {
            // xUnit builds a new instance for each fact, so this load runs before every fact, and
            // the singletons read in the facts start from what it leaves.
            UserDataBundle.instance.LoadAll(1);
        }

        /// <summary>The game scene with ads up, run until the main menu is in.</summary>
        static void LoadGameScene()
        {
            AdsCenter.Init();
            Scenes.Register();
            Engine.LoadScene(2);
            // One simulated second is the time the facts allow before they look up menu buttons by
            // name.
            Engine.Run(1f);
        }

        static Button Find(string name)
        {
            // First throws when no object has the name, so a misspelt button, or one not yet
            // created, fails here. A match without a Button gives null from GetComponent.
            return Engine.AllObjects().Where(go => go.name == name).Select(go => go.GetComponent<Button>()).First();
        }

        static void Click(string name, float seconds = 0.5f)
        {
            // The button name is the assertion message, so a refused press reports which one
            // failed. Video clicks pass 4 s so the reward can arrive.
            Assert.True(Find(name).Press(), name);
            Engine.Run(seconds);
        }

        /// <summary>
        /// Uses activeInHierarchy, so an object that is enabled but sits under an inactive parent
        /// counts as hidden. One active object with the name is enough.
        /// </summary>
        static bool Active(string name) { return Engine.AllObjects().Any(go => go.name == name && go.activeInHierarchy); }

        [Fact]
        public void UnaffordableUpgradeMaySwapForItsVideoWhoseRewardRaisesTheLevel()
        {
            // Two gems cover one fire rate step and one fire power step, which leaves exactly 0
            // for the later checks.
            PlayData.instance.gemBalance = 2;
            LoadGameScene();
            Click("WeaponTab");
            var upgrade = UnityEngine.Object.FindObjectOfType<UpgradeController>();
            Assert.True(upgrade.fireRateButton.interactable);
            // At weight 0 the unaffordable fire rate button goes non-interactable and no
            // FireRateVideo replaces it.
            upgrade.Set("_adsWeight", 0f);
            Click("FireRate");
            Assert.False(upgrade.fireRateButton.interactable);
            Assert.False(Active("FireRateVideo"));

            // At weight 1 the fire power button, once unaffordable, is swapped for FirePowerVideo.
            // Its reward takes the level from 1 to 2, counts one more video in AdsHistory and
            // brings back the normal button.
            upgrade.Set("_adsWeight", 1f);
            int videos = AdsHistory.instance.videoAdsTotal;
            Click("FirePower");
            Assert.Equal(0, PlayData.instance.gemBalance);
            Assert.False(Active("FirePower"));
            Click("FirePowerVideo", 4f);
            Assert.Equal(2, WeaponProfile.instance.firePowerLevel);
            Assert.Equal(videos + 1, AdsHistory.instance.videoAdsTotal);
            Assert.True(Active("FirePower"));
            Assert.False(Active("FirePowerVideo"));

            // The video offered once fire rate reaches its top level raises it no further.
            WeaponProfile.instance.fireRateLevel = Gameplay.current.maxFireRateLevel - 1;
            PlayData.instance.gemBalance = 100;
            // Toggling the controller off and on is what brings its buttons in line with the
            // edited level and balance.
            upgrade.gameObject.SetActive(false);
            upgrade.gameObject.SetActive(true);
            Click("FireRate");
            Click("FireRateVideo", 4f);
            Assert.Equal(Gameplay.current.maxFireRateLevel, WeaponProfile.instance.fireRateLevel);
        }

        [Fact]
        public void PetTrialOfferedAfterLossesShowsOnTheMenuAndIsTakenByVideo()
        {
            LoadGameScene();
            Assert.False(Active("PetTrialLabel"));
            SessionStats.instance.currentLevel.availableTrialPetId = "1";
            var menu = UnityEngine.Object.FindObjectOfType<MainMenuController>();
            // Hiding the menu before ShowRestartGame and running half a second is the sequence
            // after which PetTrialLabel is expected.
            menu.gameObject.SetActive(false);
            menu.ShowRestartGame();
            Engine.Run(0.5f);
            Assert.True(Active("PetTrialLabel"));
            Click("PetTab");
            Assert.False(Active("PetTrialLabel"));
            Assert.True(Active("TrialLabel"));
            Assert.True(Active("PetUpgrade1"));
            // The trial click plays a 4 s video. Afterwards pet 1 is the trial pet, both ability
            // rows read Max and the upgrade button is gone, matching a trial pet that plays at max
            // level.
            Click("Pet1", 4f);
            Assert.Equal("1", SessionStats.instance.currentLevel.trialPetId);
            Assert.False(Active("TrialLabel"));
            Assert.False(Active("PetUpgrade1"));
            Assert.True(Active("PetMax1"));
            Assert.True(Active("PetMax2"));
        }

        [Fact]
        public void UnlockChecksUnlockWhatReachedItsValueOnceAndMarkItNew()
        {
            LoadGameScene();
            // Unknown stat names give -1, which stays distinct from a real count of zero.
            Assert.Equal(-1, UnlockStats.instance.GetCurrentValue("noSuchStat"));
            Assert.Equal(-1, UnlockStats.instance.GetCurrentValue(""));
            PlayData.instance.currentLevel = 5;
            PlayData.instance.bossKilledTotal = 2;
            // passedLevel is currentLevel minus one: level 5 in progress means 4 passed.
            Assert.Equal(4, UnlockStats.instance.GetCurrentValue("passedLevel"));
            // These numbers bring one character, one theme and two pets to their conditions. The
            // second checks return empty, so each unlock is reported once, while character 12
            // stays listed as new and theme 2 is flagged new but theme 1 is not.
            Assert.Equal(new[] { "12" }, CharacterProfile.instance.CheckForCharactersToUnlock());
            Assert.Equal(new[] { "2" }, ThemeProfile.instance.CheckForThemesToUnlock());
            Assert.Equal(new[] { "2", "3" }, PetProfile.instance.CheckForPetsToUnlock());
            Assert.Empty(CharacterProfile.instance.CheckForCharactersToUnlock());
            Assert.Empty(PetProfile.instance.CheckForPetsToUnlock());
            Assert.Equal(new[] { "12" }, CharacterProfile.instance.GetNewUnlockCharacters());
            Assert.True(ThemeProfile.instance.IsThemeNewUnlocked("2"));
            Assert.False(ThemeProfile.instance.IsThemeNewUnlocked("1"));
        }

        [Fact]
        public void OfflineIncomeNeedsFiveMinutesAndStopsAtTheCap()
        {
            var income = new IncomeProfile();
            income.lastPayoutTime = DateTime.Now.AddMinutes(-4).Ticks;
            // Four minutes away is under the five-minute minimum, so it pays nothing.
            Assert.Equal(0, income.GetOfflineIncome());
            income.lastPayoutTime = DateTime.Now.AddMinutes(30).Ticks;
            // A payout time in the future also pays 0 rather than a negative amount.
            Assert.Equal(0, income.GetOfflineIncome());
            income.lastPayoutTime = DateTime.Now.AddMinutes(-60).Ticks;
            // One hour at level 0 pays 175, and level 2 raises that to 210, which is 1.2 times as
            // much.
            Assert.Equal(175, income.GetOfflineIncome());
            income.offlineIncomeLevel = 2;
            Assert.Equal(210, income.GetOfflineIncome());
            income.offlineIncomeLevel = 0;
            income.lastPayoutTime = DateTime.Now.AddDays(-2).Ticks;
            // Two days pay 525, three times the hour's amount, because that is the cap.
            Assert.Equal(525, income.GetOfflineIncome());
        }

        [Fact]
        public void BriefNumbersAndTextWidths()
        {
            // Values under 1000 stay whole. From 1000 up the number is shown in thousands with a
            // K: 1000 gives 1K with no decimals, and 1364 gives 1.36K.
            Assert.Equal("999", 999L.ToBriefNumber());
            Assert.Equal("1K", 1000L.ToBriefNumber());
            Assert.Equal("1.36K", 1364L.ToBriefNumber());
            var font = new Font();
            // At size 20 two Latin letters measure 20, and a CJK character plus a digit measure
            // 30, so the CJK character counts as 20. Bold makes the same two letters 22.
            Assert.Equal(20, "ab".CalculateTextLength(font, 20, FontStyle.Normal));
            Assert.Equal(30, "第1".CalculateTextLength(font, 20, FontStyle.Normal));
            Assert.Equal(22, "ab".CalculateTextLength(font, 20, FontStyle.Bold));
        }

        [Fact]
        public void SoundOffMutesTheListenerAndSettingsAreSaved()
        {
            LoadGameScene();
            Click("SettingsButton");
            Click("Sound");
            Click("Vibration");
            Assert.Equal(0f, AudioListener.volume);
            // Unload forces the read below to come from storage under Settings, so both toggles
            // must have been written rather than only held in memory.
            PlayerPrefs.Unload();
            var saved = StorageUtility.Load<GameSettings>("Settings");
            Assert.False(saved.soundFxOn);
            Assert.False(saved.vibrationOn);
            Click("Sound");
            // Sound back on restores the listener volume to 1.
            Assert.Equal(1f, AudioListener.volume);
        }
    }
}
