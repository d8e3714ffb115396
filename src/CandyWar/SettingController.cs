/*
 * Drives the sound and vibration toggle buttons. OnEnable sets each button from GameSettings
 * without animation. Each click flips the setting, swaps the background sprite, slides the knob
 * (the button's first child) to x = 45 when on or -45 when off, and saves the settings.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CandyWar {
public class SettingController : MonoBehaviour {

	[SerializeField]
	private Sprite _openBgSprite;

	[SerializeField]
	private Sprite _closeBgSprite;

	[SerializeField]
	private Button _audioBtn;

	[SerializeField]
	private Button _shakeBtn;

	private GoTween _audioBtnTween;
	private GoTween _shakeBtnTween;

	void OnEnable() {
		SetButtonByState(_audioBtn, GameSettings.instance.soundFxOn);
		SetButtonByState(_shakeBtn, GameSettings.instance.vibrationOn);
	}

	public void OnAudioBtnClicked() {
		// Any tween still running is completed first, so the knob reaches its last target before
		// the new slide starts.
		if (_audioBtnTween != null) {
			_audioBtnTween.complete();
			_audioBtnTween = null;
		}
		// Passing the setting by ref requires soundFxOn to be a field, and the flip changes it in
		// place.
		_audioBtnTween = ToggleButton(_audioBtn, ref GameSettings.instance.soundFxOn);
		UnitySingleton<AudioController>.instance.SetSoundOnOff(GameSettings.instance.soundFxOn);
	}

	public void OnShakeBtnClicked() {
		if (_shakeBtnTween != null) {
			_shakeBtnTween.complete();
			_shakeBtnTween = null;
		}

		_shakeBtnTween = ToggleButton(_shakeBtn, ref GameSettings.instance.vibrationOn);
	}

	GoTween ToggleButton(Button btn, ref bool state) {
		state = !state;
		btn.GetComponent<Image>().sprite = state ? _openBgSprite : _closeBgSprite;
		var img = btn.transform.GetChild(0).GetComponent<Image>();
		var pos = state ? new Vector2(45, 0) : new Vector2(-45, 0);
		GameSettings.instance.Save();
		return Go.to(img.rectTransform, 0.2f, new GoTweenConfig().anchoredPosition(pos));
	}

	void SetButtonByState(Button btn, bool state) {
		btn.GetComponent<Image>().sprite = state ? _openBgSprite : _closeBgSprite;
		var img = btn.transform.GetChild(0).GetComponent<Image>();
		var pos = state ? new Vector2(45, 0) : new Vector2(-45, 0);
		img.rectTransform.anchoredPosition = pos;
	}

	void unlockAllThemesAndCharacterForTest() {
		// Marks every theme, character and pet unlocked, saving each profile once after its loop.
		var themes = UnitySingleton<ThemeDatabase>.instance.GetAllThemes();
		foreach (var theme in themes) {
			ThemeProfile.instance.MakeThemeUnlocked(theme.id);
		}
		ThemeProfile.instance.Save();

		var characters = UnitySingleton<CharacterDatabase>.instance.GetAllCharacters();
		foreach (var character in characters) {
			CharacterProfile.instance.MakeCharacterUnlocked(character.id);
		}
		CharacterProfile.instance.Save();

		var pets = UnitySingleton<PetDatabase>.instance.GetAllPets();
		foreach (var pet in pets) {

			PetProfile.instance.MakePetUnlocked(pet.id);
		}
		PetProfile.instance.Save();
	}
}
}
