/*
 * Moves a boss across the screen in a horizontal sine sweep with a vertical bob. It first drops in
 * from above, then keeps sweeping. Update runs UpdateAppearing until the drop is done, then
 * UpdateNormal; both share _moveProgress, so the sweep goes on without a jump. LateUpdate records
 * the position after all Updates, so _moveDirection is the movement of the latest frame, and
 * Rotate tilts the boss from the same phase.
 */
using UnityEngine;

namespace CandyWar {
    public class BossMovement : EnemyMovement
    {
        enum BossState {
            Appearing,
            Normal
        }

		public float gameHeight;
        public float gameWidth;
        public float gameHalfWidth;

        public float bossWidth;
        public float bossHeight;
        public Vector3 bossOriginPos;

        private BossState _state;
        private float _moveProgress;
        private float _appearProgress;
        private Vector3 _lastPosition;
        private Vector3 _moveDirection;

        protected void Start()
        {
            // Puts the boss on its path right away instead of waiting for the first Update.
            UpdateAppearing();
        }

        protected override void Update()
        {
            switch (_state)
            {
            case BossState.Appearing:
                UpdateAppearing();
                break;
            case BossState.Normal:
                UpdateNormal();
                break;
            }
        }

        private void UpdateAppearing()
        {
            float deltaProgress = Time.deltaTime * 0.6f;
            // The sweep phase moves forward 1.5 radians per second.
            _moveProgress += deltaProgress * 2.5f;

            // The drop takes about 1 / 0.35 ≈ 2.9 seconds.
            _appearProgress += Time.deltaTime * 0.35f;
            var y = Lerp(gameHeight, 0, _appearProgress);

            Vector3 newPosition = transform.position;
			// The amplitude is half the width minus half the boss, so the boss's edges stay inside
			// the play area.
			newPosition.x = bossOriginPos.x + Mathf.Sin(_moveProgress) * (gameHalfWidth - bossWidth * 0.5f);
			newPosition.y = bossOriginPos.y + Mathf.Cos(_moveProgress * 2) * (bossHeight * 0.3f) + y;

            // At t = 1 the eased drop is exactly 0, so leaving out the y term in Normal causes no
            // jump; the progress is cleared for reuse.
            if (_appearProgress >= 1.0f) {
                _appearProgress = 0;
                _state = BossState.Normal;
            }

            transform.position = newPosition;
            _moveDirection = transform.position - _lastPosition;
            Rotate();
        }

        private void UpdateNormal()
        {
            Vector3 newPosition = transform.position;
            float deltaProgress = Time.deltaTime * 0.6f;
            // _velocityMultipler from EnemyMovement scales only the phase speed, not the sweep
            // size.
            _moveProgress += deltaProgress * 2.5f * _velocityMultipler;
            newPosition.x = bossOriginPos.x + Mathf.Sin(_moveProgress) * (gameHalfWidth - bossWidth * 0.5f);
            newPosition.y = bossOriginPos.y + Mathf.Cos(_moveProgress * 2) * (bossHeight * 0.3f);

            transform.position = newPosition;
			_moveDirection = transform.position - _lastPosition;
			Rotate();
        }

        void LateUpdate()
        {
            _lastPosition = transform.position;
        }

        public Vector3 MoveDirection() {
            return _moveDirection;
        }

        private void Rotate()
        {
            Vector3 newAngles = transform.localEulerAngles;
            // Cosine is the rate of change of the sine sweep, so the tilt peaks at ±10 degrees at
            // the centre, where horizontal speed is highest, and is zero at the turning points.
            newAngles.z = Mathf.Cos(_moveProgress) * -10;
            transform.localEulerAngles = newAngles;
        }

		public static float EaseInOutQuad(float x)
		{
			// Quadratic ease-in then ease-out: 0.25 gives 0.125 and 0.75 gives 0.875.
			var t = x * 2; 
			if (t < 1) 
				return 0.5f * t * t; 
			return -0.5f * ((t - 1) * (t - 3) - 1); 
		}

        public static float Lerp(float a, float b, float t) {
            t = EaseOutBack(t);
            return a + t * (b - a);
        }

        public static float EaseOutBack(float x) {
            float rx = x - 1;
            // Back ease with overshoot: 0 gives 0 and 1 gives 1, but 0.8 gives about 1.046, so
            // Lerp briefly passes b before it settles.
            return rx * rx * (2.70158f * rx + 1.70158f) + 1;
        }
    }

}
