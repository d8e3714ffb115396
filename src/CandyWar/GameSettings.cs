/*
 * Stores the player's sound, music and vibration switches under the "Settings" key. Load must run
 * before instance is read; when nothing is stored, it saves a new profile with every switch on.
 */
using System;
using UnityEngine;

namespace CandyWar
{
    [Serializable]
    public class GameSettings
    {
        const string kStorageKey = "Settings";

        public Boolean soundFxOn = true;
        public Boolean musicOn = true;
        public Boolean vibrationOn = true;

        public Boolean isVibrationAvailable = true;


        public static GameSettings instance { get; private set; }


        #region Static members          

        public void Save()
        {
            StorageUtility.Save(this, kStorageKey);
        }

        public static void Load()
        {
            instance = StorageUtility.Load<GameSettings>(kStorageKey);

            if (instance == null)
            {
                instance = new GameSettings();
                instance.Save();
            }
        }

        /// <summary>
        /// Removes only the stored entry; the instance in memory stays as it is.
        /// </summary>
        public static void Delete()
        {
            StorageUtility.Delete(kStorageKey);
        }

        #endregion
    }
}
