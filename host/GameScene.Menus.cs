// Scene 2, the menus between levels: main menu, gem bar, message bar, audio, offline income,
// unlock popups, settings and the first-time guide (upgrades and store: GameScene.Menus.Panels.cs).
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static CandyWar.Host.SceneKit;

namespace CandyWar.Host
{
    public static partial class GameScene
    {
        /// <summary>
        /// Builds every menu under the shared canvas in dependency order. The upgrade screen needs
        /// the tab bar, the trial label and the Play tip, so it comes after them. The store,
        /// settings, offline-income and unlock popups follow, and only then the main menu's fields
        /// that point at them, the guide and the message bar. mainMenu is assigned early because
        /// BuildUpgrade and BuildStore read it for their back buttons.
        /// </summary>
        static void BuildMenus()
        {
            var ui = canvas.transform;
            var audio = Add<AudioController>(Obj("AudioController"));
            // The three sources are children of the audio object. Only the fire source gets a clip
            // here; the other two start with none. The two playing clips form the background list.
            audio.Set("bgAudioSource", MenuSource("BgAudio", audio, null))
                .Set("otherAudioSource", MenuSource("OtherAudio", audio, null))
                .Set("fireAudioSource", MenuSource("FireAudio", audio, Clip("fire")))
                .Set("playingBg", new[] { Clip("playing1"), Clip("playing2") })
                .Set("levelPassBg", Clip("levelPass"));
            Add<FadeCanvas>(UI("FadeCanvas", ui)).Fill();

            var gemBar = Add<GemBar>(UI("GemBar", ui));
            var gemIcon = UI("GemIcon", gemBar.transform);
            // The bar's ended position is (0, 200). The adjuster gets the gem text, the icon as
            // its target, and a start x of -40, while the level's gem bar in BuildLevelPanels uses
            // -20.
            gemBar.Set("_endedPosition", new Vector2(0f, 200f)).Set("_gemIcon", gemIcon.transform)
                .Set("_positionAdjuster", Add<AdjustPositionByTextLength>(gemBar.gameObject)
                    .Set("_text", Label("GemText", gemBar.transform)).Set("_target", gemIcon.transform).Set("_startX", -40f));
            var collect = Add<CollectGemAnimation>(UI("CollectGemAnimation", ui)).Set("_gemPrefab", Prefab("FlyingGem"));

            // The main menu comes in when the game waits for a new game, after the data has loaded.
            var menu = UI("MainMenu", ui, false);
            mainMenu = Add<MainMenuController>(menu);
            var menuAnim = MenuAnim<MainMenuAnimationController>(menu);
            Add<IphoneXUIAdapter>(menu).Set("_rootPanelRectTransform", menu.transform);
            // Both listeners are added to onWaitForNewGame in this order, so the menu's In is
            // invoked before the gem bar's In with 0.
            On(gameManager, "onWaitForNewGame", menuAnim, "In");
            On(gameManager, "onWaitForNewGame", gemBar, "In", 0f);
            Add<UpdateLevelNumber>(UI("LevelBadge", menu.transform)).Fill();
            var restart = UI("RestartGamePanel", menu.transform);
            var play = Btn("Play", restart.transform);
            var tip = Localized("StartGameTip", play.transform, "TapToStart");
            Add<CanvasGroup>(tip.gameObject);
            var next = UI("NextLevelPanel", menu.transform);
            var nextLevel = Btn("NextLevel", next.transform);
            var high = UI("HighScorePanel", menu.transform, false);
            var best = Add<Image>(UI("TheBest", high.transform));
            // The best-score image carries a Localize key even though it has no Text component.
            Add<Localize>(best.gameObject).key = "TheBest";
            var store = Btn("StoreButton", menu.transform);
            var settingsButton = Btn("SettingsButton", menu.transform);

            // The tab bar opens the upgrade panel's pages; its arrows point at what is affordable.
            var page = Add<PageButtonsAnimation>(UI("PageButtons", menu.transform));
            // Tabs, icons and arrows are three parallel arrays indexed alike: 0 is weapon, 1 is
            // pet, 2 is income. This matches the upgrade panels' order and the index each tab
            // passes to Show.
            var tabs = new Button[3];
            var icons = new Image[3];
            var arrows = new Image[3];
            string[] tabNames = { "WeaponTab", "PetTab", "IncomeTab" };
            for (int i = 0; i < 3; i++)
            {
                tabs[i] = Btn(tabNames[i], page.transform);
                icons[i] = Add<Image>(UI("Icon", tabs[i].transform));
                arrows[i] = Add<Image>(UI("Arrow", tabs[i].transform));
                Label("Hint", arrows[i].transform, "▲");
            }
            // The pet-trial label hangs on the pet tab, index 1. It is passed both to the upgrade
            // controller and to the main menu.
            var trial = Localized("PetTrialLabel", tabs[1].transform, "Trial").gameObject;
            // MenuSprites gives blank sprites named tab0 to tab2 for the normal state and
            // tabSelected0 to tabSelected2 for the selected state.
            page.Set("_btns", tabs).Set("_icons", icons).Set("_normalBgSprites", MenuSprites("tab", 3)).Set("_selectedBgSprites", MenuSprites("tabSelected", 3));
            var arrowGuide = Add<UpgradeGuideController>(page.gameObject).Set("_arrows", arrows);

            var upgrade = BuildUpgrade(ui, tip.gameObject, trial, page).Set("_upgradeGuideController", arrowGuide);
            var upgradeAnim = upgrade.GetComponent<UpgradeAnimationController>();
            // Tab i calls upgrade.Show(i) first, then page.OnClick(i). For example, the income tab
            // calls Show(2) and then OnClick(2).
            for (int i = 0; i < 3; i++)
            {
                Wire(tabs[i].onClick, upgrade, "Show", i);
                Wire(tabs[i].onClick, page, "OnClick", i);
            }
            // Play and Next Level share four calls. The menu's Out takes the level info panel as
            // its argument, and levelInfo must already exist here. The game manager then starts
            // the level: StartNewGame for Play, GoToNextLevel for Next Level. Finally the gem
            // bar's Out runs with 0, followed by the upgrade animation's Out.
            foreach (var button in new[] { play, nextLevel })
            {
                Wire(button.onClick, menuAnim, "Out", levelInfo.gameObject);
                Wire(button.onClick, gameManager, button == play ? "StartNewGame" : "GoToNextLevel");
                Wire(button.onClick, gemBar, "Out", 0f);
                Wire(button.onClick, upgradeAnim, "Out");
            }
            Wire(store.onClick, upgradeAnim, "Out");
            // BuildStore runs inside this line, so the store is built only here. A Store click
            // first slides the upgrade screen out, then runs the menu's Out with the store as its
            // argument.
            Wire(store.onClick, menuAnim, "Out", BuildStore(ui).gameObject);

            var settings = Add<SettingController>(UI("Settings", ui, false));
            var settingsAnim = MenuAnim<SettingAnimationController>(settings.gameObject);
            Localized("SettingsTitle", settings.transform, "Settings");
            settings.Set("_audioBtn", MenuSwitch(settings, "Sound", "OnAudioBtnClicked"))
                .Set("_shakeBtn", MenuSwitch(settings, "Vibration", "OnShakeBtnClicked")).Fill();
            Btn("SettingsClose", settings.transform, settingsAnim, "Out");
            // Settings open from the main menu's button and close through the panel's own close
            // button. Both go through the same SettingAnimationController.
            Wire(settingsButton.onClick, settingsAnim, "In");

            var offline = Add<OfflineIncomeController>(UI("OfflineIncome", ui, false));
            Localized("OfflineIncomeTitle", offline.transform, "OfflineIncomeTitle");
            // Collect calls onGemEarnedButtonClick and Double calls OnDoubleBonusButtonClick. Each
            // amount text lives inside its button, and the CollectGemAnimation built above is
            // handed to this controller.
            var collectButton = Btn("OfflineCollect", offline.transform, offline, "onGemEarnedButtonClick");
            Localized("Caption", collectButton.transform, "Collect");
            var doubleButton = Btn("OfflineDouble", offline.transform, offline, "OnDoubleBonusButtonClick");
            Localized("Caption", doubleButton.transform, "Double");
            offline.Set("gemEarnedText", Label("GemEarned", collectButton.transform)).Set("doubleEarnedText", Label("DoubleEarned", doubleButton.transform))
                .Set("_doubleButton", doubleButton.gameObject).Set("_collectGemAnimation", collect)
                .Set("_animationController", MenuAnim<SettingAnimationController>(offline.gameObject)).Fill();

            var unlock = Add<UnlockSuccessController>(UI("UnlockSuccess", ui, false));
            unlock.Set("_animationController", MenuAnim<SettingAnimationController>(unlock.gameObject)).Fill();
            Btn("UnlockOk", unlock.transform, unlock, "Hide");
            // The same unlock popup is known to the upgrade controller, and below, to the main
            // menu.
            upgrade.Set("_unlockSuccessController", unlock);
            // Both the unlock popup and the upgrade controller reload the pet through
            // petController.Reload, so the pet controller must already exist when this runs.
            On(unlock, "_reloadPetEvent", petController, "Reload");
            On(upgrade, "_reloadPetEvent", petController, "Reload");

            // These fields are set late so they can point at the offline, unlock and level panels
            // built above. The red point label is placed on the store button, and the next-level
            // text sits inside the Next Level button.
            mainMenu.Set("_animationController", menuAnim).Set("_offlineIncomeController", offline).Set("_unlockSuccessController", unlock)
                .Set("_restartGamePanel", restart).Set("_nextLevelPanel", next).Set("_petTrialLabel", trial)
                .Set("_currentLevelText", Label("CurrentLevelText", menu.transform))
                .Set("_highScorePanel", high).Set("_highScoreText", Label("HighScoreText", high.transform)).Set("_theBestImage", best)
                .Set("_redPoint", Label("RedPoint", store.transform, "●").gameObject)
                .Set("_lastLevelText", Label("LastLevelText", next.transform)).Set("_gameScoreText", Label("GameScoreText", next.transform))
                .Set("_nextLevelText", Label("NextLevelText", nextLevel.transform));

            // The first-time guide: the upgrade entry, then the fire-rate upgrade at its price.
            var guide = Add<GuideController>(UI("Guide", ui, false));
            var step1 = UI("GuideStep1", guide.transform);
            var step2 = UI("GuideStep2", guide.transform, false);
            // The entry button first calls the guide's handler, then swaps the steps: step 1 is
            // deactivated and step 2 is activated, in that order.
            var entry = Btn("GuideUpgradeEntry", step1.transform, guide, "OnClickUpgradeEntryButton");
            Wire(entry.onClick, step1, "SetActive", false);
            Wire(entry.onClick, step2, "SetActive", true);
            Btn("GuideFireRate", step2.transform, guide, "OnGuideFinished");
            guide.Set("fireRatePriceText", Label("FireRatePrice", step2.transform));
            // GuideStarter receives the guide, the main menu and the upgrade controller, so it can
            // only be added once all three exist.
            Add<GuideStarter>(Obj("GuideStarter")).Set("_guide", guide).Set("_mainMenuController", mainMenu).Set("_upgradeController", upgrade);

            var messageBar = Add<MessageBar>(UI("MessageBar", ui));
            var bar = UI("Bar", messageBar.transform, false);
            // The CanvasGroup and the text sit on the inner Bar object, not on the MessageBar
            // root.
            messageBar.Set("_parent", bar).Set("_canvasGroup", Add<CanvasGroup>(bar)).Set("_text", Label("MessageText", bar.transform));
        }

