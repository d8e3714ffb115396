using UnityEngine;

namespace CandyWar
{
    /// <summary>
    /// While enabled, the object's scale pulses between its scale at enable time and _scale.
    /// Disabling stops it where it is.
    /// </summary>
    public class GoTweenLocalScaleAnimation : MonoBehaviour
    {
        [SerializeField]
        private Vector3 _scale = new Vector3(1.1f, 1.1f, 1f);

        [SerializeField]
        private float _duration = 0.5f;

        private GoTween _tween;

        private void OnEnable()
        {
            _tween = Go.to(transform, _duration, new GoTweenConfig()
                .scale(_scale)
                .setIterations(-1, GoLoopType.PingPong));
        }

        private void OnDisable()
        {
            if (_tween != null)
            {
                _tween.destroy();
                _tween = null;
            }
        }
    }
}
