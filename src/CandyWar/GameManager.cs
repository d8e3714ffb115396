/*
 * Drives the game's lifecycle and raises inspector events for each phase. Start refreshes daily
 * play data and enters the waiting state. StartNewGame resets the shared SessionStats and starts
 * the level stored in PlayData. A win advances and saves the level and resets attempts; a loss
 * counts attempts and games, pauses enemies briefly and shows game over after one second. Both
 * outcomes update high scores and save. StartSecondChance revives the player on the same session,
 * and Update ticks the session only while a level is ongoing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using Fancy;

namespace CandyWar
{
    public class GameManager : MonoBehaviour
    {
        //Events
        [SerializeField]
        UnityEvent onStageReload;

        [SerializeField]
        UnityEvent onWaitForNewGame;

        [SerializeField]
        UnityEvent onLevelReadyToStart;

        [SerializeField]
        UnityEvent onLevelPassed;

        [SerializeField]
        UnityEvent onGameOver;

        // Second chance start
        [SerializeField]
        UnityEvent onSecondChanceStart;

        //private
        SessionStats _runningSession;
        /// <summary>
        /// Guards OnAllEnemiesKilled so a level cannot be won after the player has died.
        /// </summary>
        bool _playerAlive;

        void Start()
        {
            // refresh for next game
            PlayData.instance.CheckDays();
            Reset();
        }

        void Update()
        {
            // _runningSession is null before the first game and after GameOver, so nothing ticks
            // then.
            if (_runningSession && _runningSession.IsLevelOngoing())
            {
                _runningSession.Tick();
            }
        }

        void WaitForNewGame()
        {
            onWaitForNewGame.Invoke();
        }

        public void Reset()
        {
            // Stage-reload listeners run before the waiting listeners.
            ReloadStage();
            WaitForNewGame();
        }

        public void StartNewGame()
        {
            _playerAlive = true;

            // Init run time data
            _runningSession = SessionStats.instance;
            // The session is reset before the level is prepared, because StartNewLevel reads
            // _runningSession.currentLevel.
            _runningSession.ResetForNewGame(Gameplay.current);

            // start a new level
            StartNewLevel();
        }

        // Start a new level
        public void GoToNextLevel()
        {
            StartNewLevel();
        }

        void StartNewLevel()
        {
            // The level to play comes from saved PlayData, which LevelPassed increments.
            int levelId = PlayData.instance.currentLevel;

            // Init run time data
            _runningSession.currentLevel.ResetForNewLevel(levelId,
                Gameplay.current, WeaponProfile.instance, IncomeProfile.instance);

            onLevelReadyToStart.Invoke();

            //Analytics
            string curLevel = AnalyticsHelper.CurrentLevel;
            FancyAnalytics.StartLevel(curLevel);
            FancyAnalytics.CustomEvent("gkks", curLevel);
        }

        //Triggers when player is dead
        public void OnPlayerDied()
        {
            _playerAlive = false;
            // The flag is cleared before GameOver, so any later all-enemies-killed call is
            // ignored.
            GameOver();
        }

        //GameManager triggers when all enemies are killed
        public void OnAllEnemiesKilled()
        {
            if (!_playerAlive)
            {
                return;
            }
            LevelPassed();
        }

        public void StartSecondChance()
        {
            _playerAlive = true;

            // Init run time data
            _runningSession = SessionStats.instance;
            _runningSession.secondChanceUsed = true;
            // Clears the Lost result that GameOver recorded.
            _runningSession.currentLevel.SetLevelResult(LevelResult.Unknown);
            onSecondChanceStart.Invoke();
        }

        IEnumerator PauseEnemyOnPlayerDied()
        {
            SessionStats.instance.enemyPaused = true;
            yield return new WaitForSeconds(Gameplay.current.enemyPauseTimeOnPlayerDied);
            SessionStats.instance.enemyPaused = false;
        }


        //Player eliminated all enemies
        void LevelPassed()
        {
            //Analytics
            string curLevel = AnalyticsHelper.CurrentLevel;
            FancyAnalytics.FinishLevel(curLevel);
            FancyAnalytics.CustomEvent("shengli", curLevel);

            //levelResult
            var session = _runningSession;
            session.currentLevel.SetLevelResult(LevelResult.Won);

            //playData
            var playData = PlayData.instance;
            // Example: winning level 4 stores 5 and resets the attempt count for the new level.
            playData.currentLevel++;
            playData.currentLevelAttempts = 0;

            playData.UpdateHighScores(session.GetScore(), session.loadedCharacterId, session.loadedThemeId);

            playData.Save();

            // Listeners run before the pet trial is reset, so they still see the trial state.
            onLevelPassed.Invoke();
            
            // pet 试用失效
            session.currentLevel.ResetPetTrial();
        }

        //Player died
        void GameOver()
        {
            //Analytics
            string curLevel = AnalyticsHelper.CurrentLevel;
            FancyAnalytics.FailLevel(curLevel);
            FancyAnalytics.CustomEvent("shibai", curLevel);

            var session = _runningSession;
            session.currentLevel.SetLevelResult(LevelResult.Lost);
            
            //playData
            var playData = PlayData.instance;
            // Attempts count losses on the current level; gamesPlayed is incremented here only on
            // a loss.
            playData.currentLevelAttempts++;
            playData.gamesPlayed++;

            playData.UpdateHighScores(session.GetScore(), session.loadedCharacterId, session.loadedThemeId);

            playData.Save();

            // pet 试用失效
            session.currentLevel.ResetPetTrial();

            //Pet
            if (playData.currentLevelAttempts >= 2)
            {
                // From the second failed attempt on a level onward, a random unlocked pet is
                // offered as a trial.
                session.currentLevel.availableTrialPetId =
                    PetProfile.instance.GetRandomUnlockedPetId();
            }

            // Clearing the session stops Update from ticking it until StartNewGame or
            // StartSecondChance sets it again.
            _runningSession = null;

            // pause enemies for a moment
            StartCoroutine(PauseEnemyOnPlayerDied());

            // wait some time before our game over screen appear
            StartCoroutine(WaitToShowGameOver());
        }

        void ReloadStage()
        {
            onStageReload.Invoke();
        }

        IEnumerator WaitToShowGameOver()
        {
            // Game-over listeners fire one second after death, while the enemy pause runs
            // alongside.
            yield return new WaitForSeconds(1f);

            onGameOver.Invoke();
        }

    } // end of class

} // end of namespace