        /// <summary>A panel that fades in and out through its CanvasGroup.</summary>
        static T MenuAnim<T>(GameObject panel) where T : BaseAnimationController
        {
            // The CanvasGroup is added before the controller, so it is already on the panel when
            // the controller component is added.
            Add<CanvasGroup>(panel);
            return Add<T>(panel);
        }

        /// <summary>A text that the scene localizes by key.</summary>
        static Text Localized(string name, Transform parent, string key)
        {
            var text = Label(name, parent);
            // The Localize key selects the text, while the name only labels the GameObject. For
            // example, several texts are all named Caption but carry different keys.
            Add<Localize>(text.gameObject).key = key;
            return text;
        }

        /// <summary>A settings switch: a button whose first child is its knob, and its label.</summary>
        static Button MenuSwitch(SettingController settings, string name, string method)
        {
            var button = Btn(name, settings.transform, settings, method);
            Add<Image>(UI("Knob", button.transform));
            // The label is placed on the settings panel beside its button, not inside it.
            Localized(name + "Label", settings.transform, name);
            return button;
        }

        static AudioSource MenuSource(string name, Component parent, AudioClip clip)
        {
            // Each source is a child object of the given parent. A null clip leaves the source
            // without a clip.
            var source = Add<AudioSource>(Obj(name, parent.transform));
            source.clip = clip;
            return source;
        }

        static Sprite[] MenuSprites(string name, int count)
        {
            var sprites = new Sprite[count];
            // Names run from name0 to name(count - 1). A count of 0 gives an empty array.
            for (int i = 0; i < count; i++) sprites[i] = Sprite.Blank(name + i);
            return sprites;
        }
    }
}
