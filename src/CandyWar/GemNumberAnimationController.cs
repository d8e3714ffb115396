/*
 * Shows a floating "+value" label above a gem. The label object is instantiated once per
 * controller, reused, and placed at the gem's screen position. It then rises while its colour
 * pulses and it rocks about z. All three tweens are created on each Play and destroyed when the
 * rise ends.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CandyWar
{
	public class GemNumberAnimationController : GemUIAnimationController 
	{
		[SerializeField]
		private GameObject _animationPrefab;
		[SerializeField]
		private float _moveSpeed = 100f;
		[SerializeField]
		private float _moveDuration = 2f;
		[SerializeField]
		private Color _startColor;
		[SerializeField]
		private Color _endColor;
		[SerializeField]
		private float _changeColorDuration = 0.2f;
		[SerializeField]
		private float _rotateDuration = 1f;
		[SerializeField]
		private float _rotateAngle = 15f;

		private Transform _animationRoot;
		private Text _number;

		private RectTransform _rootRect;


		private GoTween _colorTween;
		public override void Play ()
		{
			if( _animationRoot == null )
			{
				GameObject go = CreateUIObject(_animationPrefab);
				_animationRoot = go.transform;

				_number = go.GetComponentInChildren<Text>();
				_rootRect = go.GetComponent<RectTransform>();
			}
			AlignObjectWithGem(_animationRoot);

			_number.text = "+" + _gem.value.ToString();
			// The rocking starts at +_rotateAngle and ping-pongs to -_rotateAngle endlessly until
			// the tween is destroyed.
			_animationRoot.transform.localEulerAngles =new Vector3( 0, 0, _rotateAngle);
			GoTween rotateTween = Go.to( _animationRoot,_rotateDuration, new GoTweenConfig().localEulerAngles( new Vector3(0,0,-_rotateAngle), false ).setIterations(-1,GoLoopType.PingPong) );

			_number.color = _startColor;
			StartTweenColor();
			// The local copy keeps this play's colour tween, since a later Play overwrites
			// _colorTween.
			var colorTween = _colorTween;
			Vector3 des = _rootRect.anchoredPosition;
			// The rise distance is speed times duration, 100 × 2 = 200 units with the defaults.
			des.y += _moveSpeed * _moveDuration;

			_animationRoot.gameObject.SetActive(true);

			Go.to( _rootRect, _moveDuration, 
			       new GoTweenConfig().anchoredPosition(des)
			                          .onComplete(tween => {
				// Each play destroys its own tweens; only the latest play hides the number.
				colorTween.destroy();
				rotateTween.destroy();
				if(_colorTween == colorTween)
					_animationRoot.gameObject.SetActive(false);
			}) );
		}

		void StartTweenColor()
		{
			_colorTween = Go.to( _number, _changeColorDuration, new GoTweenConfig()
			                .colorProp( "color", _endColor).setIterations( -1, GoLoopType.PingPong) );
		}
	}
}
