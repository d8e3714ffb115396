/*
 * Tracks the unlocked themes, the active one, whether random selection is on, and which unlocks
 * the player has not yet acknowledged. CheckForThemesToUnlock compares UnlockStats values against
 * each ThemeDatabase theme's threshold. Each new non-default unlock waits in newUnlockedIds until
 * NewUnlockThemeDone removes it and saves. Load restores the shared instance, or creates one with
 * the default theme unlocked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CandyWar {
    [Serializable()]
    public class ThemeProfile {
        public string activeThemeId = defaultThemeId;
        public bool   randomEnabled = true;

        [SerializeField] private List<string> unlockedIds = new List<string>();        // List of unlocked theme IDs.
        /// <summary>
        /// Holds unlocked ids, other than the default, that have not yet been marked done.
        /// </summary>
        [SerializeField] private List<string> newUnlockedIds = new List<string>();     // List of new unlocked theme IDs.

        private static string defaultThemeId = "1";

        private const string kStorageKey = "Themes";
        public static ThemeProfile instance  { get; private set; }
        
        public bool IsThemeUnlocked(string id) {
            int count = unlockedIds.Count;

            for (int i = 0; i < count; i++) {
                if (unlockedIds[i].Equals(id)) {
                    return true;
                }
            }
            return false;
        }

        public void MakeThemeUnlocked(string id) {
            if (IsThemeUnlocked(id)) {
                return;
            }
            unlockedIds.Add(id);
            // The default theme is never flagged as new, so the starting theme shows no new-unlock
            // mark.
            if (id != defaultThemeId) {
                newUnlockedIds.Add(id);
            }
        }

        public int GetUnlockedCount() {
            return unlockedIds.Count;
        }

        /// <summary>
        /// Returns null when nothing is unlocked. Otherwise each unlocked id goes once into a fresh
        /// ShuffleQueue, with 1 as the second argument, and its GetNext result is returned.
        /// randomEnabled is not read here.
        /// </summary>
        public string GetRandomUnlockedThemeId() {
            int cnt = unlockedIds.Count;
            if (cnt == 0) {
                return null;
            }
            ShuffleQueue<string> queue = new ShuffleQueue<string>();
            for (int i = 0; i < cnt; ++i) {
                queue.Add(unlockedIds[i], 1);
            }

            return queue.GetNext();
        }

        public List<string> CheckForThemesToUnlock() {
            List<string> newThemes = new List<string>();
            foreach (var theme in UnitySingleton<ThemeDatabase>.instance.GetAllThemes()) {
                if (IsThemeUnlocked(theme.id)) {
                    continue;
                }
                var curValue = UnlockStats.instance.GetCurrentValue(theme.unlockStats);
                if (curValue >= theme.unlockValue) {
                    // Fills both lists but does not save; the caller saves after handling the
                    // returned ids.
                    MakeThemeUnlocked(theme.id);
                    newThemes.Add(theme.id);
                }
            }

            return newThemes;
        }

        // 有新解锁主题
        public bool IsThemeNewUnlocked(string id) {
            return newUnlockedIds.Contains(id) ? true : false;
        }

        // 得到新解锁的主题
        public List<string> GetNewUnlockThemes() {
            // Returns the live list rather than a copy, so changes the caller makes alter the
            // stored state.
            return newUnlockedIds;
        }

        // 回调新解锁主题标记完成
        public void NewUnlockThemeDone(string id) {
            // Removing an absent id changes nothing, but the profile is still saved.
            newUnlockedIds.Remove(id);
            Save();
        }
        
        public void Save() {
            StorageUtility.Save(this, kStorageKey);
        }

        public static void Load() {
            instance = StorageUtility.Load<ThemeProfile>(kStorageKey);
            if (instance == null) {
                instance = new ThemeProfile();

                // 确保默认的会生成
                instance.MakeThemeUnlocked(instance.activeThemeId);
                instance.Save();
            }
        }

        public static void Delete() {
            StorageUtility.Delete(kStorageKey);
        }
    }
}
