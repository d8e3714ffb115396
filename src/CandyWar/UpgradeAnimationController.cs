/*
 * Upgrade screen transition built on BaseAnimationController. A four-state machine accepts In only
 * from OutEnd and Out only from InEnd, so calls made mid-transition are ignored. Entering moves
 * the main camera to the upgrade position, fades the start tip out, fades this panel in and slides
 * _animationPanel from its ended to its original position. Leaving reverses these steps; once the
 * slide ends, it deactivates the object and fades the start tip back in.
 */
using UnityEngine;

namespace CandyWar
{
	public class UpgradeAnimationController : BaseAnimationController 
	{
		enum State_E 
		{
			InStart,
			InEnd,
			OutStart,
			OutEnd
		}

		[SerializeField]
		private RectTransform _animationPanel;
		[SerializeField]
		private Vector2 _animationPanelOriginalPosition;
		[SerializeField]
		private Vector2 _animationPanelEndedPosition;
		[SerializeField]
		private float _fadeDuration = 0.2f;
		[SerializeField]
		private GameObject _startGameTip;
		[SerializeField]
		private Vector3 _cameraOriginalPosition = new Vector3(0f, 2.5f, -10f);
		[SerializeField]
		private Vector3 _cameraUpgradePosition = new Vector3(0f, 0.35f, -10f);
		[SerializeField]
		private float _cameraAnimationDuration = 0.4f;
		[SerializeField]
		private GoEaseType _cameraAnimationEaseType = GoEaseType.QuadOut;
		private GoTween _tween;
		/// <summary>
		/// Starts at OutEnd so the first In is accepted.
		/// </summary>
		State_E _state = State_E.OutEnd;

		public override void In() 
		{
			if ( _state != State_E.OutEnd ) return;
			_state = State_E.InStart;
			base.In();
		}

		public override void Out(GameObject nextPanel)
		{
			if ( _state != State_E.InEnd ) return;
			_state = State_E.OutStart;
			base.Out(nextPanel);
		}

		protected override void OnInStart ()
		{
			// Any earlier entry camera tween is snapped to its end first, so the new one starts
			// from a settled position.
			if ( _tween != null ) _tween.complete();
			_tween = Go.to( Camera.main.transform, _cameraAnimationDuration, 
			                new GoTweenConfig().position(_cameraUpgradePosition).setEaseType(_cameraAnimationEaseType) );
			Go.to( _startGameTip.GetComponent<CanvasGroup>(), _fadeDuration, 
			       new GoTweenConfig().floatProp("alpha", 0f) );
			Go.to( this.GetComponent<CanvasGroup>(), _fadeDuration, 
			                new GoTweenConfig().floatProp("alpha", 1f) );
			_animationPanel.anchoredPosition = _animationPanelEndedPosition;
			Go.to ( _animationPanel, _duration, 
			        new GoTweenConfig()
			        .anchoredPosition( _animationPanelOriginalPosition)
			        .setEaseType( _easeType )
			        .onComplete ( tween => 
			        {
				// The state reaches InEnd only when the slide finishes, and only then can Out
				// proceed.
				_state = State_E.InEnd;
			} ));
		}

		protected override void OnOutStart (GameObject nextPanel)
		{
			Go.to( Camera.main.transform, _cameraAnimationDuration, 
			       new GoTweenConfig().position(_cameraOriginalPosition).setEaseType(_cameraAnimationEaseType) );
			Go.to( this.GetComponent<CanvasGroup>(), _fadeDuration, 
			       new GoTweenConfig().floatProp("alpha", 0f) );
			Go.to ( _animationPanel, _duration, 
			       new GoTweenConfig()
			       .anchoredPosition( _animationPanelEndedPosition)
			       .setEaseType( _easeType )
			       .onComplete ( tween => 
			{
				_state = State_E.OutEnd;
				// Deactivation comes after the state returns to OutEnd, so the next In is
				// accepted.
				gameObject.SetActive(false);
				Go.to( _startGameTip.GetComponent<CanvasGroup>(), _fadeDuration, 
				       new GoTweenConfig().floatProp("alpha", 1f) );
			} ));
		}
	}
}
