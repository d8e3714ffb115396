/*
 * Pet ability that fires fans of pooled arrows while its effect is playing. Init rebuilds the
 * Arrow pool from the prefab. StartEffect works out the wave count, the interval that spreads the
 * waves over duration, the fan angles, damage from level stats and pet upgrades, and the stun
 * length. Update then fires one wave each time the next fire time passes, until the waves run out,
 * and OnDestroy clears the pool.
 */
using UnityEngine;

namespace CandyWar
{
    public class ArrowShooting : PetAbility
    {
        [SerializeField]
        int _arrowsPerWave = 5;

        [SerializeField]
        GameObject _arrowPrefab;

        [SerializeField]
        Transform _firePoint;

        [SerializeField]
        GameObject _fireVfx;

        [SerializeField]
        int _totalWaves = 3;

        [SerializeField]
        float _waveAngle = 30f;

        [SerializeField]
        float _arrowSpeed = 12f;

        float _fireInterval;
        int _wavesToFire;
        float _startAngle;
        float _deltaAngle;
        float _nextFireTime;
        int _firePower;
        float _stunDuration;

        public override void Init(PetDefinition pet, PlayerController player)
        {
            base.Init(pet, player);

            Arrow.Reload(_arrowPrefab);
        }

        protected override void StartEffect()
        {
            base.StartEffect();

            // At least one wave, so the interval division below never divides by zero.
            _wavesToFire = Mathf.Max(1, _totalWaves);

            // Example: a duration of 3 with 3 waves gives one wave per second, and the first fires
            // at once because _nextFireTime is set to now.
            _fireInterval = duration / _wavesToFire;
            // At least two arrows, so the spacing below never divides by zero.
            _arrowsPerWave = Mathf.Max(2, _arrowsPerWave);

            // Example: a 30° fan with 5 arrows gives 7.5° steps from -15°, so the angles are -15,
            // -7.5, 0, 7.5 and 15.
            _deltaAngle = _waveAngle / (_arrowsPerWave - 1);
            _startAngle = Mathf.Abs(_waveAngle) * (-0.5f);

            _nextFireTime = Time.time;

            var level = SessionStats.instance.currentLevel;

            
            // firePower
            var petInfo = PetProfile.instance.GetPetInfoById(_petDef.id);
            float petMaxMultiplier = (IsMaxLevel(petInfo, _petDef) ? Gameplay.current.petMaxLevelFirePowerMultiplier : 1f);

            // Damage is bullets per second × the max-level bonus × level fire power × ability
            // value 1 as a percentage, truncated and floored at 1. Example: 4 bullets/s, bonus 1,
            // fire power 10 and value 50 give 4×10×50/100 = 20.
            _firePower = (int)((level.bulletsPerSecond * petMaxMultiplier) * level.firePower * PetAbility.CalculatePetAbilityValue1(petInfo, _petDef) / 100f);
            _firePower = Mathf.Max(_firePower, 1);

            // Ability value 2 is used directly as the slow duration each arrow applies.
            _stunDuration = PetAbility.CalculatePetAbilityValue2(petInfo, _petDef);
        }

        protected override void EndEffect()
        {
            _fireVfx.SetActive(false);
            base.EndEffect();
        }

        protected override void Update()
        {
            base.Update();

            if(_state == PetAbility.State_E.Playing)
            {
                // Once _wavesToFire reaches zero, no more waves fire even if the effect is still
                // playing.
                if(_nextFireTime < Time.time)
                {
                    if(_wavesToFire > 0)
                    {
                        Fire();
                        _nextFireTime = Time.time + _fireInterval;
                        _wavesToFire--;
                    }
                }
            }

        }

        void Fire()
        {
            _fireVfx.SetActive(false);
            // Turning the muzzle VFX off and then on restarts it for each wave.
            _fireVfx.SetActive(true);

            for (int i = 0; i < _arrowsPerWave; i++)
            {
                var go = Arrow.Get();
                go.transform.position = _firePoint.position;
                
                float angle = _startAngle + i * _deltaAngle;
                go.transform.localEulerAngles = new Vector3(0, 0, angle);
                go.SetActive(true);

                var r2d = go.GetComponent<Rigidbody2D>();
                float radian = Mathf.Deg2Rad * angle;
                var vx = Mathf.Sin(radian) * _arrowSpeed;
                var vy = Mathf.Cos(radian) * _arrowSpeed;

                // Angle 0 points straight up. The x component is negated so that positive angles
                // lean left, matching the z rotation set above.
                r2d.velocity = new Vector2(-vx, vy);

                // Reset starts the tail coroutine, which needs the object to be active, so it runs
                // after SetActive.
                go.GetComponent<Arrow>().Reset(_firePower, _stunDuration);
                
            }

        }

        void OnDestroy()
        {
            Arrow.ClearUP();
        }

    } // end of class
}
