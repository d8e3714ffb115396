// Scene 2, the level's panels: level info (playing and pause, score, progress, level gems, pet
// cool-down, boss banner), power-up timers, resurrect, game over and the prize wheel.
using UnityEngine;
using UnityEngine.UI;
using static CandyWar.Host.SceneKit;

namespace CandyWar.Host
{
    public static partial class GameScene
    {
        /// <summary>
        /// This field is static so that WireWorldToMenus can give it the main menu after the menus
        /// exist.
        /// </summary>
        static GameOverController gameOver;

        /// <summary>
        /// Builds the level info panel and its children, then the resurrect and game-over panels.
        /// Both of those must exist before the long Set chain, which refers to them. This runs from
        /// BuildWorld before WireGame, which uses levelInfo.
        /// </summary>
        static void BuildLevelPanels()
        {
            var panel = Panel("LevelInfo");
            var animation = Add<LevelInfoAnimationController>(panel);
            levelInfo = Add<LevelInfoController>(panel);
            var playing = UI("PlayingPanel", panel.transform);
            Btn("Pause", playing.transform, levelInfo, "OnPause");
            var progress = Add<Slider>(UI("Progress", playing.transform));
            // The pet cool-down is a Filled image, so its fill amount can show partial progress
            // from 0 to 1.
            var coolDown = Filled("PetCoolDown", playing.transform);
            var gemBar = UI("LevelGemBar", playing.transform);
            var gemIcon = UI("GemIcon", gemBar.transform);
            Add<Image>(gemIcon);
            var gemText = Label("Gems", gemBar.transform);
            // The level gem bar follows the menu gem bar's pattern, but the adjuster sits on the
            // text object and starts at x = -20.
            Add<LevelGemBar>(gemBar).Set("_gemIcon", gemIcon)
                .Set("_positionAdjuster", Add<AdjustPositionByTextLength>(gemText.gameObject).Set("_text", gemText).Set("_target", gemIcon.transform).Set("_startX", -20f));
            var pause = UI("PausePanel", panel.transform, false);
            Localized("Paused", pause.transform, "Paused");
            Btn("Resume", pause.transform, levelInfo, "OnResume");

            // Resurrect and GameOver are created here because the chain below needs their
            // animation controllers, and the resurrect controller needs the game-over object.
            var resurrect = Panel("Resurrect");
            var gameOverGo = Panel("GameOver");
            // The score starts as "0" and the progress text as "100%". petController comes from
            // BuildWorld, which assigned it before calling this method.
            levelInfo.Set("_playingPanel", playing).Set("_pausePanel", pause).Set("scoreText", Label("Score", playing.transform, "0"))
                .Set("levelProgress", progress).Set("progressFill", Add<Image>(UI("Fill", progress.transform)))
                .Set("currentLevelProgressText", Label("ProgressText", playing.transform, "100%"))
                .Set("bossAppearAnimCtrler", BossBanner(panel.transform)).Set("fireworkVfxPrefab", Vfx("Firework"))
                .Set("_adsResurrectAnimationController", Add<SettingAnimationController>(resurrect))
                .Set("_gameOverAnimationController", Add<BaseAnimationController>(gameOverGo))
                .Set("_victoryAudioClip", Clip("Victory")).Set("_enemyDiedAudioClip", Clip("EnemyDied")).Set("_bossDiedAudioClip", Clip("BossDied"))
                .Set("_levelInfoAnimationController", animation).Set("_petController", petController).Set("_petCoolDownProgress", coolDown);

            // The timer template is built with no parent and passed to Engine.MakePrefab. The
            // timer controller receives it as its prefab, together with the shared activePowerUps
            // list.
            var timers = UI("PowerUpTimers", canvas.transform);
            var timer = Engine.MakePrefab(UI("PowerUpTimer", null));
            Add<PowerUpIcon>(timer).Set("icon", Add<Image>(UI("Icon", timer.transform)))
                .Set("slider", Filled("Time", timer.transform)).Set("spriteName", Add<Image>(UI("Name", timer.transform)));
            Add<PowerUpTimerController>(timers).Set("_activePowerUpList", activePowerUps).Set("_powerUpTimerPrefab", timer);
            // The gem animation panel is added to the canvas with no component and no reference
            // kept here.
            UI("GemUIAnimationPanel", canvas.transform);

            var resurrectController = Add<ResurrectController>(resurrect);
            Localized("SecondChance", resurrect.transform, "SecondChance");
            // The entry button calls OnSurrectButtonClick. secondChanceEvent is the same event
            // BuildWorld connects to the game manager's StartSecondChance.
            resurrectController.Set("_gameOverPanel", gameOverGo).Set("_uISecondChanceEvent", secondChanceEvent).Set("_levelInfoPanel", panel)
                .Set("_entryButton", Btn("Video", resurrect.transform, resurrectController, "OnSurrectButtonClick").gameObject)
                .Set("_circle", Filled("Countdown", resurrect.transform));
            BuildGameOver(gameOverGo);
        }

