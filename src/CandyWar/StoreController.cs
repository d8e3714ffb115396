/*
 * Runs the store screen, where the player picks a character and a theme or turns on random
 * selection for either. Each time the screen is enabled, it records the current profile choices
 * and builds the character grid. The theme grid is built the first time its tab is opened. Item
 * clicks go through OnItemClicked, which either changes the selection in the matching profile or
 * opens the unlock-condition popup for a locked item. On disable, the cloned items are destroyed.
 * Any profile whose choice or random flag differs from the recorded one is saved, and then the
 * restart event is raised.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace CandyWar {
    public class StoreController : MonoBehaviour {
        [SerializeField] private Image _bgImage;
        [SerializeField] private Image _tabBgImage;
        [SerializeField] private Sprite _tabCharacterSprite;
        [SerializeField] private Sprite _tabThemeSprite;
        [SerializeField] private GameObject _characterPanel;
        /// <summary>
        /// Template for character cells; its anchored position is the grid origin, and clones are
        /// placed under its parent.
        /// </summary>
        [SerializeField] private GameObject _characterItem;
        [SerializeField] private GameObject _themePanel;
        /// <summary>
        /// Template for theme cells, used the same way as the character template.
        /// </summary>
        [SerializeField] private GameObject _themeItem;
        [SerializeField] private UnlockConditionController _unlockIntroduceController;
        [SerializeField] private Text _unlockCountText;
        [SerializeField] private Color _characterBgColor;
        [SerializeField] private Color _themeBgColor;
        [SerializeField] private ProductItem _randomThemeItem;
        [SerializeField] private ProductItem _randomCharacterItem;
        [SerializeField] private UnityEvent _uiRestartGameEvent;
        /// <summary>
        /// Column spacing and row spacing of the grid, in anchored units.
        /// </summary>
        [SerializeField] private float _width = 330;
        [SerializeField] private float _height = 440;
        /// <summary>
        /// Anchored y at or below which the selected cell is shown by scrolling to the bottom; see
        /// FocusToSelected.
        /// </summary>
        [SerializeField] private float _characterReachBottom = -170f;
        [SerializeField] private float _themeReachBottom = 200f;

        /// <summary>
        /// Selected entry on each tab; this may be the random item rather than a grid cell.
        /// </summary>
        private ProductItem _currentCharacterItem;
        private ProductItem _currentThemeItem;
        /// <summary>
        /// Clones created by the panel builders; an empty list means that tab still has to be built
        /// in this enable.
        /// </summary>
        private List<GameObject> _characterItems;
        private List<GameObject> _themeItems;
        /// <summary>
        /// Profile values captured in OnEnable and compared in OnDisable to decide whether to save
        /// and restart.
        /// </summary>
        private string _activeCharacterIdOnEnable;
        private string _activeThemeIdOnEnable;
        private bool _randomCharacterOnEnable;
        private bool _randomThemeOnEnable;

        /// <summary>
        /// Unity calls Awake before the first OnEnable, so the lists exist before
        /// ShowCharacterPanel fills them.
        /// </summary>
        private void Awake() {
            _characterItems = new List<GameObject>();
            _themeItems = new List<GameObject>();
        }

        /// <summary>
        /// Start runs after the first OnEnable, so _currentCharacterItem has already been set by
        /// ShowCharacterPanel; this repeats its scroll focus once.
        /// </summary>
        private void Start() {
            FocusToSelected(_currentCharacterItem.gameObject, _characterReachBottom);
        }

        private void OnEnable() {
            _activeCharacterIdOnEnable = CharacterProfile.instance.activeCharacterId;
            _activeThemeIdOnEnable = ThemeProfile.instance.activeThemeId;
            _randomCharacterOnEnable = CharacterProfile.instance.randomEnabled;
            _randomThemeOnEnable = ThemeProfile.instance.randomEnabled;

            ShowCharacterPanel();
        }

        /// <summary>
        /// Destroying the clones makes the next OnEnable rebuild the grids from current profile
        /// data.
        /// </summary>
        private void OnDisable() {
            foreach (var item in _characterItems) {
                Destroy(item);
            }
            _characterItems.Clear();
            foreach (var item in _themeItems) {
                Destroy(item);
            }
            _themeItems.Clear();

            // A profile is saved only when its active id or random flag differs from the OnEnable
            // snapshot, so switching back to the original choice counts as no change.
            var changed = false;
            if (_activeCharacterIdOnEnable != CharacterProfile.instance.activeCharacterId || _randomCharacterOnEnable != CharacterProfile.instance.randomEnabled) {
                CharacterProfile.instance.Save();
                changed = true;
            }
            if (_activeThemeIdOnEnable != ThemeProfile.instance.activeThemeId || _randomThemeOnEnable != ThemeProfile.instance.randomEnabled) {
                ThemeProfile.instance.Save();
                changed = true;
            }
            // A single restart is raised even if both profiles changed.
            if (changed) {
                _uiRestartGameEvent.Invoke();
            }
        }

        /// <summary>
        /// Swaps the tab visuals on every call but builds the grid only once per enable; later
        /// calls keep the existing cells and selection.
        /// </summary>
        public void ShowCharacterPanel() {
            _bgImage.color = _characterBgColor;
            _tabBgImage.sprite = _tabCharacterSprite;
            _themePanel.SetActive(false);
            _characterPanel.SetActive(true);

            if (_characterItems.Count > 0) {
                return;
            }

            var activeId = CharacterProfile.instance.activeCharacterId;
            var characters = CharacterDatabase.instance.GetAllCharacters();

            // When random is on, the random item becomes the selection and the matching grid cell
            // stays unselected.
            var selectedItem = CreateCharacterPanel(_characterItem, characters, activeId, _characterItems);
            if (CharacterProfile.instance.randomEnabled) {
                OnCharacterRandomSelected();
            }
            else {
                ChangeSelectedItem(ref _currentCharacterItem, selectedItem);
            }

            // Unlocked characters over all characters, counted the same way as the themes on the
            // theme tab.
            SetUnlockCount(CharacterProfile.instance.GetUnlockedCount(), characters.Length);

            FocusToSelected(_currentCharacterItem.gameObject, _characterReachBottom);
        }

        /// <summary>
        /// Mirrors ShowCharacterPanel for themes; the first call in each enable builds the theme
        /// grid.
        /// </summary>
        public void ShowThemePanel() {
            _bgImage.color = _themeBgColor;
            _tabBgImage.sprite = _tabThemeSprite;
            _themePanel.SetActive(true);
            _characterPanel.SetActive(false);

            if (_themeItems.Count > 0) {
                return;
            }

            var activeId = ThemeProfile.instance.activeThemeId;
            var themes = ThemeDatabase.instance.GetAllThemes();

            var selectedItem = CreateThemePanel(_themeItem, themes, activeId, _themeItems);
            if (ThemeProfile.instance.randomEnabled) {
                OnThemeRandomSelected();
            }
            else {
                ChangeSelectedItem(ref _currentThemeItem, selectedItem);
            }

            SetUnlockCount(ThemeProfile.instance.GetUnlockedCount(), themes.Length);

            FocusToSelected(_currentThemeItem.gameObject, _themeReachBottom);
        }

        /// <summary>
        /// Clones the template once per definition, in array order, and adds each clone to items.
        /// Returns the cell whose id equals activeId, or null if none matches.
        /// </summary>
        private ProductItem CreateCharacterPanel(GameObject item, CharacterDefinition[] data, string activeId, List<GameObject> items) {
            CharacterItem selectedItem = null;

            var rect2d = item.GetComponent<RectTransform>();
            var xStartPoistion = rect2d.anchoredPosition.x;
            var yStartPosition = rect2d.anchoredPosition.y;

            for (int i = 0; i < data.Length; i++) {
                var position = GetAnchorPositionByIndex(i, xStartPoistion, yStartPosition);
                var newItem = CreateOneItem<CharacterItem>(item, position, data[i]);
                if (activeId == newItem.character.id) {
                    selectedItem = newItem;
                }
                items.Add(newItem.gameObject);
            }
            return selectedItem;
        }

        /// <summary>
        /// Same as CreateCharacterPanel, for theme definitions.
        /// </summary>
        private ProductItem CreateThemePanel(GameObject item, ThemeDefinition[] data, string activeId, List<GameObject> items) {
            ThemeItem selectedItem = null;

            var rect2d = item.GetComponent<RectTransform>();
            var xStartPoistion = rect2d.anchoredPosition.x;
            var yStartPosition = rect2d.anchoredPosition.y;

            for (int i = 0; i < data.Length; i++) {
                var position = GetAnchorPositionByIndex(i, xStartPoistion, yStartPosition);
                var newItem = CreateOneItem<ThemeItem>(item, position, data[i]);
                if (activeId == newItem.theme.id) {
                    selectedItem = newItem;
                }
                items.Add(newItem.gameObject);
            }
            return selectedItem;
        }

        /// <summary>
        /// Maps an item index to a three-column grid, shifted one slot so that the first cell lands
        /// in column 1 of row 0. With width 330 and height 440: i=0 becomes 1, row 0 column 1,
        /// giving (x+330, y). i=2 becomes 3, row 1 column 0, giving (x, y-440). i=4 becomes 5, row
        /// 1 column 2, giving (x+660, y-440).
        /// </summary>
        private Vector2 GetAnchorPositionByIndex(int i, float xStartPoistion, float yStartPosition) {
            i++;
            var columnCount = 3;
            var rowIndex = i / columnCount;
            var columnIndex = i % columnCount;
            return new Vector3(xStartPoistion + columnIndex * _width, yStartPosition - rowIndex * _height);
        }

        /// <summary>
        /// Clones the template and parents the clone beside it without keeping world position. It
        /// then sets the anchored position directly, since the position given to Instantiate is in
        /// world space. The clone is activated so it shows even when the template is inactive, and
        /// its T component is initialised with data.
        /// </summary>
        private T CreateOneItem<T>(GameObject item, Vector2 anchorPosition, object data) where T : ProductItem {
            var newObj = Instantiate(item, anchorPosition, Quaternion.identity);
            newObj.SetActive(true);
            var rect2d = newObj.GetComponent<RectTransform>();
            newObj.transform.SetParent(item.transform.parent, false);
            rect2d.anchoredPosition = anchorPosition;

            var controller = newObj.GetComponent<T>();
            controller.Init(data);
            return controller;
        }

        /// <summary>
        /// Dispatches on the exact runtime type: anything that is not exactly a CharacterItem is
        /// handled as a ThemeItem.
        /// </summary>
        public void OnItemClicked(ProductItem item) {
            if (item.GetType() == typeof(CharacterItem)) {
                onCharacterClicked(item as CharacterItem);
            }
            else {
                onThemeClicked(item as ThemeItem);
            }
        }

        // 点击角色
        private void onCharacterClicked(CharacterItem item) {
            // 解锁后再点击当前的皮肤。
            if (item == _currentCharacterItem) {
                // Clicking the current cell again does nothing when it is unlocked. A current but
                // locked cell falls through and shows its unlock conditions.
                var data = (CharacterDefinition)item.data;
                if (CharacterProfile.instance.IsCharacterUnlocked(data.id)) {
                    return;
                }
            }

            // An unlocked cell becomes the selection, turns random off and becomes the active
            // character id.
            if (CharacterProfile.instance.IsCharacterUnlocked(item.character.id)) {
                ChangeSelectedItem(ref _currentCharacterItem, item);
                _randomCharacterItem.UnSelected();
                CharacterProfile.instance.randomEnabled = false;

                if (CharacterProfile.instance.activeCharacterId != item.character.id) {
                    CharacterProfile.instance.activeCharacterId = item.character.id;
                }
            }
            else {
                // Locked characters whose name contains "prince" open no unlock popup.
                if (!item.character.name.Contains("prince")) {
                    ShowUnlockPanel(item);
                }
            }

            // The new-unlock mark is cleared on any click of that character, locked or not, once
            // the profile reports it as new.
            if (CharacterProfile.instance.IsCharacterNewUnlocked(item.character.id)) {
                CharacterProfile.instance.NewUnlockCharacterDone(item.character.id);
            }
        }

        // 点击主题
        private void onThemeClicked(ThemeItem item) {
            // 解锁后再点击当前的主题。
            if (item == _currentThemeItem) {
                var data = (ThemeDefinition)item.data;
                if (ThemeProfile.instance.IsThemeUnlocked(data.id)) {
                    return;
                }
            }

            // Same flow as for characters, except that every locked theme shows its unlock popup.
            if (ThemeProfile.instance.IsThemeUnlocked(item.theme.id)) {
                ChangeSelectedItem(ref _currentThemeItem, item);
                _randomThemeItem.UnSelected();
                ThemeProfile.instance.randomEnabled = false;

                if (ThemeProfile.instance.activeThemeId != item.theme.id) {
                    ThemeProfile.instance.activeThemeId = item.theme.id;
                }
            }
            else {
                ShowUnlockPanel(item);
            }

            if (ThemeProfile.instance.IsThemeNewUnlocked(item.theme.id)) {
                ThemeProfile.instance.NewUnlockThemeDone(item.theme.id);
            }
        }

        private void ShowUnlockPanel(ProductItem item) {
            _unlockIntroduceController.Show(item);
        }

        // 点击某个item，设置为当前选中的。
        private void ChangeSelectedItem(ref ProductItem currentItem, ProductItem nextItem) {
            // Either side may be null: a null current item just selects the next one, and a null
            // next item just clears the selection.
            if (currentItem != null) {
                currentItem.UnSelected();
            }
            if (nextItem != null) {
                nextItem.Selected();
            }
            currentItem = nextItem;
        }

        /// <summary>
        /// Makes the random item the current selection, so that a later cell click unselects it
        /// through ChangeSelectedItem. Only the profile flag is set; the active id is left as it
        /// was.
        /// </summary>
        public void OnCharacterRandomSelected() {
            if (_currentCharacterItem != null) {
                _currentCharacterItem.UnSelected();
                _currentCharacterItem = null;
            }
            _randomCharacterItem.Selected();
            _currentCharacterItem = _randomCharacterItem;

            CharacterProfile.instance.randomEnabled = true;
        }

        /// <summary>
        /// Theme counterpart of OnCharacterRandomSelected.
        /// </summary>
        public void OnThemeRandomSelected() {
            if (_currentThemeItem != null) {
                _currentThemeItem.UnSelected();
                _currentThemeItem = null;
            }
            _randomThemeItem.Selected();
            _currentThemeItem = _randomThemeItem;

            ThemeProfile.instance.randomEnabled = true;
        }

        /// <summary>
        /// Shows the count as unlocked/total; for example, 3 of 10 becomes "3/10".
        /// </summary>
        private void SetUnlockCount(int unlock, int total) {
            _unlockCountText.text = string.Format("{0}/{1}", unlock, total);
        }

        // 定位皮肤布局：先滚动到顶部，选中项位置不高于 reachBottom 时停靠在底部。
        private void FocusToSelected(GameObject selected, float reachBottom) {
            // The ScrollRect sits three levels above the cell's own transform.
            var scroll = selected.transform.parent.parent.parent.GetComponent<ScrollRect>();
            // (0,1) is the top-left end of the scroll range.
            scroll.normalizedPosition = new Vector2(0, 1);

            var position = selected.GetComponent<RectTransform>().anchoredPosition;
            // Example: with _characterReachBottom at -170, a cell anchored at y -510 scrolls to
            // the bottom (normalized y 0), while a cell at y 0 stays at the top. The x value keeps
            // what was set above.
            if (position.y <= reachBottom) {
                position = scroll.normalizedPosition;
                position.y = 0;
                scroll.normalizedPosition = position;
            }
        }
    }
}
