/*
 * Keeps a per-level gem total, shows it as brief text and gives the bar a short scale bump when
 * gems are collected. A single instance is kept in the static property: later copies destroy
 * themselves in Awake, and OnDestroy clears the property only if it still points at this object.
 * CollectGem adds to the total and starts a bump, and Update animates the bump over bumpDuration
 * seconds.
 */
using UnityEngine;

namespace CandyWar
{
	public class LevelGemBar : MonoBehaviour
	{
		public static LevelGemBar instance { get; private set; }

		[SerializeField]
		private AdjustPositionByTextLength _positionAdjuster;

		[SerializeField]
		private float bumpDuration = 0.4f;

		[SerializeField]
		private GameObject _gemIcon;

		private bool _bumping = false;

		private float _bumpStartTime;

		private RectTransform _rectTransform;

		private long _displayNumber = 0;

		private void Awake()
		{
			if (instance == null)
			{
				instance = this;

				_rectTransform = GetComponent<RectTransform>();
			}
			else
			{
				Destroy(gameObject);
			}
		}

		private void OnDestroy()
		{
			if (instance == this)
			{
				instance = null;
			}
		}

		public void ResetForNewLevel()
		{
			_displayNumber = 0;

			_positionAdjuster.UpdateText(_displayNumber.ToBriefNumber());
		}

		public long GetGemNumber()
		{
			return _displayNumber;
		}

		public GameObject GetGemIcon()
		{
			return _gemIcon;
		}

		public void CollectGem(long gemValue)
		{
			_displayNumber += gemValue;
			// A collect during a running bump does not restart it, so the bump keeps its first
			// start time.
			if (!_bumping)
			{
				_bumping = true;
				_bumpStartTime = Time.time;
			}

			_positionAdjuster.UpdateText(_displayNumber.ToBriefNumber());
		}

		private void Update()
		{
			if (_bumping)
			{
				float progress = (Time.time - _bumpStartTime) / bumpDuration;
				// Scale follows half a sine wave. With bumpDuration 0.4, at 0.2 s progress is 0.5
				// and the scale is 1 + 1 * 0.15 = 1.15; it falls back toward 1 as progress nears
				// 1.
				float scale = 1 + Mathf.Sin(progress * Mathf.PI) * 0.15f;
				if (progress >= 1)
				{
					// Snaps back to exactly 1, because past progress 1 the sine turns negative and
					// would leave the bar slightly shrunk.
					_rectTransform.localScale = Vector3.one;
					_bumping = false;
				}
				else
				{
					_rectTransform.localScale = Vector3.one * scale;
				}
			}
		}
	}
}
