/*
 * A laser variant that cycles through three attack patterns: the first laser, the second laser,
 * then both. Each has its own animator state and a start effect, and everything turns off when the
 * shot ends.
 */
using UnityEngine;
using Fancy;
using System.Collections;

namespace CandyWar {
    public class SecretBossLaser : BossLaser 
    {
        [SerializeField] private GameObject[] _lasers;
        [SerializeField] private Animator _animator;
        [SerializeField] private GameObject _attackStartVfx;
        private int _currentIndex = 0;
        private string[] _animationStates = new string[] { "Attack1", "Attack2", "Attack" };

        protected override void Start()
        {
            base.Start();

            // The effect stays hidden until the first shot.
            _attackStartVfx.SetActive(false);
        }

        protected override void LaserStart()
        {
            _attackStartVfx.SetActive(true);

            switch(_currentIndex)
            {
                case 0:
                    _lasers[0].SetActive(true);
                    _animator.SetInteger("state", 1);
                    break;
                case 1:
                    _lasers[1].SetActive(true);
                    _animator.SetInteger("state", 2);
                    break;
                case 2:
                    _lasers[0].SetActive(true);
                    _lasers[1].SetActive(true);
                    _animator.SetInteger("state", 3);
                    break;
            }

            // The cycle length is the length of _animationStates, three, which matches cases 0 to
            // 2.
            _currentIndex++;

            if (_currentIndex >= _animationStates.Length)
            {
                _currentIndex = 0;
            }

            // After 0.3 s the state returns to 0, so the animator sees a single pulse of 1, 2 or
            // 3.
            StartCoroutine(ResetAnimatorState());
        }

        private IEnumerator ResetAnimatorState()
        {
            yield return new WaitForSeconds(0.3f);

            _animator.SetInteger("state", 0);
        }

        protected override void LaserStop()
        {
            _attackStartVfx.SetActive(false);

            // Turns off every laser, whichever pattern fired.
            foreach (var laser in _lasers)
            {
                laser.SetActive(false);
            }
        }
    }

}
