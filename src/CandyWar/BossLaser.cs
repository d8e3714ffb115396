/*
 * Stops the boss from time to time, turns it upright while lifting it by _offsetY, fires a laser
 * for a fixed time, then eases back to its earlier pose and lets it move again. Update follows a
 * four-state cycle: Finish → RotateTo → Start → RotateFrom → Finish. _timer holds an absolute
 * Time.time deadline, used first for the wait before a shot and then for the end of firing. The
 * begin and end pose fields are recorded when a turn starts and swapped for the return trip.
 * StartFury shortens the random gap between shots.
 */
using UnityEngine;
using System;

namespace CandyWar {
    public class BossLaser : MonoBehaviour
    {
        [SerializeField] private BossMovement _movement;
        [SerializeField] float _firstDelay = 5f;
        [SerializeField] float _lasterDuration = 5f;
        [SerializeField] private GameObject _laser;
        [SerializeField] private int _minInterval = 3;
        [SerializeField] private int _maxInterval = 6;

        [SerializeField] private float _rotateDuration = 0.2f;
        [SerializeField] private float _offsetY = 0.5f;
        [SerializeField] private int _minAccelerationTime = 1;
        [SerializeField] private int _maxAccelerationTime = 2;

        private Quaternion _beginRotation;
        private Quaternion _endRotation;
        private Vector3 _beginPosition;
        private Vector3 _endPosition;
        private float _runTime;
        private float _timer;
        private FireState _state;

        protected virtual void Start()
        {
            // The first shot waits the extra first delay plus one random gap.
            _timer = Time.time + _firstDelay + RandomInterval();
            _state = FireState.Finish;
        }

        protected virtual void Update()
        {
            switch (_state)
            {
                case FireState.Finish:
                    WaitToStart();
                    break;
                case FireState.RotateTo:
                    RotateTo();
                    break;
                case FireState.Start:
                    WaitToFinish();
                    break;
                case FireState.RotateFrom:
                    RotateFrom();
                    break;
            }
        }

        private void WaitToStart()
        {
            if (Time.time < _timer)
                return;

            // Movement stays off for the whole shot so its Update doesn't fight the pose blending;
            // RotateFrom turns it back on.
            _movement.enabled = false;
            _state = FireState.RotateTo;

            _beginRotation = transform.localRotation;
            _endRotation = Quaternion.identity;

            _beginPosition = transform.position;
            _endPosition = _beginPosition;
            _endPosition.y += _offsetY;

            _runTime = 0;
        }

        private void RotateTo()
        {
            _runTime += Time.deltaTime;
            // Sine ease-out of the clamped ratio: halfway through the duration s is about 0.707,
            // and it stays at 1 once the time is up.
            float s = Mathf.Min(_runTime / _rotateDuration, 1) * Mathf.PI / 2;

            s = Mathf.Sin(s);

            transform.localRotation = Quaternion.Lerp(_beginRotation, _endRotation, s);
            transform.position = Vector3.Lerp(_beginPosition, _endPosition, s);

            if (_runTime >= _rotateDuration)
            {
                _state = FireState.Start;

                LaserStart();

                // The same deadline field now marks when WaitToFinish stops the laser.
                _timer = Time.time + _lasterDuration;
            }
        }

        private void RotateFrom()
        {
            _runTime += Time.deltaTime;
            // Linear and not clamped, but Vector3.Lerp and Quaternion.Lerp clamp t, so the last
            // frame lands exactly on the stored pose.
            float s = _runTime / _rotateDuration;
            transform.position = Vector3.Lerp(_beginPosition, _endPosition, s);
            transform.localRotation = Quaternion.Lerp(_beginRotation, _endRotation, s);

            if (_runTime >= _rotateDuration)
            {
                _state = FireState.Finish;
                _movement.enabled = true;

                _timer = Time.time + RandomInterval();
            }
        }

        private void WaitToFinish()
        {
            if (Time.time < _timer)
                return;

            LaserStop();

            _state = FireState.RotateFrom;

            // Swapping makes the return go from the raised, upright pose back to the pose recorded
            // before firing.
            _endRotation = _beginRotation;
            _beginRotation = transform.localRotation;

            _runTime = 0;

            _endPosition = _beginPosition;
            _beginPosition = transform.position;
        }

        private float RandomInterval()
        {
            // The integer Random.Range leaves out its upper bound, so 3 and 6 give 3, 4 or 5
            // seconds.
            return UnityEngine.Random.Range(_minInterval, _maxInterval);
        }

        public void StartFury()
        {
            // Above level 50 both bounds drop by _maxAccelerationTime; with 2, a range of 3–6
            // becomes 1–4, giving gaps of 1 to 3 seconds.
            var moreValue = PlayData.instance.currentLevel > 50 ? _maxAccelerationTime : _minAccelerationTime;

			_minInterval -= moreValue;
			_maxInterval -= moreValue;
        }

        protected virtual void LaserStart()
        {
            _laser.SetActive(true);
        }

        protected virtual void LaserStop()
        {
            _laser.SetActive(false);
        }

        /// <summary>
        /// Start means the laser is firing; Finish means waiting idle for the next shot.
        /// </summary>
        private enum FireState
        {
            Finish,
            Start,
            RotateTo,
            RotateFrom
        }
    }

}
