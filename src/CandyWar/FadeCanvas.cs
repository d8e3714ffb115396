/*
 * Fades the overlay Image from startColor to endColor each time the object is enabled, then
 * optionally raises onComplete and deactivates itself, so enabling it again replays the fade.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace CandyWar
{
	public class FadeCanvas : MonoBehaviour 
	{
		[SerializeField]
		Image overlay;

		public UnityEvent onComplete;

		[SerializeField]
		Color startColor = Color.black;
		[SerializeField]
		Color endColor   = Color.clear;
		[SerializeField]
		float fadeInDuration = 0.4f;

		GoTweenConfig _tweenConfig;
		bool _shouldCallback = true;

		public void ShouldFadeInFinishedNeedCallback(bool shouldCallback)
		{
			_shouldCallback = shouldCallback;
		}

		void OnEnable()
		{
			overlay.color = startColor;
			// The tween config is built once and reused on later enables, so endColor and the
			// easing are only read on the first enable.
			if ( _tweenConfig == null )
			{
				_tweenConfig = new GoTweenConfig();
				_tweenConfig.colorProp("color", endColor);
				_tweenConfig.easeType = GoEaseType.CircOut;
				_tweenConfig.onCompleteHandler = FadeInFinished;
			}
			Go.to( overlay, fadeInDuration, _tweenConfig );
		}

		void FadeInFinished(AbstractGoTween tween)
		{
			// Callers can suppress onComplete through ShouldFadeInFinishedNeedCallback, and the
			// flag stays as set until changed.
			if ( _shouldCallback )
				onComplete.Invoke();
			gameObject.SetActive(false);
		}
	}
}
