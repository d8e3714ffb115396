using UnityEngine;

/// This controller reloads the correct theme when it's needed.
/// Any changes to the current theme must be called through this class
/// </summary>
namespace CandyWar
{
    public class ThemeController : MonoBehaviour
    {

        // the theme currently loaded
        GameObject _themeLoaded;

        /// <summary>
        /// The id comes from a random unlocked theme or the active one, and loading is skipped when
        /// it matches the loaded id.
        /// </summary>
        public void Reload()
        {
            // get the id of the theme to load
            string themeId = null;

            ThemeProfile themeProfile = ThemeProfile.instance;
            if (themeProfile.randomEnabled)
            {
                themeId = themeProfile.GetRandomUnlockedThemeId();
                Debug.Log("Random theme: " + themeId);
            }
            else
            {
                themeId = themeProfile.activeThemeId;
            }

            // load the new theme only if it is different from the one currently loaded
            if (SessionStats.instance.loadedThemeId != themeId)
            {
                // The old theme is deactivated and destroyed before the new one is created.
                CleanUp();

                // getting the data from the theme id
                ThemeDefinition newThemeData = UnitySingleton<ThemeDatabase>.instance.GetThemeDataForId(themeId);

				// A null id gets whatever theme the database returns for it, and that theme is
				// unlocked, made active if none is, and saved.
				if (themeId == null) {
					themeProfile.MakeThemeUnlocked (newThemeData.id);
					if (themeProfile.activeThemeId == null) {
						// mark this theme as active since nothing else is
						themeProfile.activeThemeId = newThemeData.id;
					}
					themeProfile.Save ();
				}

                // load the new theme with the correct prefab
                LoadTheme(newThemeData);
            }
        }

        public void CleanUp()
        {
            // frees up memory and finalizes resources by default before loading a new theme
            if (_themeLoaded != null)
            {
                _themeLoaded.SetActive(false);
                Destroy(_themeLoaded);
            }
        }

        // To be called after the current theme is destroyed
        public void LoadTheme(ThemeDefinition themeData)
        {
            _themeLoaded = Instantiate(themeData.prefab, this.transform);

            if (_themeLoaded == null)
            {
                Debug.LogError("Failed to create the object from theme prefab: " + themeData.prefab);
                return;
            }

			// The loaded id is recorded only after the theme is created, so a failed load makes
			// the next Reload try again.
			SessionStats.instance.loadedThemeId = themeData.id;
        }
    }
}
