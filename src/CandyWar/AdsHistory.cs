/*
 * Holds ad-related counters and flags persisted under the "Ads" key. The first access to instance
 * loads it, and if nothing is stored yet it creates a new one and saves it at once.
 */
using System;
using UnityEngine;

namespace CandyWar
{
    [Serializable]
    public class AdsHistory
    {
        static AdsHistory _sInstance;
        public static AdsHistory instance
        {
            get
            {
                if (_sInstance == null)
                {
                    _sInstance = StorageUtility.Load<AdsHistory>(kStorageKey);
                    if (_sInstance == null)
                    {
                        _sInstance = new AdsHistory();
                        _sInstance.Save();
                    }
                }
                return _sInstance;
            }
        }

        public const string kStorageKey = "Ads";
        public int rewardVideoLevelPassed;

        /// <summary>
        /// Marked NonSerialized, so serializers that honour the attribute leave it out of the saved
        /// data.
        /// </summary>
        [NonSerialized]
        public int fullScreenVideoCounter = 0;   // 全屏广告计数器
        public int firstTimeStartGame;
        public int firstTimeGamePlayed;
        public int videoAdsTotal;


        /// <summary>
        /// Runs action once across sessions. The flag is set and saved only after action returns,
        /// so if action throws it runs again next time.
        /// </summary>
        public void DoFirstTimeStartGameAction(Action action)
        {
            if (firstTimeStartGame == 0)
            {
                action.Invoke();
                firstTimeStartGame = 1;
                Save();
            }
        }

        public void Save()
        {
            StorageUtility.Save(this, kStorageKey);
        }

        public static void Delete()
        {
            StorageUtility.Delete(kStorageKey);
        }
    }
}
