/*
 * Sets up one character entry in the store list: Init takes a character definition, picks the
 * locked or unlocked icon from the player's character profile, and shows unlock progress when the
 * character is locked. It also shows the red point for newly unlocked characters and moves dog and
 * prince icons and their shadows.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CandyWar {
public class CharacterItem : ProductItem {

    [HideInInspector]
    public CharacterDefinition character;

    [SerializeField]
    private float _dogIconAnchorPositionY = 137;

    [SerializeField]
    private float _dogShadowAnchorPositionY = -117;

    public override void Init(object data) {
        base.Init(data);
        // Throws InvalidCastException if the data is not a character definition; base.Init has
        // already stored it.
        character = (CharacterDefinition)data;

        if (CharacterProfile.instance.IsCharacterUnlocked(character.id)) {
            _icon1.sprite = character.unlockIcon;
            Unlock();
        } else {
            _icon1.sprite = character.lockIcon;
            RefreshUnlockProgress();
            Lock();
        }
        _icon1.SetNativeSize();
        // Matches on the asset name, so any character whose name contains "_dog" or "prince" is
        // moved to the serialized y values; the icon's parent holds the shadow.
        if (character.name.Contains("_dog")||character.name.Contains("prince")) {
            RectTransform rShadow = _icon1.rectTransform.parent.transform as RectTransform;
            var anchoredPos = rShadow.anchoredPosition;
            anchoredPos.y = _dogShadowAnchorPositionY;
            rShadow.anchoredPosition = anchoredPos;
            anchoredPos = _icon1.rectTransform.anchoredPosition;
            anchoredPos.y = _dogIconAnchorPositionY;
            _icon1.rectTransform.anchoredPosition = anchoredPos;
        }

        if (character.name.Contains("prince")) {
            // This runs after Lock, so a locked prince still shows no lock image.
            _lockImage.gameObject.SetActive(false);
        }

        if (CharacterProfile.instance.IsCharacterNewUnlocked(character.id)) {
            _redPoint.SetActive(true);
        } else {
            _redPoint.SetActive(false);
        }
    }



    protected override void RefreshUnlockProgress()
    {
        // Multiplying by 1f makes the division floating point, so 3 of 10 puts the slider at 0.3.
        var value =(UnlockStats.instance.GetCurrentValue(character.unlockStats)/ (character.unlockValue * 1f));
        _unlockProgressSlider.value = value;
    }

    public override void Unlock()
    {
        base.Unlock();
        _icon1.sprite = character.unlockIcon;
    }
}
}