        static void BuildGameOver(GameObject go)
        {
            // Assigning the static field here is what lets WireWorldToMenus later set this
            // controller's main menu.
            gameOver = Add<GameOverController>(go);
            Add<ScoreBoard>(go);
            var fail = UI("FailScorePanel", go.transform);
            var pass = UI("PassScorePanel", go.transform);
            var gems = UI("LevelGemRow", go.transform);
            var gemIcon = UI("GemIcon", gems.transform);
            var gemText = Label("LevelGems", gems.transform);
            var doubleButton = Btn("Double", go.transform, gameOver, "OnDoubleCollectBtnClick");
            var prizeButton = Btn("Prize", go.transform, gameOver, "OnPrizeButtonCLick");
            var prizeBar = UI("PrizeBar", go.transform);
            var flyingGem = Engine.MakePrefab(UI("FlyingGem", null));
            Add<Image>(flyingGem);
            var collect = UI("GameOverCollectGems", canvas.transform);
            var crown = UI("Crown", go.transform);
            Label("CrownText", crown.transform, "★");
            // The panel's clip ends with the level progress bar filled (UpdateSlider: 2 s, then 1 s).
            Add<Animator>(go).AddEvent(3f, "OnLevelProgressAnimationCompleted");
            // The multiplier labels read x2 on the double button and x5 on the prize button, and
            // _maxGamePlayForPrize is set to 3. The prize wheel is built inside this chain, and
            // restartEvent is handed over as the restart event.
            gameOver.Set("_levelScoreText", Label("LevelScore", go.transform)).Set("_highScoreText", Label("HighScore", go.transform))
                .Set("_levelProgressText", Label("ProgressLeft", fail.transform)).Set("_levelProgress", Add<Slider>(UI("Progress", fail.transform)))
                .Set("_currentLevelText", Label("CurrentLevel", go.transform)).Set("_levelGemText", gemText)
                .Set("_currentPassLevelText", Label("PassLevel", pass.transform))
                .Set("_doubleLevelGemText", Label("DoubleGems", doubleButton.transform)).Set("_doubleGemMultiplerText", Label("Multipler", doubleButton.transform, "x2"))
                .Set("_prizeGemMultiplerText", Label("Multipler", prizeButton.transform, "x5"))
                .Set("_failScorePanel", fail).Set("_passScorePanel", pass).Set("_crownPanel", crown)
                .Set("_crownAppearAudioClip", Clip("Crown")).Set("_gameOverAudioClip", Clip("GameOver")).Set("_collectGemAudioClip", Clip("CollectGem"))
                .Set("_positionAdjuster", Add<AdjustPositionByTextLength>(gems).Set("_text", gemText).Set("_target", gemIcon.transform).Set("_startX", -20f))
                .Set("_collectGemAnimation", Add<CollectGemAnimation>(collect).Set("_gemPrefab", flyingGem))
                .Set("_prizeSlider", Add<Slider>(UI("PrizeSlider", prizeBar.transform))).Set("_happyPrizeLabel", Add<Image>(UI("HappyPrize", prizeBar.transform)))
                .Set("_maxGamePlayForPrize", 3).Set("_doubleEarnBtn", doubleButton.gameObject).Set("_prizeStartBtn", prizeButton.gameObject)
                .Set("_prizeController", BuildPrize()).Set("_uiRestartEvent", restartEvent);
            // The normal collect button is added after the chain, so it comes last among the
            // panel's children.
            Btn("Collect", go.transform, gameOver, "OnNormalCollectBtnClick");
        }

