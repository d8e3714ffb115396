/*
 * Runs a prize roll behind a reward video: Show opens the panel, the start button plays the video,
 * and only a finished video starts the roll. Two text slots scroll down in turn through the
 * multipliers in _showList. After a random number of full cycles, the roll stops when the slot
 * snapping to the centre shows the prize drawn from the shuffle queue. After a wait, Hide closes
 * the panel and passes the prize to the caller's callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

namespace CandyWar
{
	using Ads = Fancy.Ads.AdsCenter;
	using AdType = Fancy.Ads.AdType;
	using AdResult = Fancy.Ads.AdResult;

	public class PrizeController : MonoBehaviour
	{
		private enum State
		{
			Wait,
			PlayAds,
			PlayPrizeAnimaion,
			End
		}

		[SerializeField]
		private BaseAnimationController _animationController;

		[SerializeField]
		private RectTransform[] _items;

		[SerializeField]
		private Text[] _texts;

		[SerializeField]
		private AudioSource _rollAudioSource;

		[SerializeField]
		private AudioSource _resultAudioSource; 
		
		[SerializeField]
		private Image _light;

		[SerializeField]
		private Image[] _numberBgs;
		
		[SerializeField]
		private float _moveHeight = 160f;
		[SerializeField]
		private float _moveSpeed = 50f;

		[SerializeField]
		private int _minRound = 3;
		[SerializeField]
		private int _maxRound = 6;

		[SerializeField]
		private int[] _showList = { 2, 3, 4, 5 };

		[SerializeField]
		private float _waitDuration = 1.5f;

		[SerializeField]
		private Color _beginColor = Color.white;
		[SerializeField]
		private Color _endColor = Color.gray;

		/// <summary>
		/// Awake fills this once with the prize values 2 to 5, and GetNext picks each roll's prize.
		/// </summary>
		private ShuffleQueue<int> _prizeQueue = new ShuffleQueue<int>();

		private State _state;

		private int _currentPrize;
		private int _randomRound;
		private int _currentRound;
		
		private int _nextShowIndex;		

		private int _maxPrize = 5;

		private Action<int> _retCallback;

		private void Awake()
		{
			_prizeQueue.Add(2, 1);
			_prizeQueue.Add(3, 2);
			_prizeQueue.Add(4, 2);
			_prizeQueue.Add(5, 1);
		}

		public void Show(Action<int> callback)
		{
			// Cancels any wait or colour cycling left over from an earlier roll.
			this.StopAllCoroutines();
						
			_currentPrize = 0;

			foreach(var bg in _numberBgs)
			{
				bg.color = _beginColor;
			}

			_light.gameObject.SetActive(false);

			_retCallback = callback;
			_state = State.Wait;
			_animationController.In();
		}

		public void Hide()
		{
			// The panel cannot be closed while the roll is running.
			if (_state == State.PlayPrizeAnimaion)
			{
				return;
			}

			var callback = _retCallback;
			_retCallback = null;

			_animationController.outFinishAction = delegate
			{
				_animationController.outFinishAction = null;
				if (callback != null)
				{
					// Reports 0 unless a roll has run since Show reset _currentPrize.
					callback(_currentPrize);
				}
			};
			_state = State.Wait;
			_animationController.Out(null);
		}

		public void OnStartButtonClick()
		{
			if (_state != State.Wait)
			{                
				return;
			}
			_state = State.PlayAds;

			// If the video does not finish, _state stays PlayAds, so further start clicks are
			// ignored until Show resets it. The next reward video is preloaded either way.
			Ads.ShowAdOnce(AdType.RewardVideo, (ad) => {
				if(ad.result == AdResult.Finished)
				{
					StartPrizeAnimation();
			
					AdsHistory.instance.videoAdsTotal += 1;
					AdsHistory.instance.Save();
				}

				Ads.PreloadAd(AdType.RewardVideo);
			});
		}

		void StartPrizeAnimation()
		{
			_state = State.PlayPrizeAnimaion;

			_currentPrize = _prizeQueue.GetNext();
			
			Debug.Log("current price: " + _currentPrize);

			// The int overload of Random.Range excludes the maximum, so the defaults give 3, 4 or
			// 5 full cycles.
			_randomRound = UnityEngine.Random.Range(_minRound, _maxRound);
			_currentRound = 0;
			
			_nextShowIndex = 0;
			// Seeds each slot with the next multiplier, leaving _nextShowIndex at 2 when there are
			// two slots.
			for(int index = 0; index < _items.Length; index++)
			{
				_texts[index].text = $"X{ _showList[_nextShowIndex] }";
				_nextShowIndex++;
			}

			_rollAudioSource.Play();
		}


		void Update()
		{
			UpdatePrizeAnimation();
		}

		void UpdatePrizeAnimation()
		{
			if (_state != State.PlayPrizeAnimaion)
			{
				return;
			}

			var distance = _moveSpeed * Time.deltaTime;
			
			for(int index=0; index < _items.Length; index++)
			{
				var item = _items[index];

				var pos = item.anchoredPosition;
				pos.y -= distance;
				item.anchoredPosition = pos;
				// Assumes exactly two slots: the other slot is index 1 for slot 0 and 0 otherwise.
				int otherIndex = index == 0 ? 1 : 0;

				// A slot that has fallen _moveHeight below centre wraps to _moveHeight above it
				// and takes the next multiplier, while the other slot snaps to 0. With the
				// defaults this happens every 160 / 50 = 3.2 s.
				if (pos.y <= -_moveHeight)
				{
					var txt = _texts[otherIndex];
					if(_currentRound >= _randomRound)
					{						
						// Texts look like "X3", so Contains finds the prize digit once enough
						// cycles have passed.
						if(txt.text.Contains(_currentPrize.ToString()))
						{
							prizeAnimationDone();							
						}
					}

					txt = _texts[index];
					txt.text = $"X{ _showList[_nextShowIndex] }";			
					
					pos.y = _moveHeight;
					item.anchoredPosition = pos;

					item = _items[otherIndex];
					pos.y = 0;
					item.anchoredPosition = pos;					
					
                    _nextShowIndex += 1;

                    //不够需要做轮回处理
                    if (_nextShowIndex >= _showList.Length)
                    {
                        // A cycle counts when the list wraps, which with four multipliers is every
                        // fourth slot wrap.
                        _nextShowIndex = 0;
						_currentRound++;
                    }
					
					// Only one slot wraps per frame.
					break;
				}
			}
		}
		
		void prizeAnimationDone()
		{
			_state = State.End;
			StartCoroutine(waitToCallback());
			_rollAudioSource.Stop();
			_resultAudioSource.Play();

			// The light shows only for the top prize, 5.
			if(_currentPrize == _maxPrize)
			{
				_light.gameObject.SetActive(true);
			}

			StartCoroutine(ChangeBg());
		}

		IEnumerator ChangeBg()
		{
			float progress = 0;
			while(_state != State.Wait)
			{
				// Doubling the time makes the colour sweep from _beginColor to _endColor every
				// half second, then jump back.
				progress += Time.deltaTime * 2;
				var nProgress = Mod(progress, 1);

				foreach(var bg in _numberBgs)
				{
					bg.color = Color.Lerp(_beginColor, _endColor, nProgress);
				}
				yield return null;
			}
		}

		public static float Mod(float input, float range)
		{
			
			var t = input % range;
			// Keeps the result in [0, range) for negative input: Mod(-0.25, 1) gives -0.25 + 1 =
			// 0.75.
			return t >= 0 ? t : t + range;			
		}

		IEnumerator waitToCallback()
		{
			yield return new WaitForSeconds(_waitDuration);
			// Stops ChangeBg before its Wait check can end it; _state is End here, so Hide goes
			// ahead.
			this.StopAllCoroutines();
			Hide();
		}		
	}
}
