/*
 * Runs the main menu between levels. On enable it stops background music, fills the high-score and
 * current-level texts, runs the offline-income check, shows the new-unlock marker and pet-trial
 * label, hides the banner and preloads ads. ShowNextLevel and ShowRestartGame choose which panel
 * to show, and both go through CheckForAds. CheckForAds advances counters in PlayData and
 * AdsHistory to decide on an interstitial or full-screen video, then saves both.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Fancy.Ads;

namespace CandyWar
{
	public class MainMenuController : MonoBehaviour
	{
		[SerializeField]
		private MainMenuAnimationController _animationController;

		[SerializeField]
		private OfflineIncomeController _offlineIncomeController;

		[SerializeField]
		private Text _highScoreText;

		[SerializeField]
		private Text _currentLevelText;

		[SerializeField]
		private GameObject _highScorePanel;

		[SerializeField]
		private Image _theBestImage;

		[SerializeField]
		private float _theBestStartX = -120;

		[SerializeField]
		private GameObject _redPoint;

		[SerializeField]
		private UnlockSuccessController _unlockSuccessController;

		[SerializeField]
		private GameObject _restartGamePanel;

		[SerializeField]
		private GameObject _nextLevelPanel;

		[SerializeField]
		private Text _lastLevelText;

		[SerializeField]
		private Text _gameScoreText;

		[SerializeField]
		private Text _nextLevelText;

		[SerializeField]
		private GameObject _petTrialLabel;

		/// <summary>
		/// Counts next-level screens in memory only; it is not saved with PlayData or AdsHistory.
		/// </summary>
		private int _fullScreenVideoAdsCounter;

		private void Awake()
		{
			_nextLevelPanel.SetActive(false);
		}

		public void ShowNextLevel()
		{
			_fullScreenVideoAdsCounter++;

			CheckForAds();

			_restartGamePanel.SetActive(false);
			_nextLevelPanel.SetActive(true);
			string format = UnitySingleton<LocalizationManager>.instance.GetText("NextLevel");
			// The upcoming level is shown as currentLevel and the beaten one as currentLevel - 1,
			// so currentLevel is expected to already name the next level.
			_nextLevelText.text = string.Format(format, PlayData.instance.currentLevel);
			format = UnitySingleton<LocalizationManager>.instance.GetText("BeatLevel2");
			_lastLevelText.text = string.Format(format, PlayData.instance.currentLevel - 1);
			_gameScoreText.text = SessionStats.instance.GetScore().ToString("#,##0");
			_animationController.In();
		}

		public void ShowRestartGame()
		{
			CheckForAds();

			_restartGamePanel.SetActive(true);
			_nextLevelPanel.SetActive(false);
			_animationController.In();
		}

		private void PreloadAds()
		{
			if (AdsCenter.IsAvailable())
			{
				AdsCenter.PreloadAd(AdType.RewardVideo);
				if (AdsCenter.IsAdTypeSupported(AdType.FullScreenVideo))
				{
					AdsCenter.PreloadAd(AdType.FullScreenVideo);
				}
			}
		}

		private void OnApplicationQuit()
		{
			Debug.Log("OnApplicationQuit...");
			AdsCenter.OnDestroy();
		}

		private void CheckForAds()
		{
			// The first two calls only raise firstTimeGamePlayed; from the third call on,
			// interactionAdsCounter grows by one each call.
			if (AdsHistory.instance.firstTimeGamePlayed < 3)
			{
				AdsHistory.instance.firstTimeGamePlayed++;
			}

			if (AdsHistory.instance.firstTimeGamePlayed >= 3)
			{
				PlayData.instance.interactionAdsCounter++;
			}

			bool showInterstitial = false;

			// Interstitial cadence by counter value: 1 to 5 shows every time, 6 to 20 shows on 7,
			// 9 and so on up to 19 ((n - 5) % 2 == 0), and above 20 shows on every third value,
			// 23, 26 and so on.
			if (PlayData.instance.interactionAdsCounter > 20)
			{
				showInterstitial = (PlayData.instance.interactionAdsCounter - 20) % 3 == 0;
			}
			else if (PlayData.instance.interactionAdsCounter > 5)
			{
				showInterstitial = (PlayData.instance.interactionAdsCounter - 5) % 2 == 0;
			}
			else if (PlayData.instance.interactionAdsCounter > 0)
			{
				showInterstitial = true;
			}

			// The video counter is only reset while ads are available; without ads it keeps
			// climbing past 3, and the next call with ads shows the video.
			if (AdsCenter.IsAvailable() && _fullScreenVideoAdsCounter >= 3)
			{
				_fullScreenVideoAdsCounter = 0;
				if (AdsCenter.IsAdTypeSupported(AdType.FullScreenVideo))
				{
					AdsCenter.ShowAdOnce(AdType.FullScreenVideo, (ad) => { AdsCenter.PreloadAd(AdType.FullScreenVideo); });
				}
			}

			// A full-screen video and an interstitial can both be requested in the same call.
			if (showInterstitial && AdsCenter.IsAvailable() && AdsCenter.IsAdTypeSupported(AdType.Interstitial))
			{
				AdsCenter.ShowAdOnce(AdType.Interstitial);
			}

			// Both counters are saved on every call, whether or not an ad was shown.
			PlayData.instance.Save();
			AdsHistory.instance.Save();
		}

		private void OnEnable()
		{
			UnitySingleton<AudioController>.instance.StopBg();

			UpdateHighScore();

			UpdateCurrentLevel();

			ShowOfflineIncome();

			ShowRedPoint();

			if (AdsCenter.IsAvailable() && AdsCenter.IsAdTypeSupported(AdType.Banner))
			{
				AdsCenter.HideAd(AdType.Banner);
			}

			PreloadAds();

			CheckPetTrial();
		}

		private void CheckPetTrial()
		{
			// The label shows only when the level offers a trial pet and no trial pet has been
			// taken yet.
			if (!string.IsNullOrEmpty(SessionStats.instance.currentLevel.availableTrialPetId) &&
				string.IsNullOrEmpty(SessionStats.instance.currentLevel.trialPetId))
			{
				_petTrialLabel.SetActive(true);
			}
			else
			{
				_petTrialLabel.SetActive(false);
			}
		}

		public void ShowOfflineIncome()
		{
			// Clearing first drops any earlier handler. The new callback shows the unlock-success
			// controller when the offline-income flow finishes, including when it is skipped at
			// once.
			_offlineIncomeController.OnFinishAction = null;
			_offlineIncomeController.OnFinishAction = () => 
			{
				_unlockSuccessController.Show();
			};
			_offlineIncomeController.CheckOfflineIncome();
		}

		private void UpdateCurrentLevel()
		{
			int level = PlayData.instance.currentLevel;
			string currentLevelFormat = UnitySingleton<LocalizationManager>.instance.GetText("CurrentLevel");
			_currentLevelText.text = string.Format(currentLevelFormat, level);
		}

		private void UpdateHighScore()
		{
			// Returns without touching the panel when no play data or high score exists, so the
			// panel keeps its previous state.
			if (PlayData.instance == null || PlayData.instance.highScore == null)
			{
				return;
			}

			long highScore = PlayData.instance.highScore.score;
			if (highScore > 0)
			{
				_highScorePanel.SetActive(true);
				_highScoreText.text = highScore.ToString();

				// The badge moves left by the rendered width of the score text. With
				// _theBestStartX at -120 and a text 60 units wide, it lands at x = -180.
				float lenght = _highScoreText.text.CalculateTextLength(
					_highScoreText.font,
					_highScoreText.fontSize,
					_highScoreText.fontStyle);

				Vector2 anchoredPosition = _theBestImage.rectTransform.anchoredPosition;
				anchoredPosition.x = _theBestStartX - lenght;
				_theBestImage.rectTransform.anchoredPosition = anchoredPosition;
			}
			else
			{
				_highScorePanel.SetActive(false);
			}
		}

		private void ShowRedPoint()
		{
			List<string> unlockedCharacter = CharacterProfile.instance.GetNewUnlockCharacters();
			List<string> unlockedTheme = ThemeProfile.instance.GetNewUnlockThemes();
			// The marker shows if either a character or a theme is newly unlocked.
			if (unlockedCharacter.Count > 0 || unlockedTheme.Count > 0)
			{
				_redPoint.SetActive(true);
			}
			else
			{
				_redPoint.SetActive(false);
			}
		}
	}
}
