/*
 * Drives the in-level HUD: score text, level progress bar, pet cooldown fill, pause and resume,
 * level-pass and game-over transitions, and enemy-death feedback. OnEnable subscribes handlers to
 * the static score, progress and enemy events and to the boss-appear controller; OnDisable removes
 * them and destroys any running score tween. ResetForNewLevel applies the current score without
 * the scale pulse and zeroes progress. It also defers resetting the boss animation and the gem bar
 * until the level-info animation starts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;

using Fancy.Ads;

namespace CandyWar
{
	public class LevelInfoController : MonoBehaviour
	{
		[SerializeField]
		private GameObject _playingPanel;

		[SerializeField]
		private GameObject _pausePanel;

		[SerializeField]
		private Text scoreText;

		[SerializeField]
		private Slider levelProgress;
		[SerializeField]
		private Image progressFill;

		[SerializeField]
		private Text currentLevelProgressText;

		[SerializeField]
		private Vector3 scoreTextEndScale = Vector3.one;

		[SerializeField]
		private float scaleScoreTextDuration = 1.0f;

		[SerializeField]
		private Color[] fillColors = {Color.green, Color.yellow, Color.red};

		[SerializeField]
		private BossAppearAnimationController bossAppearAnimCtrler;

		[SerializeField]
		private GameObject fireworkVfxPrefab;

		[SerializeField]
		private SettingAnimationController _adsResurrectAnimationController;

		[SerializeField]
		private BaseAnimationController _gameOverAnimationController;

		[SerializeField]
		private AudioClip _victoryAudioClip;

		[SerializeField]
		private AudioClip _enemyDiedAudioClip;

		[SerializeField]
		private AudioClip _bossDiedAudioClip;

		[SerializeField]
		private LevelInfoAnimationController _levelInfoAnimationController;

		[SerializeField]
		private PetController _petController;

		[SerializeField]
		private Image _petCoolDownProgress;

		[SerializeField]
		private UnityEvent fireEnableEvent;
		[SerializeField]
		private UnityEvent fireDisableEvent;

		private GoTween _scoreTween;

		/// <summary>
		/// Set by ResetForNewLevel so the next score update only sets the text; OnScoreChanged
		/// clears it after that one call.
		/// </summary>
		private bool _firstTimeIgnoreScale;

		private GameObject _firework;

		public void ResetForNewLevel()
		{
			_firstTimeIgnoreScale = true;
			OnScoreChanged(SessionStats.instance.GetScore());

			OnProgressChanged(0);
			if (_firework != null)
			{
				Destroy(_firework);
			}

			// The callback clears itself first, so it runs once per reset even if the animation
			// starts again.
			_levelInfoAnimationController.inStartAction = () => {
				_levelInfoAnimationController.inStartAction = null;
				bossAppearAnimCtrler.Reset();
				
				LevelGemBar.instance.ResetForNewLevel();
			};

			AdsHistory.instance.fullScreenVideoCounter++;

			Fancy.FancyAnalytics.CustomEvent("gkks",AnalyticsHelper.CurrentLevel);
		}

    	private void Update()
		{
			// Polled every frame rather than driven by an event.
			_petCoolDownProgress.fillAmount = _petController.GetCoolDownProgress();
		}

		private void OnEnable()
		{
			SessionStats.onScoreChanged += OnScoreChanged;
			LevelStats.onProgressChanged += OnProgressChanged;
			bossAppearAnimCtrler.onBossUIAppear += OnFireDisable;
			bossAppearAnimCtrler.onBossUIDisappear += OnFireEnable;
			EnemyValue.onValueHitZero += OnValueHitZero;

			UnitySingleton<AudioController>.instance.RandomPlayBg();

			if (AdsCenter.IsAvailable() && AdsCenter.IsAdTypeSupported(AdType.Banner))
			{
				AdsCenter.ShowAd(AdType.Banner);
			}
		}

		private void OnDisable()
		{
			SessionStats.onScoreChanged -= OnScoreChanged;
			LevelStats.onProgressChanged -= OnProgressChanged;
			bossAppearAnimCtrler.onBossUIAppear -= OnFireDisable;
			bossAppearAnimCtrler.onBossUIDisappear -= OnFireEnable;
			EnemyValue.onValueHitZero -= OnValueHitZero;

			if (_scoreTween != null)
			{
				_scoreTween.destroy();
				_scoreTween = null;
			}
		}

		public void OnPause()
		{
			// A time scale of zero means the game is already paused. Returning here stops the
			// interstitial from being requested again, for example when OnApplicationPause fires
			// while the pause panel is up.
			if (Time.timeScale <= 0)
			{
				return;
			}

			Time.timeScale = 0.0f;
			UnitySingleton<AudioController>.instance.SetSoundOnOff(false);
			_playingPanel.SetActive(false);
			_pausePanel.SetActive(true);

			if (AdsCenter.IsAvailable())
			{
				if (AdsCenter.IsAdTypeSupported(AdType.Interstitial))
				{
					AdsCenter.ShowAdOnce(AdType.Interstitial);
				}
				else if (AdsCenter.IsAdTypeSupported(AdType.FullScreenVideo))
				{
					// Preloads the next full-screen video from the ad callback so one is ready for
					// the next request.
					AdsCenter.ShowAdOnce(AdType.FullScreenVideo, (ad) => { AdsCenter.PreloadAd(AdType.FullScreenVideo); });
				}
			}
		}

		public void OnResume()
		{
			Time.timeScale = 1.0f;
			// Raising this static flag makes the next OfflineIncomeController.CheckOfflineIncome
			// run a payout check.
			OfflineIncomeController.payoutCheckNeeded = true;

			UnitySingleton<AudioController>.instance.SetSoundOnOff(GameSettings.instance.soundFxOn);
			_playingPanel.SetActive(true);
			_pausePanel.SetActive(false);
		}

		private void OnApplicationPause(bool pause)
		{
    		// Only the pause side is handled; on return the pause panel stays up until OnResume is
    		// called.
    		if (pause)
			{
				OnPause();
			}
		}

		public void OnLevelPassed()
		{
			showFirework();
			OnFireDisable();

			UnitySingleton<AudioController>.instance.PlayAudio(_victoryAudioClip);
			UnitySingleton<AudioController>.instance.StopFireAudio();
			// The coroutine waits 3 seconds of scaled time before the pass animation runs.
			StartCoroutine(WaitToShowPassAnimation());

			UnitySingleton<AudioController>.instance.PlayLevelPassBg();
		}

		public void OnGameOver()
		{
			// The ad-based second chance is offered only while the session still has one and ads
			// are available; otherwise the game-over panel opens directly.
			if (SessionStats.instance.IsSecondChanceAvailable() && AdsCenter.IsAvailable())
			{
				_adsResurrectAnimationController.In();
			}
			else
			{
				_gameOverAnimationController.In();
			}
			// Deactivating this object triggers OnDisable, which unsubscribes all HUD handlers.
			gameObject.SetActive(false);

			UnitySingleton<AudioController>.instance.StopFireAudio();
		}

		private void OnScoreChanged(long score)
		{
			// Up to 99999 the full number is shown with group separators, for example 12345 as
			// 12,345; from 100000 the brief form is used.
			if (score <= 99999)
			{
				scoreText.text = score.ToString("#,##0");
			}
			else
			{
				scoreText.text = score.ToBriefNumber();
			}

			if (!_firstTimeIgnoreScale)
			{
				ScaleScoreNumber(scoreText.rectTransform);
			}

			if (_firstTimeIgnoreScale)
			{
				_firstTimeIgnoreScale = false;
			}
		}

		private void OnProgressChanged(float progress)
		{
			// The slider shows what remains. Progress 0.2588 sets the value to 0.7412, and
			// CeilToInt turns 74.12 into the label 75%.
			levelProgress.value = 1.0f - progress;
			currentLevelProgressText.text = string.Format("{0}%", Mathf.CeilToInt(levelProgress.value * 100));
		}

		/// <summary>
		/// Splits fillColors into Length - 1 equal pieces, and progress 1 or more gives
		/// fillColors[0]. With the three default colors, progress 0.75 lands in the piece from 0.5
		/// to 1: (0.75 - 0.5) * 2 = 0.5, halfway between yellow and green.
		/// </summary>
		private void UpdateProgressColor(float progress)
		{
			float totalValue = 1.0f;
			if (progress >= totalValue)
			{
				progressFill.color = fillColors[0];
				return;
			}

			int colorPieceCount = fillColors.Length - 1;
			float oneColorPieceValue = 1.0f / colorPieceCount;

			for (int i = 0; i < colorPieceCount; ++i)
			{
				totalValue -= oneColorPieceValue;
				if (progress >= totalValue)
				{
					progress = (progress - totalValue) * colorPieceCount;
					progressFill.color = Color.Lerp(fillColors[i + 1], fillColors[i], progress);
					return;
				}
			}

			// Reached when progress is below every piece boundary, for example when it is
			// negative.
			progressFill.color = fillColors[fillColors.Length - 1];
		}

		private void ScaleScoreNumber(Transform trans)
		{
			// While a pulse is running, score changes only update the text; the pulse is not
			// restarted or stacked.
			if (_scoreTween != null)
			{
				return;
			}

			// Captured before scaling so the return tween goes back to the scale the text had
			// before the pulse.
			Vector3 originalScale = trans.localScale;
			// Scales up, then a chained tween scales back; _scoreTween is nulled when the second
			// one finishes or when the panel is disabled.
			_scoreTween = Go.to(
				trans,
				scaleScoreTextDuration,
				new GoTweenConfig()
					.scale(scoreTextEndScale, false)
					.onComplete((tween) => {
						_scoreTween = Go.to(
							trans,
							scaleScoreTextDuration,
							new GoTweenConfig()
								.scale(originalScale, false)
								.onComplete((scaleBackTween) => {
									_scoreTween = null;
								}));
					}));
		}

		private void showFirework()
		{
			_firework = Instantiate(fireworkVfxPrefab);
		}

		private void OnFireEnable()
		{
			fireEnableEvent.Invoke();
		}

		private void OnFireDisable()
		{
			fireDisableEvent.Invoke();
		}

		private IEnumerator WaitToShowPassAnimation()
		{
			yield return new WaitForSeconds(3);
			_levelInfoAnimationController.Out(_gameOverAnimationController.gameObject);
		}

		private void OnValueHitZero(GameObject enemy)
		{
			ShakeCameraWhenEnemyDied();
			VibrationController.instance.Impact();
			// Enemies with a BossController component play the boss death sound; all others play
			// the regular enemy sound.
			if (enemy.GetComponent<BossController>() != null)
			{
				UnitySingleton<AudioController>.instance.PlayAudio(_bossDiedAudioClip);
			}
			else
			{
				UnitySingleton<AudioController>.instance.PlayAudio(_enemyDiedAudioClip);
			}
		}

		private void ShakeCameraWhenEnemyDied()
		{
			UnitySingleton<ShakeCamera>.instance.PlayExplosionShake();
		}
	}
}
