// Scene 2, the menus' big panels: upgrades (weapon, pets, income) and the store with its grids.
using UnityEngine;
using UnityEngine.UI;
using static CandyWar.Host.SceneKit;

namespace CandyWar.Host
{
    public static partial class GameScene
    {
        /// <summary>
        /// Builds the upgrade screen with its three page panels in the order weapon, pet, income.
        /// That order matters: the tab buttons in BuildMenus call Show with indices 0 to 2, and the
        /// upgrade rows below are placed in panels[0] and panels[2]. The returned controller is
        /// then given the arrow guide by the caller.
        /// </summary>
        static UpgradeController BuildUpgrade(Transform ui, GameObject startGameTip, GameObject petTrialLabel, PageButtonsAnimation page)
        {
            var go = UI("Upgrade", ui, false);
            var upgrade = Add<UpgradeController>(go);
            var body = UI("Body", go.transform);
            // The animation moves Body, not the root, and its ended position is (0, -900). The
            // start-game tip under the main menu's Play button is passed in so this controller
            // holds it too.
            var anim = MenuAnim<UpgradeAnimationController>(go).Set("_animationPanel", body.transform)
                .Set("_animationPanelEndedPosition", new Vector2(0f, -900f)).Set("_startGameTip", startGameTip);
            var panels = new[] { UI("WeaponPanel", body.transform), UI("PetPanel", body.transform, false), UI("IncomePanel", body.transform, false) };
            upgrade.Set("_upgradePanels", panels).Set("_petTrialLabel", petTrialLabel).Set("_upgradeAnimationController", anim);
            // Each field prefix becomes four field names on the controller. For "fireRate" these
            // are fireRateButton, fireRateAdsButton, fireRateText and fireRatePriceText, so each
            // prefix must match the controller's field names exactly.
            MenuUpgrade(upgrade, panels[0], "fireRate", "FireRate");
            MenuUpgrade(upgrade, panels[0], "firePower", "FirePower");
            MenuUpgrade(upgrade, panels[2], "gem", "Gem");
            MenuUpgrade(upgrade, panels[2], "offlineIncome", "OfflineIncome");

            // Pets: one select button each, in the database's order, and the active pet's two abilities.
            var pets = (PetDefinition[])Get(Object.FindObjectOfType<PetDatabase>(), "_petDefinitions");
            // The five arrays run in parallel. Entry i of each belongs to pets[i]'s select button,
            // so they keep the database's length and order. An empty definitions array leaves them
            // all empty and builds no select buttons.
            var petIcons = new Image[pets.Length];
            var shadows = new Image[pets.Length];
            var trials = new GameObject[pets.Length];
            var adIcons = new GameObject[pets.Length];
            var selects = new Button[pets.Length];
            for (int i = 0; i < pets.Length; i++)
            {
                // Each select button is named from the pet's id, and its click passes that id to
                // OnPetChange. For example, a pet whose id is 3 gives a button named Pet3 that
                // calls OnPetChange with 3.
                selects[i] = Btn("Pet" + pets[i].id, panels[1].transform, upgrade, "OnPetChange", pets[i].id);
                petIcons[i] = Add<Image>(UI("Icon", selects[i].transform));
                shadows[i] = Add<Image>(UI("Shadow", selects[i].transform));
                trials[i] = Localized("TrialLabel", selects[i].transform, "Trial").gameObject;
                adIcons[i] = Add<Image>(UI("AdIcon", selects[i].transform)).gameObject;
            }
            upgrade.Set("_petIcons", petIcons).Set("_petShadows", shadows).Set("_petTrailLabels", trials).Set("_petAdIcons", adIcons).Set("_petSelectBtns", selects);
            // The loop runs for n = 1 and n = 2 and builds the field names from n. For n = 2 it
            // sets _petUpgrade2Button, petPriceText2, _petLabel2, petText2 and
            // _petOption2MaxButton. The price text sits inside the button, while the label, text
            // and max mark sit on the pet panel.
            for (int n = 1; n <= 2; n++)
            {
                var button = Btn("PetUpgrade" + n, panels[1].transform);
                upgrade.Set("_petUpgrade" + n + "Button", button).Set("petPriceText" + n, Label("Price", button.transform))
                    .Set("_petLabel" + n, Add<Image>(UI("PetLabel" + n, panels[1].transform)))
                    .Set("petText" + n, Label("PetText" + n, panels[1].transform))
                    .Set("_petOption" + n + "MaxButton", Localized("PetMax" + n, panels[1].transform, "Max").gameObject);
            }

            // The close button's calls are added to onClick in this order, and UnityEvent invokes
            // them in that order. Closing runs the animation's Out, resets the page buttons,
            // reactivates the main menu, then calls CheckAndShowUnlockSuccessPanel.
            var close = Btn("UpgradeClose", body.transform, anim, "Out");
            Wire(close.onClick, page, "Reset");
            Wire(close.onClick, mainMenu.gameObject, "SetActive", true);
            Wire(close.onClick, upgrade, "CheckAndShowUnlockSuccessPanel");
            // Returns what Fill gives back for the controller. BuildMenus then treats this as the
            // UpgradeController and looks up its UpgradeAnimationController on the same object.
            return upgrade.Fill();
        }

        /// <summary>One upgrade: its title, value text, buy button with the price, and video button.</summary>
        static void MenuUpgrade(UpgradeController upgrade, GameObject panel, string field, string name)
        {
            // The title's localization key is the upgrade name plus "Title", for example
            // "GemTitle". The price label is placed inside the buy button rather than on the
            // panel.
            Localized(name + "Title", panel.transform, name + "Title");
            var button = Btn(name, panel.transform);
            var video = Btn(name + "Video", panel.transform);
            // The video button is deactivated at build time, so it starts hidden until something
            // activates it.
            video.gameObject.SetActive(false);
            upgrade.Set(field + "Button", button).Set(field + "AdsButton", video)
                .Set(field + "Text", Label(name + "Text", panel.transform)).Set(field + "PriceText", Label("Price", button.transform));
        }

