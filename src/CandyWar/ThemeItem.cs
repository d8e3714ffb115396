/*
 * A store cell for one theme. Init shows the locked or unlocked icon, fills the unlock progress
 * for locked themes, and shows a red dot while the theme is marked as newly unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CandyWar {
    public class ThemeItem : ProductItem {
        [HideInInspector] public ThemeDefinition theme;

        public override void Init(object data) {
            base.Init(data);
            theme = (ThemeDefinition)data;

            if (ThemeProfile.instance.IsThemeUnlocked(theme.id)) {
                _icon1.sprite = theme.unlockIcon;
                Unlock();
            }
            else {
                _icon1.sprite = theme.lockIcon;
                RefreshUnlockProgress();
                Lock();
            }

            if (ThemeProfile.instance.IsThemeNewUnlocked(theme.id)) {
                _redPoint.SetActive(true);
            }
            else {
                _redPoint.SetActive(false);
            }
        }

        protected override void RefreshUnlockProgress() {
            // Fraction of the unlock goal reached; for example, a stat of 25 with unlockValue 100
            // gives 0.25. Multiplying by 1.0f makes the divisor a float.
            _unlockProgressSlider.value = UnlockStats.instance.GetCurrentValue(theme.unlockStats) / (theme.unlockValue * 1.0f);
        }

        /// <summary>
        /// Switches to the unlocked icon after the base unlock handling.
        /// </summary>
        public override void Unlock() {
            base.Unlock();
            _icon1.sprite = theme.unlockIcon;
        }
    }
}
