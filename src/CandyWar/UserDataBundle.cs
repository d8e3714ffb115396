/*
 * Loads and saves the game's profile singletons as one unit and keeps a data-version number in
 * PlayerPrefs. When the stored version matches, LoadAll just loads. After a version change it
 * loads and re-saves the profiles; if that throws, it deletes stored data and loads defaults.
 * After a version change the new version is then recorded, and loaded is set at the end.
 */
using System;
using UnityEngine;

namespace CandyWar {
    public class UserDataBundle {
        private const string kDataVersion                  = "Data_Version";

        public static readonly UserDataBundle instance = new UserDataBundle();
        
        private UserDataBundle() { }
        
        /// <summary>
        /// Set only at the end of LoadAll; UserDataLoader checks it so that the load runs once per
        /// process.
        /// </summary>
        public bool loaded { get; private set; }
        
        public void LoadAll(int currentVersion) {
            if (GetDataVersion() == currentVersion) {
                LoadInternal();
            } else {
                Debug.Log("Data version is changed.");
                try {
                    LoadInternal();
                    // Re-saving writes every loaded profile back in its current shape under the
                    // new version.
                    SaveInternal();
                } catch (Exception ex) {
                    Debug.LogError(ex);
                    // Any failure during load or re-save wipes the stored profiles and loads
                    // defaults. An exception from this second load escapes, leaving the version
                    // unchanged and loaded false.
                    DeleteAll();
                    LoadInternal();
                }
                SetDataVersion(currentVersion);
            }
            loaded = true;
        }
        
        public void DeleteAll() {
            PlayData.Delete();
            WeaponProfile.Delete();
            IncomeProfile.Delete();
            CharacterProfile.Delete();
            ThemeProfile.Delete();
            GameSettings.Delete();
            PetProfile.Delete();
            AdsHistory.Delete();
        }

        private void SaveInternal() {
            PlayData.instance.Save();
            WeaponProfile.instance.Save();
            IncomeProfile.instance.Save();
            CharacterProfile.instance.Save();
            ThemeProfile.instance.Save();
            GameSettings.instance.Save();
            PetProfile.instance.Save();
            AdsHistory.instance.Save();
        }

        private void LoadInternal() {
            PlayData.Load();
            WeaponProfile.Load();
            IncomeProfile.Load();
            CharacterProfile.Load();
            ThemeProfile.Load();
            GameSettings.Load();
            PetProfile.Load();
        }
        
        private int GetDataVersion() {
            return PlayerPrefs.GetInt(kDataVersion, 0);
        }

        private void SetDataVersion(int currentVersion) {
            PlayerPrefs.SetInt(kDataVersion, currentVersion);
            // PlayerPrefs.Save writes the version to disk immediately, rather than waiting for the
            // app to quit.
            PlayerPrefs.Save();
        }
    }
}
