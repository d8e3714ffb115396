/*
 * Exposes player progress counters as int or long properties on a singleton created on first use,
 * reading them from PlayData, WeaponProfile, IncomeProfile and AdsHistory on each access.
 * GetCurrentValue finds a counter by member name through reflection, so data can name the stat to
 * check. It returns the value as a long, or -1 when the name is empty, unknown or not of type int
 * or long.
 */
using UnityEngine;
using System.Reflection;
using System;

namespace CandyWar
{
    public class UnlockStats
    {
        private static UnlockStats _instance;

        public static UnlockStats instance
        {
            get {
                // The instance is built on first access and reused after that.
                if (_instance == null) {
                    _instance = new UnlockStats();
                }
                return _instance;
            }
        }

        public int gamePlayed
        {
            get
            {
                return PlayData.instance.gamesPlayed;
            }
        }

        public long highScore
        {
            get
            {
                // Returns 0 when there is no PlayData or no high score recorded yet.
                if (PlayData.instance == null || PlayData.instance.highScore == null)
                {
                    return 0;
                }
                return PlayData.instance.highScore.score;
            }
        }

        public int fireRate
        {
            get
            {
                return WeaponProfile.instance.bulletsPerSecond;
            }
        }

        public int firePower
        {
            get
            {
                return WeaponProfile.instance.firePowerPercentage;
            }
        }

        public int gemLevel
        {
            get
            {
                return IncomeProfile.instance.gemPercentage;
            }
        }

        public long enemyKilledTotal
        {
            get
            {
                return PlayData.instance.enemyKilledTotal;
            }
        }

        public int consecutiveDays
        {
            get
            {
                return PlayData.instance.consecutiveDays;
            }
        }

        public int passedLevel
        {
            get {
                // currentLevel is the level being played, so one less is the number passed; on
                // level 1 this is 0.
                return PlayData.instance.currentLevel - 1;
            }
        }

        public long bossKilledTotal
        {
            get
            {
                return PlayData.instance.bossKilledTotal;
            }
        }

        public long powerupsCollectedTotal
        {
            get
            {
                return PlayData.instance.powerupsCollectedTotal;
            }
        }

        public int videoAdsTotal
        {
            get {
                return AdsHistory.instance.videoAdsTotal;
            }
        }

        public long GetCurrentValue(string fieldOrPropertyName)
        {
            if (string.IsNullOrEmpty(fieldOrPropertyName))
            {
                return -1;
            }

            // Reflection here matches public members by exact, case-sensitive name; every counter
            // in this class is a property, so lookups reach the property branch.
            FieldInfo fieldInfo = instance.GetType().GetField(fieldOrPropertyName); 
            if (fieldInfo != null)
            {
                object value = fieldInfo.GetValue(instance);
                // GetType on a boxed int returns typeof(int), so only int and long values pass;
                // any other type falls through.
                Type type = value.GetType();
                if (type.Equals(typeof(int)) || type.Equals(typeof(long)))
                {
                    // Convert.ChangeType turns a boxed int such as 42 into a boxed long first,
                    // because unboxing a boxed int straight to long would throw.
                    return (long)Convert.ChangeType(value, typeof(long));
                }
            }

            // The property lookup runs when no field matched or the field held neither an int nor
            // a long.
            PropertyInfo propertyInfo = instance.GetType().GetProperty(fieldOrPropertyName);
            if (propertyInfo != null)
            {
                object value = propertyInfo.GetValue(instance, null);
                Type type = value.GetType();
                if (type.Equals(typeof(int)) || type.Equals(typeof(long)))
                {
                    return (long)Convert.ChangeType(value, typeof(long));
                }
            }

            // Reached for any name that matches no public int or long member.
            Debug.LogError("not support this field or property, " + fieldOrPropertyName);
            return -1;
        }
    }
}