        /// <summary>The prize wheel: two number items that roll down in turn.</summary>
        static PrizeController BuildPrize()
        {
            // The prize wheel is its own canvas panel with a CanvasGroup, not a child of the
            // game-over panel.
            var go = Panel("PrizeWheel");
            var prize = Add<PrizeController>(go);
            var items = new RectTransform[2];
            var texts = new Text[2];
            var backgrounds = new Image[2];
            // The two items are stacked 160 units apart. Item1 is at y = 0 labelled X2, and Item2
            // is at y = 160 labelled X3. _moveSpeed is set to 1600 below.
            for (int i = 0; i < 2; i++)
            {
                var item = UI("Item" + (i + 1), go.transform);
                backgrounds[i] = Add<Image>(item);
                items[i] = (RectTransform)item.transform;
                items[i].anchoredPosition = new Vector2(0, i * 160);
                texts[i] = Label("Number", item.transform, "X" + (i + 2));
            }
            // Two separate AudioSources on the same object give the roll and result clips one
            // source each.
            var roll = Add<AudioSource>(go);
            roll.clip = Clip("Roll");
            var result = Add<AudioSource>(go);
            result.clip = Clip("Result");
            prize.Set("_animationController", Add<SettingAnimationController>(go)).Set("_items", items).Set("_texts", texts)
                .Set("_rollAudioSource", roll).Set("_resultAudioSource", result).Set("_light", Add<Image>(UI("Light", go.transform)))
                .Set("_numberBgs", backgrounds).Set("_moveSpeed", 1600f);
            Btn("Spin", go.transform, prize, "OnStartButtonClick");
            // Spin calls OnStartButtonClick and close calls Hide, both on the prize controller.
            Btn("PrizeClose", go.transform, prize, "Hide");
            return prize;
        }

        static BossAppearAnimationController BossBanner(Transform parent)
        {
            // The banner root stays in place, while bossPanel, with its own CanvasGroup, holds the
            // text, icon and background parts.
            var go = UI("BossBanner", parent);
            var panel = UI("BossPanel", go.transform, false);
            Add<CanvasGroup>(panel);
            var text = UI("TextPanel", panel.transform);
            Localized("BossComing", text.transform, "BossComing");
            return Add<BossAppearAnimationController>(go).Set("bossPanel", panel).Set("textPanel", text)
                .Set("iconPanel", UI("IconPanel", panel.transform)).Set("background", UI("Background", panel.transform))
                .Set("_appearAudioClip", Clip("BossAppear")).Set("_appearAudioClip2", Clip("BossRoar"));
        }

        static GameObject Panel(string name)
        {
            // Every level panel is a direct child of the canvas with a CanvasGroup, just as
            // MenuAnim adds one to each menu panel.
            var go = UI(name, canvas.transform, false);
            Add<CanvasGroup>(go);
            return go;
        }

        static Image Filled(string name, Transform parent)
        {
            var image = Add<Image>(UI(name, parent));
            // The Filled type is what lets an Image's fillAmount show part of the image. It is
            // used here for the pet cool-down, the power-up timer and the resurrect countdown.
            image.type = Image.Type.Filled;
            return image;
        }
    }
}