        /// <summary>
        /// Builds the store: two tabs, one scroll list per kind, the unlock-condition popup, and
        /// the back button that returns to the main menu. The main menu must already be assigned,
        /// because the back button passes its GameObject.
        /// </summary>
        static StoreController BuildStore(Transform ui)
        {
            var go = UI("Store", ui, false);
            var store = Add<StoreController>(go);
            var anim = MenuAnim<BaseAnimationController>(go);
            Localized("Caption", Btn("CharactersTab", go.transform, store, "ShowCharacterPanel").transform, "Characters");
            Localized("Caption", Btn("ThemesTab", go.transform, store, "ShowThemePanel").transform, "Themes");
            // These are the background colours handed to the store for the two kinds. RGB (1, 0.8,
            // 0.9) is a light pink for characters, and (0.8, 0.9, 1) is a light blue for themes.
            store.Set("_characterBgColor", new Color(1f, 0.8f, 0.9f)).Set("_themeBgColor", new Color(0.8f, 0.9f, 1f));
            // The same steps run for both kinds, and the kind forms every name. For "Theme" the
            // fields are _themePanel, _themeItem and _randomThemeItem, and the random cell calls
            // OnThemeRandomSelected. Only the character panel passes true as the third argument.
            foreach (var kind in new[] { "Character", "Theme" })
            {
                // Panel/Scroll/Viewport/Content holds the random item in cell 0 and the item template.
                var panel = UI(kind + "Panel", go.transform, kind == "Character");
                var scroll = Add<ScrollRect>(UI("Scroll", panel.transform));
                var content = UI("Content", UI("Viewport", scroll.transform).transform);
                // The scroll rect must know its content transform; without this assignment the
                // list would not scroll its cells.
                scroll.content = (RectTransform)content.transform;
                var random = MenuItem<ProductItem>("Random" + kind, content.transform, store);
                Localized("Caption", random.transform, "Random");
                Wire(random.GetComponent<Button>().onClick, store, "On" + kind + "RandomSelected");
                // The template is a CharacterItem or a ThemeItem depending on the kind, held as
                // its ProductItem base. Its click calls the item's own OnClicked. It is
                // deactivated before it is stored as the item template.
                ProductItem template = kind == "Character" ? MenuItem<CharacterItem>(kind + "Item", content.transform, store) : MenuItem<ThemeItem>(kind + "Item", content.transform, store);
                Wire(template.GetComponent<Button>().onClick, template, "OnClicked");
                template.gameObject.SetActive(false);
                store.Set("_" + kind.ToLower() + "Panel", panel).Set("_" + kind.ToLower() + "Item", template.gameObject).Set("_random" + kind + "Item", random);
            }

            // The unlock-condition popup gets its own fade controller before Fill runs, and a back
            // button that calls its Back method.
            var condition = Add<UnlockConditionController>(UI("UnlockCondition", go.transform, false));
            condition.Set("_animationController", MenuAnim<SettingAnimationController>(condition.gameObject)).Fill();
            Btn("UnlockConditionBack", condition.transform, condition, "Back");
            store.Set("_unlockIntroduceController", condition);
            // The store's restart event is given a persistent call to restartEvent's Raise.
            // BuildWorld makes that same event call the game manager's Reset through Listen.
            On(store, "_uiRestartGameEvent", restartEvent, "Raise");
            // Back plays the store's Out with the main menu's GameObject as the argument. This
            // matches how the Play and Store buttons pass the level info object and the store
            // object to the menu's Out.
            Btn("StoreBack", go.transform, anim, "Out", mainMenu.gameObject);
            return store.Fill();
        }

        /// <summary>A store cell: a button with its background, icon (on a shadow), selection mark,
        /// unlock progress, lock and red point; it pulses while selected.</summary>
        static T MenuItem<T>(string name, Transform content, StoreController store) where T : ProductItem
        {
            // The item component is added to the button's own GameObject, so GetComponent<Button>
            // in BuildStore finds the button on the item.
            var button = Btn(name, content);
            var item = Add<T>(button.gameObject);
            item.storeController = store;
            var selected = Add<Image>(UI("Selected", button.transform, false));
            Label("Mark", selected.transform, "✓");
            var progress = Add<Slider>(UI("UnlockProgress", button.transform, false));
            var lockImage = Add<Image>(UI("Lock", button.transform, false));
            Localized("LockText", lockImage.transform, "Locked");
            var redPoint = Label("RedPoint", button.transform, "●").gameObject;
            redPoint.SetActive(false);
            // The scale tween is added disabled, so no cell pulses at build time.
            var scale = Add<GoTweenLocalScaleAnimation>(button.gameObject);
            scale.enabled = false;
            // Icon is nested under Shadow, so the icon draws over its shadow. Yellow and white are
            // handed over as the selected and unselected colours.
            item.Set("_background", Add<Image>(UI("Background", button.transform)))
                .Set("_icon1", Add<Image>(UI("Icon", UI("Shadow", button.transform).transform)))
                .Set("_selected", selected).Set("_unlockProgressSlider", progress).Set("_lockImage", lockImage)
                .Set("_redPoint", redPoint).Set("_scaleAnimation", scale)
                .Set("_selectColor", Color.yellow).Set("_unSelectColor", Color.white);
            return item;
        }
    }
}
