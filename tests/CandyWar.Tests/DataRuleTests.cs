/*
 * Test data rules in-process with fresh engine state and a private data folder: saving and loading
 * through PlayerPrefs, weighted shuffling, day streaks, high scores, prices and the per-level
 * formulas.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace CandyWar.Tests
{
    public class DataRuleTests : InProcess
    {
        [Fact]
        public void StorageKeepsSerializedFieldsAndGivesNullWhenAbsent()
        {
            // A missing key loads as null. After a save and PlayerPrefs.Unload only videoAdsTotal
            // comes back, while fullScreenVideoCounter returns as 0, and Delete makes the key
            // missing again.
            Assert.Null(StorageUtility.Load<AdsHistory>("Ads"));
            var history = new AdsHistory { videoAdsTotal = 3, fullScreenVideoCounter = 5 };
            StorageUtility.Save(history, "Ads");
            PlayerPrefs.Unload();
            var loaded = StorageUtility.Load<AdsHistory>("Ads");
            Assert.Equal(3, loaded.videoAdsTotal);
            Assert.Equal(0, loaded.fullScreenVideoCounter);
            StorageUtility.Delete("Ads");
            PlayerPrefs.Unload();
            Assert.Null(StorageUtility.Load<AdsHistory>("Ads"));
        }

        [Fact]
        public void ShuffleQueueDrawsEachItemAsOftenAsItsWeightPerRound()
        {
            // Weights 3 and 1 make rounds of four draws; three rounds check that each round again
            // holds 1 three times and 2 once.
            var queue = new ShuffleQueue<int>();
            queue.Add(1, 3);
            queue.Add(2, 1);
            for (int round = 0; round < 3; round++)
            {
                var drawn = Enumerable.Range(0, 4).Select(_ => queue.GetNext()).ToList();
                Assert.Equal(3, drawn.Count(x => x == 1));
                Assert.Equal(1, drawn.Count(x => x == 2));
            }
        }

        [Fact]
        public void CheckDaysExtendsRestartsAndKeepsTheStreak()
        {
            var data = new PlayData { consecutiveDays = 4, consecutiveMaxDays = 4, interactionAdsCounter = 2, dailyHighScore = new HighScoreEntry(5, "1", "1") };
            data.lastPlayedDateTicks = DateTime.Today.AddDays(-1).Ticks;
            // Last played yesterday: the streak grows from 4 to 5, the maximum follows, and the
            // daily ad counter and daily high score are cleared.
            data.CheckDays();
            Assert.Equal(5, data.consecutiveDays);
            Assert.Equal(5, data.consecutiveMaxDays);
            Assert.Equal(0, data.interactionAdsCounter);
            Assert.Null(data.dailyHighScore);

            data.interactionAdsCounter = 2;
            data.dailyHighScore = new HighScoreEntry(5, "1", "1");
            // A second check right after leaves the streak, the counter and the score alone.
            data.CheckDays();
            Assert.Equal(5, data.consecutiveDays);
            Assert.Equal(2, data.interactionAdsCounter);
            Assert.NotNull(data.dailyHighScore);

            data.lastPlayedDateTicks = DateTime.Today.AddDays(-3).Ticks;
            // A gap of three days restarts the streak at 1 but keeps the maximum of 5.
            data.CheckDays();
            Assert.Equal(1, data.consecutiveDays);
            Assert.Equal(5, data.consecutiveMaxDays);
        }

        [Fact]
        public void HighScoresKeepTheBestAndThePrevious()
        {
            var data = new PlayData();
            data.UpdateHighScores(10, "1", "1");
            // An equal score does not replace the best, so the first character stays and there is
            // no previous score; a higher score moves the old best to previous.
            data.UpdateHighScores(10, "2", "1");
            Assert.Equal("1", data.highScore.charId);
            Assert.Null(data.previousHighScore);
            data.UpdateHighScores(20, "2", "1");
            Assert.Equal(20, data.highScore.score);
            Assert.Equal(10, data.previousHighScore.score);
        }

        [Fact]
        public void PricesFollowTheCurveAndCaps()
        {
            Assert.Equal(1, PriceUtil.CalculatePrice(0));
            Assert.Equal(3, PriceUtil.CalculatePrice(1));
            Assert.Equal(7, PriceUtil.CalculatePrice(2));
            Assert.True(PriceUtil.CalculatePrice(30) > PriceUtil.CalculatePrice(29));

            // With the data deleted, the character price is 200; with ids 2 to 8 also unlocked it
            // is 10000.
            UserDataBundle.instance.DeleteAll();
            CharacterProfile.Load();
            Assert.Equal(200, PriceUtil.CalculateCharacterPrice());
            for (int i = 2; i <= 8; i++) CharacterProfile.instance.MakeCharacterUnlocked(i.ToString());
            Assert.Equal(10000, PriceUtil.CalculateCharacterPrice());
        }

        [Fact]
        public void LevelStatsFormulas()
        {
            var gameplay = Gameplay.current;
            var level = ScriptableObject.CreateInstance<LevelStats>();
            level.ResetForNewLevel(1, gameplay, new WeaponProfile { fireRateLevel = 5, firePowerLevel = 10 }, new IncomeProfile());
            // Fire rate level 5 gives 8 bullets a second, so fireTimer is 1/8 = 0.125; level 1
            // needs 28 small enemies and is not a boss level.
            Assert.Equal(8, level.bulletsPerSecond);
            Assert.Equal(0.125f, level.fireTimer, 3);
            Assert.Equal(2f, level.firePower, 3);
            Assert.Equal(28, level.smallEnemiesNeededCount);
            Assert.False(level.IsBossLevel());
            // The expected speed for level 1 is 5 × 0.4 = 2.
            Assert.Equal(5f * 0.4f, level.GetEnemySpeed(1), 3);
            Assert.Equal(0.5f, LevelStats.CalcEnemySpeedForLevel(60, 6), 3);

            level.ResetForNewLevel(10, gameplay, new WeaponProfile { fireRateLevel = 100 }, new IncomeProfile());
            Assert.True(level.IsBossLevel());
            // At fire rate level 100, fireTimer is held at the gameplay's minFireTimer, and 25
            // boss hit points left out of 100 give progressLeft 0.25.
            Assert.Equal(gameplay.minFireTimer, level.fireTimer, 3);
            level.InitBossHitPoints(100);
            level.bossHitPoints = 25;
            Assert.Equal(0.25f, level.progressLeft, 3);
        }
    }
}
