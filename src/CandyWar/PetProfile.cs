/*
 * Keeps which pets are unlocked and which one is active, stored under one key.
 * CheckForPetsToUnlock walks PetDatabase's pets and compares each locked pet's UnlockStats value
 * with its threshold, unlocking those that qualify. Unlocking does not save, so callers follow
 * with Save. Load restores the shared instance, or builds a new one with the default pet already
 * unlocked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CandyWar {
    [Serializable()]
    public class PetProfile {
        public string activePetId = defaultPetId;

        /// <summary>
        /// One PetInfo per unlocked id; MakePetUnlocked returns early for known ids, so ids stay
        /// unique.
        /// </summary>
        [SerializeField] private List<PetInfo> unlockedPets = new List<PetInfo>();

        private static string defaultPetId = "1";

        public const string kStorageKey = "Pets";

        public static PetProfile instance { get; private set; }

        public void MakePetUnlocked(string id) {
            if (IsPetUnlocked(id)) {
                return;
            }
            // Upgrade values start at zero, and the two effect fields keep their default of zero.
            PetInfo petInfo = new PetInfo() {
                id                   = id,
                abilityUpgradeValue1 = 0,
                abilityUpgradeValue2 = 0
            };
            unlockedPets.Add(petInfo);
        }

        public bool IsPetUnlocked(string id) {
            int cnt = unlockedPets.Count;

            for (int i = 0; i < cnt; ++i) {
                if (unlockedPets[i].id.Equals(id)) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns null for any id that is not unlocked.
        /// </summary>
        public PetInfo GetPetInfoById(string id) {
            foreach (var petInfo in unlockedPets) {
                if (petInfo.id == id) {
                    return petInfo;
                }
            }

            return null;
        }

        public string GetRandomUnlockedPetId() {
            int cnt = unlockedPets.Count;
            // Returns null when nothing is unlocked. Otherwise each unlocked id goes once into a
            // fresh ShuffleQueue, with 1 as the second argument, and that queue's GetNext result
            // is returned.
            if (cnt == 0) {
                return null;
            }
            ShuffleQueue<string> queue = new ShuffleQueue<string>();
            for (int i = 0; i < cnt; ++i) {
                queue.Add(unlockedPets[i].id, 1);
            }

            return queue.GetNext();
        }

        // 检测一遍是否可以新解锁宠物, 返回新解锁的ID
        public List<string> CheckForPetsToUnlock() {
            // Pets already unlocked are skipped before their stats are read. Each pet unlocked
            // here is also returned, so the caller can react to it and then save.
            List<string> newUnlockedPetIds = new List<string>();
            foreach (var pet in UnitySingleton<PetDatabase>.instance.GetAllPets()) {
                if (IsPetUnlocked(pet.id)) {
                    continue;
                }
                var curValue = UnlockStats.instance.GetCurrentValue(pet.unlockStats);
                if (curValue >= pet.unlockValue) {
                    MakePetUnlocked(pet.id);
                    newUnlockedPetIds.Add(pet.id);
                }
            }

            return newUnlockedPetIds;
        }

        public void Save() {
            StorageUtility.Save(this, kStorageKey);
        }

        public static void Load() {
            instance = StorageUtility.Load<PetProfile>(kStorageKey);
            if (instance == null) {
                instance = new PetProfile();
                
                // 确保默认的会生成
                instance.MakePetUnlocked(instance.activePetId);
                // Storing the new profile at once means later loads take the stored path and skip
                // this setup.
                instance.Save();
            }
        }

        public static void Delete() {
            StorageUtility.Delete(kStorageKey);
        }
    }
}
