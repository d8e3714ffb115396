using UnityEngine;

namespace CandyWar
{
    /// <summary>
    /// A wobble: each time it is enabled, the RectTransform rocks _angle degrees either side of its
    /// rotation, _swings times, then rests where it began and the component disables itself.
    /// </summary>
    public class PingPongRotateRectTransformAnimation : MonoBehaviour
    {
        [SerializeField]
        private RectTransform _target;

        [SerializeField]
        private float _angle = 10f;

        [SerializeField]
        private float _swingDuration = 0.05f;

        [SerializeField]
        private int _swings = 4;

        private GoTween _tween;
        private Vector3 _restAngles;

        private Transform target
        {
            get { return _target != null ? _target : transform; }
        }

        private void OnEnable()
        {
            _restAngles = target.localEulerAngles;
            target.localEulerAngles = _restAngles - new Vector3(0f, 0f, _angle);
            // Relative, so the swing never wraps around through 360 degrees.
            _tween = Go.to(target, _swingDuration, new GoTweenConfig()
                .localEulerAngles(new Vector3(0f, 0f, _angle * 2f), true)
                .setIterations(_swings, GoLoopType.PingPong)
                .onComplete(tween => {
                    _tween = null;
                    enabled = false;
                }));
        }

        private void OnDisable()
        {
            if (_tween != null)
            {
                _tween.destroy();
                _tween = null;
            }
            target.localEulerAngles = _restAngles;
        }
    }
}
