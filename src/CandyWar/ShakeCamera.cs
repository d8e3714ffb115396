using UnityEngine;

namespace CandyWar
{
    /// <summary>
    /// Shakes the object it sits on (the camera) around its resting place, fading out over the
    /// shake's duration. A new shake replaces a weaker running one.
    /// </summary>
    public class ShakeCamera : UnitySingleton<ShakeCamera>
    {
        [SerializeField] private float _explosionAmplitude = 0.15f;
        [SerializeField] private float _explosionDuration = 0.25f;
        // per enemy size step, so a big enemy hits the ground harder
        [SerializeField] private float _groundHitAmplitude = 0.04f;
        [SerializeField] private float _groundHitDuration = 0.15f;

        private Vector3 _restPosition;
        private float _amplitude;
        private float _duration;
        private float _timeLeft;

        public void PlayExplosionShake()
        {
            Play(_explosionAmplitude, _explosionDuration);
        }

        public void PlayGroundHitShake(int hitSize)
        {
            // Size 1 enemies (hitSize 0) do not shake the ground.
            if (hitSize > 0)
            {
                Play(_groundHitAmplitude * hitSize, _groundHitDuration);
            }
        }

        private void Play(float amplitude, float duration)
        {
            if (_timeLeft > 0 && _amplitude * _timeLeft / _duration >= amplitude)
            {
                return;
            }
            if (_timeLeft <= 0)
            {
                _restPosition = transform.localPosition;
            }
            _amplitude = amplitude;
            _duration = duration;
            _timeLeft = duration;
        }

        private void LateUpdate()
        {
            if (_timeLeft <= 0)
            {
                return;
            }
            _timeLeft -= Time.deltaTime;
            if (_timeLeft <= 0)
            {
                transform.localPosition = _restPosition;
                return;
            }
            Vector3 offset = Random.insideUnitCircle * (_amplitude * _timeLeft / _duration);
            transform.localPosition = _restPosition + offset;
        }
    }
}
