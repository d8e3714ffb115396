/*
 * Decides whether to pay out gems earned while offline, and for larger amounts shows a panel
 * offering a plain collect or an ad-doubled collect. CheckOfflineIncome runs the check only when
 * the static payoutCheckNeeded flag is set, then clears it. Finished paths hide this object and
 * call OnFinishAction through DisableAndCallback. The payout time is recorded as soon as the
 * amount is read, before the player collects from the panel.
 */
using UnityEngine;
using Fancy.Ads;
using UnityEngine.UI;
using System;

namespace CandyWar
{
	public class OfflineIncomeController : MonoBehaviour
	{
		public static bool payoutCheckNeeded = true;

		[SerializeField]
		private Text gemEarnedText;
		[SerializeField]
		private Text doubleEarnedText;

		[SerializeField]
		private AudioClip _collectAudioClip;

		[SerializeField]
		private AudioClip _doubleAudioClip;

		[SerializeField]
		private GameObject _doubleButton;

		[SerializeField]
		private BaseAnimationController _animationController;

		[SerializeField]
		private CollectGemAnimation _collectGemAnimation;

		public System.Action OnFinishAction;
		private long _gemEarned;

		public bool CheckOfflineIncome()
		{
			if (payoutCheckNeeded)
			{
				payoutCheckNeeded = false;
				gameObject.SetActive(true);
				// Returns true only when the collect panel was shown.
				return DoOfflinePayoutCheck();
			}
			else
			{
				DisableAndCallback();
			}

			return false;
		}

		private void OnEnable()
		{
			if (AdsCenter.IsAvailable())
			{
				_doubleButton.SetActive(true);
			}
			else
			{
				_doubleButton.SetActive(false);
			}
		}

		public void onGemEarnedButtonClick()
		{
			FadeOut();
			UnitySingleton<AudioController>.instance.PlayAudio(_collectAudioClip);
			_collectGemAnimation.Play(_gemEarned, null, 6);
		}

		public void OnDoubleBonusButtonClick()
		{
			AdsCenter.ShowAdOnce(AdType.RewardVideo, (ad) => {
				AdResult result = ad.result;
				if (result == AdResult.Finished)
				{
					// The amount doubles only for a finished video. A skipped video pays the
					// single amount, and any other result leaves the panel up with a message.
					_gemEarned *= 2;
					
					FadeOut();
					UnitySingleton<AudioController>.instance.PlayAudio(_doubleAudioClip);
					_collectGemAnimation.Play(_gemEarned, null, 8);

					AdsHistory.instance.videoAdsTotal++;
					AdsHistory.instance.Save();
				}
				else if (result == AdResult.Skipped)
				{
					onGemEarnedButtonClick();
				}
				else
				{
					UnitySingleton<MessageBar>.instance.AddToQueue("failure to play video",1.0f);
				}

				AdsCenter.PreloadAd(AdType.RewardVideo);
			});
		}

		private void PayoutDone()
		{
			IncomeProfile.instance.lastPayoutTime = System.DateTime.Now.Ticks;
			IncomeProfile.instance.Save();
		}

		private bool DoOfflinePayoutCheck()
		{
			_gemEarned = IncomeProfile.instance.GetOfflineIncome();

			if (_gemEarned == 0)
			{
				PayoutDone();
				DisableAndCallback();

				return false;
			}
			else if (_gemEarned < 10 || WeaponProfile.instance.fireRateLevel < 1)
			{
				AddGems();
				PayoutDone();

				DisableAndCallback();
				return false;
			}
			else
			{
				gemEarnedText.text = _gemEarned.ToBriefNumber();
				doubleEarnedText.text = (_gemEarned * 2).ToBriefNumber();

				FadeIn();

				PayoutDone();

				return true;
			}
		}

		private void AddGems()
		{
			PlayData.instance.gemBalance += _gemEarned;
			PlayData.instance.Save();

			GemBar.instance.CollectGem(_gemEarned);
		}

		private void FadeIn()
		{
			_animationController.In();
		}

		private void FadeOut()
		{
			_animationController.Out(null);
			// The finish action clears itself, so later Out calls on this controller do not hide
			// the panel again.
			_animationController.outFinishAction = () => {
				_animationController.outFinishAction = null;
				DisableAndCallback();
			};
		}

		private void DisableAndCallback()
		{
			gameObject.SetActive(false);

			if (OnFinishAction != null)
			{
				OnFinishAction();
			}
		}
	}
}
