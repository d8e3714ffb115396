/*
 * Plays the boss-level intro banner. Reset reads the current level from SessionStats and either
 * shows bossPanel with its animation and two sounds, or hides it. The animation is a chain of Go
 * tweens. First, after _delayTime, the icon and text panels slide back along x from offset starts
 * while the background grows in y from zero. When the scale tween finishes, the panel shakes, then
 * its CanvasGroup fades to transparent after fadeoutDelay and the panel deactivates.
 * onBossUIAppear fires when the intro starts; onBossUIDisappear fires when the panel is hidden,
 * either at once on non-boss levels or at the end of the fade.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CandyWar
{
	public class BossAppearAnimationController : MonoBehaviour 
	{
		public float duration = 1f;

		public UnityAction onBossUIAppear; 
		public UnityAction onBossUIDisappear;

		[SerializeField]
		private GameObject bossPanel; 

		//text panel
		[SerializeField]
		private GameObject textPanel; 

		//icon panel
		[SerializeField]
		private GameObject iconPanel; 

		//background
		[SerializeField]
		private GameObject background;



		[SerializeField]
		private float _delayTime = 0.6f;

		[SerializeField]
		private AudioClip _appearAudioClip;
		[SerializeField]
		private AudioClip _appearAudioClip2;

		[SerializeField]
		private float textPanelStartX = 671.9f;


		[SerializeField]
		private float iconStartX = -651.9f;

		//move animated object to original position within duration time
		[SerializeField]
		private float moveDuration = 0.5f;

		[SerializeField]
		private float scaleDuration = 0.5f;

		[SerializeField]
		private float shakeDuration = 1f;

		[SerializeField]
		private float fadeoutDelay = 1f;

		[SerializeField]
		private float fadeoutDuration = 2.5f;

		[SerializeField]
		private Vector3 shakeMagnitude = Vector3.one;

		private LevelStats _currentLevel;
		private CanvasGroup _cg;
		/// <summary>
		/// Both delegates are invoked without a null check, so listeners must be assigned before
		/// Reset runs.
		/// </summary>
		public void Reset()  
		{
			_currentLevel = SessionStats.instance.currentLevel;

			if (_currentLevel.IsBossLevel()) 
			{
				bossPanel.SetActive (true);
				PlayAppearAnimation ();
				UnitySingleton<AudioController>.instance.PlayAudio(_appearAudioClip); 
				UnitySingleton<AudioController>.instance.PlayAudio(_appearAudioClip2); 

				onBossUIAppear.Invoke ();
			} 
			else 
			{
				bossPanel.SetActive (false);

				onBossUIDisappear.Invoke ();
			}
		}

		private void PlayAppearAnimation()
		{
			_cg = bossPanel.GetComponent<CanvasGroup> ();
			// Alpha is set back to 1 because a previous run's fade leaves it at 0.
			_cg.alpha = 1;
			PlayMoveXAnimaition(iconPanel, moveDuration, iconStartX);
			PlayMoveXAnimaition(textPanel, moveDuration, textPanelStartX);
			PlayScaleYAnimaition(background, scaleDuration, 0);
		}

		private void PlayMoveXAnimaition( GameObject go ,float duration ,float startX  ) 
		{
			RectTransform rt =  go.GetComponent<RectTransform> ();

			// The laid-out position is captured as the destination before the panel jumps to
			// startX, so the tween returns it to where it was placed; e.g. iconPanel jumps to x =
			// -651.9 and slides back.
			Vector3 des = rt.anchoredPosition;
			Vector3 orig = rt.anchoredPosition;

			orig.x = startX;
			rt.anchoredPosition = orig;

			Go.to (rt, duration, new GoTweenConfig().anchoredPosition(des).setDelay(_delayTime));
		}

		private void PlayScaleYAnimaition( GameObject go ,float duration ,float startScaleY  ) 
		{
			RectTransform rt =  go.GetComponent<RectTransform> ();

			Vector3 des = rt.localScale;
			Vector3 orig = rt.localScale;

			orig.y = startScaleY;
			rt.localScale = orig;
			// Only this tween's completion starts the shake, so the shake-and-fade chain is timed
			// from _delayTime plus scaleDuration, not from the move tweens.
			Go.to (rt, duration, new GoTweenConfig().scale(des).setDelay(_delayTime).
				onComplete ( tween => 
				{ 
					OnScaleCompleted();
				} 
				));
		}

		void OnScaleCompleted() 
		{
			StartShakeAndFadeOut ();
		}

		void StartShakeAndFadeOut() 
		{
			// The shake lasts shakeDuration, then the fade waits fadeoutDelay and runs for
			// fadeoutDuration; with the defaults the panel hides 0.6 + 0.5 + 1 + 1 + 2.5 = 5.6
			// seconds after Reset.
			Go.to(bossPanel.transform, shakeDuration, new GoTweenConfig().shake(shakeMagnitude, GoShakeType.Position, 1)
				.onComplete ( tween => 
				{
					Go.to( _cg, fadeoutDuration, new GoTweenConfig().floatProp("alpha", 0f, false).
						setDelay(fadeoutDelay)
						.onComplete ( fadeTween => 
						{ 
							bossPanel.SetActive (false);
							onBossUIDisappear.Invoke ();
						} 
						));
				} 
				));
		}


	}
}
