/*
 * Persisted weapon upgrades: fire-rate and fire-power levels plus their starting prices.
 * Properties turn the levels into bullets per second and a power percentage. Load restores the
 * shared instance, or creates and saves a new one.
 */
using System;
using UnityEngine;

namespace CandyWar {
    [Serializable()]
    public class WeaponProfile {
        public int fireRateLevel;             // 射速的等级
        public int firePowerLevel;            // 威力的等级

        public double fireRateStartPrice = 5.0; // 开始升级的价格
        public double firePowerStartPrice= 5.0;

        public const  string        kStorageKey  = "Weapons";
        public static WeaponProfile instance { get; private set; }

        public int bulletsPerSecond {
            // Level 0 gives exactly Gameplay.MinBulletCount, and each level adds one.
            get { return fireRateLevel + Gameplay.MinBulletCount;}
        }

        public int firePowerPercentage {
            get {
                // Each level adds 10 percent: level 4 gives 140.
                return 100 + firePowerLevel * 10;
            }
        }

        public void Save() {
            StorageUtility.Save(this, kStorageKey);
        }
        
        public static void Load() {
            instance = StorageUtility.Load<WeaponProfile>(kStorageKey);
            if (instance == null) {
                instance = new WeaponProfile();
                instance.Save();
            }
        }

        public static void Delete() {
            StorageUtility.Delete(kStorageKey);
        }
    }
}
