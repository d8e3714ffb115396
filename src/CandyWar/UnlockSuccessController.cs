/*
 * Shows one popup per newly unlocked character, theme or pet, queued in that order. Show asks each
 * profile for ids to unlock, queues them and shows the first; if the queue is empty, it just
 * deactivates the object. Each popup hides after _nextTime seconds or when Hide is called. The
 * out-animation's finish callback then shows the next queued entry. After the last popup, the
 * three profiles are saved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace CandyWar {
    public class UnlockSuccessController : MonoBehaviour {
        private struct UnlockInfo {
            public UnlockType unlockType;
            public string id;
        }

        /// <summary>
        /// Seconds each popup stays up before it hides itself.
        /// </summary>
        [SerializeField] private float _nextTime = 5;

        [SerializeField] private Text _title;
        [SerializeField] private Image _icon;
        [SerializeField] private Image _characterBg;
        [SerializeField] private Image _themeBg;
        [SerializeField] private Image _shadowBg;
        [SerializeField] private SettingAnimationController _animationController;
        [SerializeField] private Text conditionText;
        [SerializeField] private AudioClip _unlockAudioClip; //解锁音效。

        [SerializeField] private UnityEvent _reloadPetEvent;

        private float _timer;
        private List<UnlockInfo> _unlockInfos = new List<UnlockInfo>();

        // 弹出解锁信息。
        public void Show() {
            // Hide is ignored until _timer. With the default of 5, the first popup cannot be
            // dismissed for 4 seconds, and the timer coroutine firing at 5 seconds passes the
            // check. The value is set only here, so later popups in the batch are not held back.
            _timer = Time.time + _nextTime - 1;
            _unlockInfos.Clear();

            // 角色
            var characters = CharacterProfile.instance.CheckForCharactersToUnlock();
            CacheUnlockInfo(characters, UnlockType.Character);
            // 主题
            var themes = ThemeProfile.instance.CheckForThemesToUnlock();
            CacheUnlockInfo(themes, UnlockType.Theme);
            // 宠物
            var pets = PetProfile.instance.CheckForPetsToUnlock();
            CacheUnlockInfo(pets, UnlockType.Pet);

            if (_unlockInfos.Count == 0) {
                gameObject.SetActive(false);
                return;
            }
            CheckAndShowUnlockInfo();
        }

        // 缓存解锁信息
        private void CacheUnlockInfo(List<String> ids, UnlockType unlockType) {
            foreach (var id in ids) {
                var info = new UnlockInfo();
                info.unlockType = unlockType;
                info.id = id;
                _unlockInfos.Add(info);
            }
        }

        /// <summary>
        /// Takes the front entry. Remove drops the first equal struct, which is that same index-0
        /// entry.
        /// </summary>
        private void CheckAndShowUnlockInfo() {
            var info = _unlockInfos[0];
            _unlockInfos.Remove(info);
            ShowUnlockInfo(info);
        }

        private void ShowUnlockInfo(UnlockInfo info) {
            var text = "";

            // The same widgets serve all three unlock types, so offsets, scale and visibility are
            // reset before each popup.
            _characterBg.gameObject.SetActive(false);
            _themeBg.gameObject.SetActive(false);
            _icon.transform.localScale = Vector3.one;
            _shadowBg.rectTransform.anchoredPosition = new Vector2(0, -106);
            conditionText.gameObject.SetActive(true);

            if (info.unlockType == UnlockType.Character) {
                var characterData = CharacterDatabase.instance.GetCharacterDataForId(info.id);
                _icon.sprite = characterData.unlockIcon;

                _characterBg.gameObject.SetActive(true);
                _title.text = LocalizationManager.instance.GetText("NewCharacter");

                text = string.Format(LocalizationManager.instance.GetText(characterData.unlockStats), characterData.unlockValue);

                // Character names containing "_dog" or "prince" use a lower shadow, and "prince"
                // characters also hide the condition text.
                if (characterData.name.Contains("_dog") || characterData.name.Contains("prince")) {
                    _shadowBg.rectTransform.anchoredPosition = new Vector2(0, -138);
                }
                if (characterData.name.Contains("prince")) {
                    conditionText.gameObject.SetActive(false);
                }
            }
            else if (info.unlockType == UnlockType.Theme) {
                var themeData = ThemeDatabase.instance.GetThemeDataForId(info.id);
                _icon.sprite = themeData.unlockIcon;

                _themeBg.gameObject.SetActive(true);
                _title.text = LocalizationManager.instance.GetText("NewTheme");

                text = string.Format(LocalizationManager.instance.GetText(themeData.unlockStats), themeData.unlockValue);
            }
            else if (info.unlockType == UnlockType.Pet) {
                var petData = PetDatabase.instance.GetPetDefinitionById(info.id);
                _icon.sprite = petData.selectedIcon;

                _icon.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);

                _characterBg.gameObject.SetActive(true);
                _title.text = LocalizationManager.instance.GetText("NewPet");

                text = string.Format(LocalizationManager.instance.GetText(petData.unlockStats), petData.unlockValue);

                // A pet popup also makes that pet active and raises the reload event right away,
                // before the profiles are saved.
                PetProfile.instance.activePetId = info.id;
                _reloadPetEvent.Invoke();
            }


            _title.SetNativeSize();
            _icon.SetNativeSize();

            conditionText.text = text;

            _animationController.In();
            AudioController.instance.PlayAudio(_unlockAudioClip);
            // Each popup starts its own timer coroutine, which Hide stops; Hide after _nextTime
            // advances the queue.
            StartCoroutine(waitToShowNextUnlockInfo());
        }

        private IEnumerator waitToShowNextUnlockInfo() {
            yield return new WaitForSeconds(_nextTime);
            Hide();
        }

        public void Hide() {
            if (_timer >= Time.time) {
                return;
            }
            // A dismissed popup's timer must not hide the next one.
            StopAllCoroutines();
            // The callback clears itself before running, so it fires once per Hide. It then shows
            // the next entry or, when the queue is empty, saves the character, theme and pet
            // profiles.
            _animationController.outFinishAction = delegate {
                _animationController.outFinishAction = null;
                if (_unlockInfos.Count > 0) {
                    CheckAndShowUnlockInfo();
                }
                else {
                    CharacterProfile.instance.Save();
                    ThemeProfile.instance.Save();
                    PetProfile.instance.Save();
                }
            };

            _animationController.Out(null);
        }

        private enum UnlockType {
            Character,
            Theme,
            Pet
        }
    }
}
