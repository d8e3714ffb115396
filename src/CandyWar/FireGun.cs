/*
 * Pet ability that shows a flame column above the player and burns enemies that touch its
 * collider. Awake hides the flames and collider and records their original z position, y scale and
 * particle start speeds. Start measures the distance to the "Top" of "SafeZone", so that heights
 * are relative to that span. StartEffect computes damage and height, shows the flames, and
 * stretches the collider and particle speeds to that height. OnEnemyTriggerEnter deals direct
 * damage, queues three delayed burn ticks and attaches a fire effect that lasts for duration.
 */
using UnityEngine;

namespace CandyWar
{
    public class FireGun : PetAbility
    {
        [SerializeField]
        GameObject _firePrefab;

        [SerializeField]
        float _bossFireBallMultipler = 5f;

        [SerializeField]
        GameObject _fireRoot;

        [SerializeField]
        ParticleSystem[] _fireChildren;

        [SerializeField]
        GameObject _colliderGo;

        float _firePower;
        Vector3 _ballCurrentPosition;

        float _initialScaleY;
        float _initialLocalPositionZ;
        /// <summary>
        /// One entry per _fireChildren element, filled in Awake, so speeds are always rescaled from
        /// the originals rather than compounded.
        /// </summary>
        float[] _initialStartSpeeds;

        /// <summary>
        /// Converts ability value 1 into collider scale units. Example: a distance of 8 to the top
        /// with an initial y scale of 2 gives 4.
        /// </summary>
        float _heightAdapterMultipler;

        protected override void Awake()
        {
            base.Awake();

            _fireRoot.SetActive(false);
            _colliderGo.SetActive(false);

            _initialLocalPositionZ = _colliderGo.transform.localPosition.z;
            _initialScaleY = _colliderGo.transform.localScale.y;

            _initialStartSpeeds = new float[_fireChildren.Length];
            for (int i = 0; i < _fireChildren.Length; i++)
            {
                var main = _fireChildren[i].main;
                _initialStartSpeeds[i] = main.startSpeedMultiplier;
            }

        }

        void Start()
        {
            var topView = GameObject.Find("SafeZone").transform.Find("Top");
            float height = topView.position.y - _fireRoot.transform.position.y;
            // Requires a "SafeZone" object with a "Top" child in the scene; this is computed once,
            // so later moves of the fire root are not reflected.
            _heightAdapterMultipler = height / _initialScaleY;
        }

        void OnDisable()
        {
            if (_fireRoot != null)
            {
                _fireRoot.SetActive(false);
            }
        }

        void OnEnable()
        {
            // While Waiting, the flames are not shown again when the component is enabled.
            if (_state == State_E.Waiting)
            {
                return;
            }

            if (_fireRoot != null)
            {
                _fireRoot.SetActive(true);
            }
        }

        protected override void StartEffect()
        {
            base.StartEffect();

            var level = SessionStats.instance.currentLevel;

            // height
            var petInfo = PetProfile.instance.GetPetInfoById(_petDef.id);

            // Example: ability value 0.5 with a multiplier of 4 gives a height of 2 in collider
            // scale units.
            float height = PetAbility.CalculatePetAbilityValue1(petInfo, _petDef) * _heightAdapterMultipler;

            // firePower
            float petMaxMultiplier = (IsMaxLevel(petInfo, _petDef) ? Gameplay.current.petMaxLevelFirePowerMultiplier : 1f);

            // Same damage formula as ArrowShooting, but ability value 2 is the percentage; the
            // result is truncated and floored at 1.
            _firePower = (int)((level.bulletsPerSecond * petMaxMultiplier) * level.firePower * PetAbility.CalculatePetAbilityValue2(petInfo, _petDef) / 100f);
            _firePower = Mathf.Max(_firePower, 1);

            Fire();

            // height
            _colliderGo.SetActive(true);
            var lp = _colliderGo.transform.localPosition;
            // Shifts the collider by half the change in scale. Example: initial scale 2, initial z
            // 1 and height 4 give z = 1 − (2−4)/2 = 2.
            lp.z = _initialLocalPositionZ - (_initialScaleY - height) / 2f;
            _colliderGo.transform.localPosition = lp;

            var ls = _colliderGo.transform.localScale;
            ls.y = height;
            _colliderGo.transform.localScale = ls;

            // Particle start speeds use the same height ratio as the collider, applied to the
            // speeds recorded in Awake.
            AdjustFiresHeight(height / _initialScaleY);
        }

        void AdjustFiresHeight(float muitipler)
        {
            for (int i = 0; i < _initialStartSpeeds.Length; i++)
            {
                var main = _fireChildren[i].main;
                main.startSpeedMultiplier = _initialStartSpeeds[i] * muitipler;
            }
        }

        protected override void EndEffect()
        {
            base.EndEffect();

            _colliderGo.SetActive(false);

            if (_fireRoot != null)
            {
                _fireRoot.SetActive(false);
            }
        }

        void Fire()
        {
            if(_fireRoot != null)
            {
                _fireRoot.SetActive(true);
            }
        }

        public void OnEnemyTriggerEnter(EnemyController enemy)
        {
            // 已经被烧一样, 不能再烧了
            if(enemy.GetComponent<EnemyValueDebuff>() != null)
            {
                return;
            }

            enemy.value.OnHit((int)_firePower);

            for (int i = 0; i < 3; ++i)
            {
                // Each tick deals 10% of fire power, with a minimum of 1. Example: a fire power of
                // 25 gives ticks of 2 at delays 1, 2 and 3.
                int debuffDamage = Mathf.Max((int)(_firePower * 0.1f), 1);

                var debuffParameter = new EnemyValueDebuffParameter()
                {
                    firePower = debuffDamage,
                    delay = i + 1
                };

                UnitySingleton<BuffHelper>.instance.Attach<EnemyValueDebuff>(enemy.gameObject, debuffParameter);
            }

            InstantiateFire(enemy);
        }

        void InstantiateFire(EnemyController enemy)
        {
            // Bosses get a fixed size multiplier; other enemies scale the fire by their own x
            // scale.
            bool isBoss = (enemy is BossController);
            // Parented to the enemy so it moves with it; it is destroyed after duration seconds.
            GameObject go = GameObject.Instantiate(_firePrefab, enemy.transform, false);

            go.transform.localPosition = Vector3.zero;

            var particles = go.GetComponentsInChildren<ParticleSystem>();
            foreach (var p in particles)
            {
                var main = p.main;

                if (isBoss)
                {
                    main.startSizeMultiplier *= _bossFireBallMultipler;
                }
                else
                {
                    main.startSizeMultiplier *= enemy.transform.localScale.x;
                }

                
            }

            // destroy vfx
            GameObject.Destroy(go, duration);
        }

    } // end of class

} // end of namespace
