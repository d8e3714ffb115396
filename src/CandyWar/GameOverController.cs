/*
 * Drives the end-of-level screen. OnEnable fills the score, high score, level, progress and gem
 * texts, and picks the fail or pass panel from the level's remaining progress. It also counts
 * passed levels toward the prize and decides which reward buttons are visible. The player then
 * claims gems through plain collect, a double reward after a rewarded video, or a prize multiplier
 * from PrizeController. Each of these ends in Balance, which runs once per enable: it plays this
 * panel's exit animation, then the gem collection animation, then raises the restart event and
 * asks MainMenuController for a restart or the next level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Fancy;
using Fancy.Ads;

namespace CandyWar
{
	public class GameOverController : MonoBehaviour 
	{
		[SerializeField]
		private UnityEngine.UI.Text _levelScoreText;
		[SerializeField]
		private UnityEngine.UI.Text _highScoreText;
		[SerializeField]
		private UnityEngine.UI.Text _levelProgressText;
		[SerializeField]
		private Slider _levelProgress;

		[SerializeField]
		private Text _currentLevelText;
		[SerializeField]
		private Text _levelGemText;
		[SerializeField]
		private Text _currentPassLevelText;
		[SerializeField]
		private Text _doubleLevelGemText;
		[SerializeField]
		private Text _doubleGemMultiplerText;
		[SerializeField]
		private Text _prizeGemMultiplerText;

		[SerializeField]
		private float _delayPlayGameOverAudioClip = 1f;

		[SerializeField]
		private MainMenuController _mainMenuController;

		[SerializeField]
		private GameObject _failScorePanel;
		[SerializeField]
		private GameObject _passScorePanel;
		[SerializeField]
		private GameObject _crownPanel;

		[SerializeField]
		private AudioClip _crownAppearAudioClip;
		[SerializeField]
		private AudioClip _gameOverAudioClip;
		[SerializeField]
		private AudioClip _collectGemAudioClip;

		[SerializeField]
		private AdjustPositionByTextLength _positionAdjuster;
		[SerializeField]
		private CollectGemAnimation _collectGemAnimation;

		[SerializeField]
		private Slider _prizeSlider;
		[SerializeField]
		private Image _happyPrizeLabel;

		[SerializeField]
		private int _maxGamePlayForPrize = 1;
		[SerializeField]
		private GameObject _doubleEarnBtn;
		[SerializeField]
		private GameObject _prizeStartBtn;

		private int _videoRewardMultipler = 2;

		[SerializeField]
		private PrizeController _prizeController;

		private long _levelScore;
		private long _highScore;

		private bool _done;

		private bool _isVideoAdStart;

		[SerializeField]
		GameEvent _uiRestartEvent;

		void Awake()
		{
		}

		void OnEnable()
		{
			// Both flags are cleared on every enable because the same controller serves each game
			// over. _done guards Balance, and _isVideoAdStart blocks repeated ad requests.
			_done = false;
			_isVideoAdStart = false;

			_levelScore = SessionStats.instance.GetScore();
			_highScore = PlayData.instance.highScore.score;

			_levelScoreText.text = _levelScore.ToString("#,##0");

			var text = UnitySingleton<LocalizationManager>.instance.GetText("GameOverHighScore");
			_highScoreText.text = string.Format(text, _highScore);
			_currentLevelText.text = string.Format( "{0}", PlayData.instance.currentLevel) ;

			_levelProgress.value = SessionStats.instance.currentLevel.progressLeft;
			// The label rounds the remaining fraction up, e.g. 0.123 shows as 13%.
			_levelProgressText.text = string.Format("{0}%", Mathf.CeilToInt(_levelProgress.value * 100) );

			var gemNumber = LevelGemBar.instance.GetGemNumber();
			var originGemString  = gemNumber.ToBriefNumber();
			
			_positionAdjuster.UpdateText(originGemString);
			_levelGemText.text = originGemString;
			// The doubled figure uses the fixed multiplier of 2, the same one
			// OnDoubleCollectBtnClick credits after a finished video.
			_doubleLevelGemText.text = (gemNumber * _videoRewardMultipler).ToBriefNumber();

			_crownPanel.SetActive(false);

			// A positive progressLeft means the level was failed. Only a pass increments
			// rewardVideoLevelPassed, which feeds the prize counter below.
			if (SessionStats.instance.currentLevel.progressLeft > 0)
			{
				UnitySingleton<AudioController>.instance.StopBg();
				StartCoroutine(WaitToPlayGameOverAudioClip());
				_failScorePanel.SetActive(true);
				_passScorePanel.SetActive(false);

				Fancy.FancyAnalytics.CustomEvent("shibai", AnalyticsHelper.CurrentLevel);
			}
			else 
			{
				AdsHistory.instance.rewardVideoLevelPassed++;
				AdsHistory.instance.Save();

				_failScorePanel.SetActive(false);
				_passScorePanel.SetActive(true);

				text = UnitySingleton<LocalizationManager>.instance.GetText("BeatLevel");
				_currentPassLevelText.text = string.Format(text, SessionStats.instance.currentLevel.levelNumber);

				Fancy.FancyAnalytics.CustomEvent("shengli", AnalyticsHelper.CurrentLevel);
			}

			StartCoroutine(UpdateSlider());

			// Once enough passes accumulate, the prize button replaces the double-gem button.
			if (AdsHistory.instance.rewardVideoLevelPassed >= _maxGamePlayForPrize)
			{
				_happyPrizeLabel.gameObject.SetActive(false);
				_prizeSlider.transform.parent.gameObject.SetActive(true);

				_doubleEarnBtn.SetActive(false);
				_prizeStartBtn.SetActive(true);
			}
			else 
			{
				_happyPrizeLabel.gameObject.SetActive(true);
				_prizeSlider.transform.parent.gameObject.SetActive(true);
				_doubleEarnBtn.SetActive(true);
				_prizeStartBtn.SetActive(false);
			}

			// When no ad is available, all ad-based rewards are hidden whatever the prize count.
			if( ! AdsCenter.IsAvailable() )
			{
				_doubleEarnBtn.SetActive(false);
				_prizeStartBtn.SetActive(false);
				_prizeSlider.transform.parent.gameObject.SetActive(false);
			}

			GemBar.instance.In();
		}

		System.Collections.IEnumerator UpdateSlider()
		{
			yield return new WaitForSeconds(2);

			// The slider animates one step toward the prize; e.g. with _maxGamePlayForPrize 4 and
			// 2 passes, startIndex becomes 1 and the slider moves from 0.25 to 0.5 over about one
			// second.
			int startIndex = Mathf.Min(AdsHistory.instance.rewardVideoLevelPassed, _maxGamePlayForPrize);
			startIndex -= 1;
			int endIndex = startIndex + 1;
			float startValue = (float)startIndex / _maxGamePlayForPrize;
			float endValue = (float)endIndex / _maxGamePlayForPrize;

			float progress = 0f;
			while (progress < 1f)
			{
				progress += Time.deltaTime;
				_prizeSlider.value = Mathf.Lerp(startValue, endValue, progress);

				yield return null;
			}
			yield return null;
		}

		System.Collections.IEnumerator WaitToPlayGameOverAudioClip()
		{
			yield return new WaitForSeconds(_delayPlayGameOverAudioClip);
			UnitySingleton<AudioController>.instance.PlayBg(_gameOverAudioClip);
		}

		/// <summary>
		/// Shows the crown when this level's score ties or beats the stored high score.
		/// </summary>
		public void OnLevelProgressAnimationCompleted()
		{
			if (_levelScore >= _highScore)
			{
				_crownPanel.SetActive(true);
				UnitySingleton<AudioController>.instance.PlayAudio(_crownAppearAudioClip);
			}
		}

		public void OnNormalCollectBtnClick()
		{
			// The second argument is passed through to CollectGemAnimation.Play; a finished video
			// passes 8 instead of 6.
			Balance(LevelGemBar.instance.GetGemNumber(), 6);
		}

		public void OnDoubleCollectBtnClick()
		{
			if (_isVideoAdStart)
			{
				return;
			}
			_isVideoAdStart = true;

			Fancy.FancyAnalytics.CustomEvent("shuangbei", AnalyticsHelper.CurrentLevel);

			// A finished video credits double gems and counts toward videoAdsTotal, a skipped one
			// still credits the plain amount, and any other result only shows a message. The
			// reward video is preloaded again after every result.
			AdsCenter.ShowAdOnce(AdType.RewardVideo, ad =>
			{
				Debug.Log("video reward callback, " + ad.result);
				_isVideoAdStart = false;
				AdsHistory.instance.fullScreenVideoCounter = 0;

				var result = ad.result;
				if (result == AdResult.Finished)
				{
					AdsHistory.instance.videoAdsTotal++;
					AdsHistory.instance.Save();
					Balance(LevelGemBar.instance.GetGemNumber() * _videoRewardMultipler, 8);
				}
				else if (result == AdResult.Skipped)
				{
					Balance(LevelGemBar.instance.GetGemNumber(), 6);
				}
				else
				{
					UnitySingleton<MessageBar>.instance.AddToQueue("failure to play video", 1);
				}

				AdsCenter.PreloadAd(AdType.RewardVideo);
			});
		}

		public void OnPrizeButtonCLick()
		{
			if (_isVideoAdStart)
			{
				return;
			}
			_isVideoAdStart = true;

			Fancy.FancyAnalytics.CustomEvent("shuangbei", AnalyticsHelper.CurrentLevel);

			// A positive multiplier resets the prize counter to zero and credits gems times that
			// multiplier. Zero or less credits nothing and leaves Balance free for another button.
			_prizeController.Show(prizeMultipler =>
			{
				Debug.Log("multipler: " + prizeMultipler + ", " + LevelGemBar.instance.GetGemNumber());
				_isVideoAdStart = false;

				if (prizeMultipler > 0)
				{
					AdsHistory.instance.fullScreenVideoCounter = 0;
					AdsHistory.instance.rewardVideoLevelPassed = 0;
					AdsHistory.instance.Save();
					Balance(LevelGemBar.instance.GetGemNumber() * prizeMultipler, 6);
				}
			});
		}

		/// <summary>
		/// Returns false on every call after the first per enable, so a second button press or a
		/// late ad callback cannot start a second collection.
		/// </summary>
		private bool Balance(long gems, int count)
		{
			if (_done)
			{
				return false;
			}
			_done = true;

			BaseAnimationController bac = GetComponent<BaseAnimationController>();
			bac.Out(null);
			// The handler clears itself on its first run, so later exit animations of the same
			// component do not repeat the collection.
			bac.outFinishAction = () =>
			{
				bac.outFinishAction = null;
				if (gems > 0)
				{
					UnitySingleton<AudioController>.instance.PlayAudio(_collectGemAudioClip);
				}
				_collectGemAnimation.Play(gems, () =>
				{
					// Both branches raise _uiRestartEvent; the level result only decides whether
					// the menu offers a restart or the next level.
					if (SessionStats.instance.currentLevel.progressLeft > 0)
					{
						_uiRestartEvent.Raise ();

						_mainMenuController.ShowRestartGame();
					}
					else
					{
						_uiRestartEvent.Raise ();

						_mainMenuController.ShowNextLevel();
					}
				}, count);
			};
			return true;
		}
	}
}
