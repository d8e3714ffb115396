/*
 * Tracks which characters the player has unlocked, which one is active, and which unlocks the
 * player has not yet acknowledged, all persisted under the "Characters" key. Load must run before
 * instance is used; on first run it creates a profile with the default character unlocked.
 * CheckForCharactersToUnlock checks each CharacterDatabase entry against UnlockStats and unlocks
 * those whose threshold is met. That feeds the new-unlock list, which NewUnlockCharacterDone
 * drains one id at a time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CandyWar
{
    [Serializable]
    public class CharacterProfile
    {
        const string kStorageKey = "Characters";

        [SerializeField]
        List<String> unlockedIds = new List<string>();

        public String activeCharacterId = defaultCharacterId;   // 当前选中的角色ID
        public Boolean randomEnabled = true;                    // 角色随机功能开关

        /// <summary>
        /// Unlocked ids the player has not yet seen; the default id never enters this list.
        /// </summary>
        [SerializeField]
        List<String> newUnlockedIds = new List<String>();


        public static CharacterProfile instance { get; private set; }

        static String defaultCharacterId = "1";

        public Boolean IsCharacterUnlocked(String id)
        {
            for (int count = unlockedIds.Count, i = 0; i < count; i++)
            {
                if (unlockedIds[i].Equals(id))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Ignores duplicates and does not save; callers must call Save to persist the change.
        /// </summary>
        public void MakeCharacterUnlocked(String id)
        {
            if (IsCharacterUnlocked(id))
                return;

            unlockedIds.Add(id);

            if (id != defaultCharacterId)
            {
                this.newUnlockedIds.Add(id);
            }
        }

        public Int32 GetUnlockedCount()
        {
            return unlockedIds.Count;
        }

        /// <summary>
        /// Adds each unlocked id to a ShuffleQueue with weight 1 and draws one id from it. Returns
        /// null when nothing is unlocked.
        /// </summary>
        public String GetRandomUnlockedCharacterId()
        {
            Int32 count = unlockedIds.Count;
            if (count == 0)
            {
                return null;
            }

            ShuffleQueue<String> queue = new ShuffleQueue<String>();
            for (int i = 0; i < count; i++)
            {
                queue.Add(unlockedIds[i], 1);
            }

            return queue.GetNext();
        }

        public List<String> CheckForCharactersToUnlock()
        {
            List<String> newUnlocks = new List<String>();
            CharacterDefinition[] allDefinitions = CharacterDatabase.instance.GetAllCharacters();
            foreach (CharacterDefinition def in allDefinitions)
            {
                // Example: a definition with unlockValue 50 unlocks once UnlockStats reports 50 or
                // more for its unlockStats. The change is in memory only, since nothing in this
                // method calls Save.
                if (!IsCharacterUnlocked(def.id) && UnlockStats.instance.GetCurrentValue(def.unlockStats) >= def.unlockValue)
                {
                    MakeCharacterUnlocked(def.id);
                    newUnlocks.Add(def.id);
                }
            }

            return newUnlocks;
        }

        public Boolean IsCharacterNewUnlocked(String id)
        {
            if (newUnlockedIds.Contains(id))
            {
                return true;
            }

            return false;
        }

        public List<String> GetNewUnlockCharacters()
        {
            // Returns the live list, so NewUnlockCharacterDone changes the list the caller already
            // holds.
            return newUnlockedIds;
        }

        public void NewUnlockCharacterDone(String id)
        {
            newUnlockedIds.Remove(id);
            this.Save();
        }

        #region Static members          

        public void Save()
        {
            StorageUtility.Save(this, kStorageKey);
        }

        public static void Load()
        {
            instance = StorageUtility.Load<CharacterProfile>(kStorageKey);

            if (instance == null)
            {
                instance = new CharacterProfile();
                // activeCharacterId starts as the default id, so the fresh profile unlocks it
                // without marking it as new.
                instance.MakeCharacterUnlocked(instance.activeCharacterId);
                instance.Save();
            }
        }

        public static void Delete()
        {
            StorageUtility.Delete(kStorageKey);
        }

        #endregion
    }
}
