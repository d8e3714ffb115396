/*
 * Holds the player's persistent progress: level, play counters, kill totals, high scores, the
 * streak of days played and the gem balance. Gem balance writes go through a property that raises
 * a static event. CheckDays compares today with the stored last-play date to grow or reset the
 * streak, clear the interstitial counter and drop the daily best. Load and Save move the shared
 * instance through StorageUtility under a private key.
 */
using System;
using UnityEngine;

namespace CandyWar {
    [Serializable()]
    public class PlayData {
        public int           currentLevel = 1;      // 当前关卡
        public int           currentLevelAttempts;  // 当前关卡尝试的总次数
        public int           gamesPlayed;              // 玩游戏的总次数
        public HighScoreEntry highScore;               // 最高分数(整个游戏)
        public HighScoreEntry previousHighScore;       // 之前的最高分数(整个游戏)
        public HighScoreEntry dailyHighScore;          // 今日分数
        public long          lastPlayedDateTicks;      // 上次玩的的具体日期时间
        public int           consecutiveDays;          // 连续玩的天数
        public int           consecutiveMaxDays;       // 连续玩的最高天数
        public int           guide;     // 是否完成新手引导了
        public long          enemyKilledTotal;                   // 杀敌总数
        public long          bossKilledTotal;                    // 杀死BOSS总数
        public long          powerupsCollectedTotal;             // 收集宝箱总数

        /// <summary>
        /// A new save starts with a balance of 1. Writes should go through gemBalance so that
        /// onGemBalanceChanged listeners hear of them.
        /// </summary>
        [SerializeField] private long _gemBalance = 1;         // 宝石余额

        public long gemBalance {
            get { return _gemBalance; }
            set {
                _gemBalance = value;
                if (onGemBalanceChanged != null) {
                    onGemBalanceChanged(_gemBalance);
                }
            }
        }

        // 插页式广告的计数
        public int interactionAdsCounter;

        /// <summary>
        /// Static, so subscribers stay attached even when the instance is replaced by Load. The
        /// setter passes the new balance.
        /// </summary>
        public static event Action<long> onGemBalanceChanged;

        private const string kStorageKey = "PlayData";
        public static PlayData  instance     { get; private set; }
        
        // 更新高分记录
        public void UpdateHighScores(long gameScore, string characterId, string themeId) {
            // Only a strictly higher score replaces the record, so ties do not. The old entry,
            // null the first time, becomes previousHighScore.
            if (highScore == null || gameScore > highScore.score) {
                previousHighScore = highScore;
                highScore         = new HighScoreEntry(gameScore, characterId, themeId);
            }

            // The daily best is kept separately, and CheckDays clears it when the date changes.
            if (dailyHighScore == null || gameScore > dailyHighScore.score)
                dailyHighScore = new HighScoreEntry(gameScore, characterId, themeId);
        }

        public void CheckDays() {
            var today        = DateTime.Today.Date;
            var lastPlayed   = new DateTime(lastPlayedDateTicks);
            // lastPlayedDateTicks holds midnight of the last play day, so this is a whole-day
            // count. A never-set value of 0 is year 1 and gives a huge gap.
            int elapsedDays = (int) (today - lastPlayed).TotalDays;
            // Example: a last play two days ago gives 2, so the streak restarts at 1. Yesterday
            // gives 1 and extends the streak. The same day gives 0 and leaves both the streak and
            // the ad counter alone.
            if (elapsedDays > 1) {
                consecutiveDays = 1;
                // 计数器清0
                interactionAdsCounter = 0;
            } else if (elapsedDays == 1) {
                consecutiveDays++;
                // 计数器清0
                interactionAdsCounter = 0;
            }
            if (consecutiveDays > consecutiveMaxDays) {
                consecutiveMaxDays = consecutiveDays;
            }
            // Any date change drops the daily best, including a clock set back where elapsedDays
            // is negative.
            if (today != lastPlayed) {
                dailyHighScore = null;
            }
            // Stored as a date-only value so that the next call's subtraction counts calendar
            // days.
            lastPlayedDateTicks = DateTime.Now.Date.Ticks;
        }

        public void Save() {
            StorageUtility.Save(this, kStorageKey);
        }

        public static void Load() {
            instance = StorageUtility.Load<PlayData>(kStorageKey);
            if (instance == null) {
                instance = new PlayData();
                instance.Save();
            }
        }

        public static void Delete() {
            StorageUtility.Delete(kStorageKey);
        }
    }
}
