/*
 * Persisted offline-income upgrades. Two levels become percentage multipliers. GetOfflineIncome
 * turns the time since lastPayoutTime into gems, capped and scaled by those multipliers and by
 * Gameplay.current rates. Load restores the shared instance from storage, or creates and saves a
 * fresh one.
 */
using System;
using UnityEngine;

namespace CandyWar {
    [Serializable()]
    public class IncomeProfile {
        public int  gemLevel;                         // 宝石额外收获的等级
        public int  offlineIncomeLevel;               // 离线收获的等级
        /// <summary>
        /// Ticks from local DateTime.Now, so a new profile starts counting from its creation time.
        /// GetOfflineIncome reads this value but never advances it, so whoever pays out must reset
        /// it.
        /// </summary>
        public long lastPayoutTime = DateTime.Now.Ticks;   // 上次离线发钱的系统时间

        public int gemPercentage {
            // Each level adds 10 percent: level 3 gives 130.
            get { return 100 + gemLevel * 10; }
        }

        public int offlineIncomePercentage {
            get {
                return 100 + offlineIncomeLevel * 10;
            }
        }

        public const  string             kStorageKey = "Income";
        public static IncomeProfile      instance { get; private set; }

        public void Save() {
            StorageUtility.Save(this, kStorageKey);
        }

        public static void Load() {
            instance = StorageUtility.Load<IncomeProfile>(kStorageKey);
            // A missing record yields a default profile that is stored right away, so later loads
            // find it.
            if (instance == null) {
                instance = new IncomeProfile();
                instance.Save();
            }
        }

        public static void Delete() {
            StorageUtility.Delete(kStorageKey);
        }

        // 返回离线收获对应的宝石数
        public long GetOfflineIncome() {
            TimeSpan span    = new TimeSpan(DateTime.Now.Ticks - lastPayoutTime);
            double   minutes = span.TotalMinutes;
            // Under 5 minutes pays nothing. This also covers a clock set backwards, where the span
            // is negative.
            if (minutes < 5) {
                return 0;
            }
            if (minutes > Gameplay.current.maxOfflinePayoutMinutes) {
                minutes = Gameplay.current.maxOfflinePayoutMinutes;
            }

            // Example: 120 minutes at level 2 (120 percent) with 60 gems per hour gives 120 * 120
            // / 100 * 1 = 144. The cast drops any fraction.
            return (long) (minutes * offlineIncomePercentage / 100 * (Gameplay.current.baseGemsPerHour / 60f));
        }
    }
}
