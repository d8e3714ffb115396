/*
 * A popup that explains how to unlock a store item. Show plays the in-animation and fills the
 * condition text, and Back plays the out-animation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace CandyWar {
    public class UnlockConditionController : MonoBehaviour {
        [SerializeField] private Text _conditionText;
        [SerializeField] private BaseAnimationController _animationController;

        public void Show(ProductItem item) {
            _animationController.In();
            var text = "";
            // Exact type check: anything other than a CharacterItem is cast to ThemeItem.
            if (item.GetType() == typeof(CharacterItem)) {
                var characterItem = (CharacterItem)item;
                // The stat key selects a localized format string, and unlockValue fills its {0}
                // placeholder.
                text = string.Format(LocalizationManager.instance.GetText(characterItem.character.unlockStats), characterItem.character.unlockValue);
            }
            else {
                var themeItem = (ThemeItem)item;
                text = string.Format(LocalizationManager.instance.GetText(themeItem.theme.unlockStats), themeItem.theme.unlockValue);
            }
            _conditionText.text = text;
        }

        public void Back() {
            _animationController.Out(null);
        }
    }
}
