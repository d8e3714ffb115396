/*
 * Singleton gem counter. It starts from the saved gem balance, parked at _endedPosition until In
 * slides it to its laid-out position. CollectGem adds to the displayed number at once and triggers
 * a brief scale bump. Update then eases the display back down whenever it exceeds PlayData's
 * balance.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CandyWar
{
	public class GemBar : MonoBehaviour {

		public static GemBar instance {get; private set;}

		[SerializeField]
		private Vector2 _endedPosition;

		[SerializeField]
		private float bumpDuration = 0.4f;

		[SerializeField]
		private float _animationDuration = 0.2f;

		private long _displayNumber;

		[SerializeField]
		private AdjustPositionByTextLength _positionAdjuster;

		[SerializeField]
		private RectTransform _gemIcon;

		private RectTransform _rectTransform;

		private Vector2 _gemBarPosition;

		// bump stuff
		private bool  _bumping;
		private float _bumpStartTime;


		public void CollectGem( long gemValue )
		{
			_displayNumber += gemValue;

			if( !_bumping )
			{
				// A bump already running is not restarted, so rapid collections produce a single
				// bump.
				_bumping = true;
				_bumpStartTime = Time.time;
			}
			_positionAdjuster.UpdateText( StringExtensions.ToBriefNumber( _displayNumber) );
		}

		/// <summary>
		/// A second GemBar destroys its whole GameObject and the first instance is kept.
		/// </summary>
		void Awake()
		{
			//singleton
			if(instance == null)
			{
				instance = this;
				
				_rectTransform = GetComponent<RectTransform>();
				
				Init ();
			}
			else
			{
				Destroy(gameObject);
			}

		}
		void Init()
		{
			// The laid-out position is stored before the bar is moved off to _endedPosition, so In
			// can bring it back there.
			_gemBarPosition = _rectTransform.anchoredPosition;
			_displayNumber = PlayData.instance.gemBalance;
			_positionAdjuster.UpdateText( StringExtensions.ToBriefNumber( _displayNumber) );
			_rectTransform.anchoredPosition = _endedPosition;
		}


		void OnDestroy()
		{
			if(instance == this)
			{
				instance = null;
			}
		}

		// Update is called once per frame
		void Update () 
		{
			if(_bumping)
			{
				float t = (Time.time - _bumpStartTime) / bumpDuration;
				// Scale follows half a sine wave that peaks at 1.15 at the midpoint; e.g. with
				// bumpDuration 0.4, t = 0.5 at 0.2 s gives 1.15.
				float scale = 1 + Mathf.Sin( t * Mathf.PI ) * 0.15f;
				
				if( t >= 1)
				{
					_rectTransform.localScale = Vector3.one;
					_bumping = false;
				}
				else
				{
					_rectTransform.localScale = Vector3.one * scale;
				}
			}

			var balance = PlayData.instance.gemBalance;
			// The display only counts down toward the balance here: gaps over 100 shrink by 5% per
			// frame, gaps over 5 by 5, and smaller ones by 1. For example, a display of 1300
			// against a balance of 1000 drops by 15 first.
			if (_displayNumber > balance) 
			{
				if ( _displayNumber > balance + 100 )
				{
					_displayNumber -= (long)((_displayNumber - balance) * 0.05f);
				}
				else if( _displayNumber > balance + 5 )
				{
					_displayNumber -= 5;
				}
				else
				{
					_displayNumber -= 1;
				}
				_positionAdjuster.UpdateText( StringExtensions.ToBriefNumber( _displayNumber) );
			}
		}

		public RectTransform GetGemIcon()
		{
			return _gemIcon;
		}

		//into view
		public void In( float delay = 0f )
		{
			Go.to( _rectTransform, _animationDuration, new GoTweenConfig()
				.anchoredPosition(_gemBarPosition)
				.setEaseType(GoEaseType.BounceOut)
				.setDelay(delay) );
		}

		//exit view
		public void Out( float delay = 0f )
		{
			Go.to( _rectTransform, _animationDuration, new GoTweenConfig()
				.anchoredPosition(_endedPosition)
				.setEaseType(GoEaseType.BounceOut)
				.setDelay(delay) );
		}
	}
}
