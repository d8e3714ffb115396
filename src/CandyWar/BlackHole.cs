/*
 * Pet ability that spawns a black-hole effect and captures non-boss enemies that come near it.
 * StartEffect reads the radius and duration from the pet's ability values, then instantiates the
 * effect scaled to that radius. On each playing frame, HitEnemies checks the alive enemies that
 * have not yet been captured. A newly caught enemy has its movement stopped and gets an
 * AttractByBlackHole component aimed at the hole. EndEffect resumes every captured enemy, removes
 * its attractor and destroys the hole; OnEnable and OnDisable show and hide the hole along with
 * this component.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CandyWar
{
    public class BlackHole : PetAbility
    {
        [SerializeField] GameObject _blackHolePrefab;
        [SerializeField] float _initialRadius = 1.5f;
        [SerializeField] EnemyList aliveEnemies;

        GameObject _blackHole;
        /// <summary>
        /// Enemies captured during this effect; they are skipped in later scans and released in
        /// EndEffect.
        /// </summary>
        List<EnemyController> _hitedEnemies = new List<EnemyController>();
        /// <summary>
        /// Scratch list for enemies caught this frame; it is cleared after being merged into
        /// _hitedEnemies.
        /// </summary>
        List<EnemyController> _newHitEnemies = new List<EnemyController>();

        float _radius;

        protected override void StartEffect()
        {
            var petInfo = PetProfile.instance.GetPetInfoById(_petDef.id);
            // Ability value 1 is treated as a diameter; for example, 6 gives a catch radius of 3.
            _radius = PetAbility.CalculatePetAbilityValue1(petInfo, _petDef) / 2f;
            duration = PetAbility.CalculatePetAbilityValue2(petInfo, _petDef);
            
            // Duration is set before the base call and before spawning, so the Playing state and
            // the particle duration both use the pet's computed time.
            base.StartEffect();
            SpawnBlackHole();
        }

        protected override void EndEffect()
        {
            base.EndEffect();

            // 恢复运行
            foreach (var enemy in _hitedEnemies)
            {
                // Skips enemies destroyed while captured.
                if(enemy != null)
                {
                    enemy.movement.Resume();
                    enemy.movement.enabled = true;

                    // destroy attracter
                    var attracter = enemy.GetComponent<AttractByBlackHole>();
                    if(attracter != null)
                    {
                        Destroy(attracter);
                    }
                }
            }

            _hitedEnemies.Clear();

            if (_blackHole != null)
            {
                Destroy(_blackHole);
            }
        }

        protected override void Update()
        {
            base.Update();

            if (_state == State_E.Playing)
            {
                HitEnemies();
            }
        }

        void OnDisable()
        {
            if (_blackHole != null)
            {
                _blackHole.SetActive(false);
            }
        }

        void OnEnable()
        {
            // While Waiting there is no live effect, so enabling the component shows nothing.
            if (_state == State_E.Waiting)
            {
                return;
            }

            if (_blackHole != null)
            {
                _blackHole.SetActive(true);
            }
        }

        void SpawnBlackHole()
        {
            _blackHole = GameObject.Instantiate(_blackHolePrefab);
            // The effect stays inactive while its particle modules are edited, because a playing
            // particle system does not accept a new duration.
            _blackHole.SetActive(false);

            var particles = _blackHole.GetComponentsInChildren<ParticleSystem>();
            foreach (var p in particles)
            {
                var main = p.main;
                // Example: a radius of 3 against an initial radius of 1.5 doubles each particle
                // system's start size.
                main.startSizeMultiplier *= _radius / _initialRadius;
                main.duration = duration;
            }

            _blackHole.SetActive(true);
        }

        void HitEnemies()
        {
            foreach (var enemy in aliveEnemies.Items)
            {
                // Bosses are never captured.
                if (enemy.GetComponent<BossMovement>() != null)
                {
                    continue;
                }

                if (_hitedEnemies.Contains(enemy))
                {
                    continue;
                }

                var position = enemy.transform.position;
                position.z = 0f; 
                var blackHolePosition = _blackHole.transform.position;
                blackHolePosition.z = 0f;

                // Expects a CircleCollider2D in the enemy's children; its radius is scaled by the
                // enemy's x scale only.
                float colliderRadius = enemy.GetComponentInChildren<CircleCollider2D>().radius * enemy.transform.localScale.x;
                
                // Distances are compared in the XY plane. Example: a radius of 3 and a collider
                // radius of 0.5 catch an enemy whose centre is less than 3.5 units away.
                if (Vector3.Distance(position, blackHolePosition) < _radius + colliderRadius)
                {
                    _newHitEnemies.Add(enemy);
                }
            }

            // pause movement
            foreach (var newEnemy in _newHitEnemies)
            {
                newEnemy.movement.enabled = false;
                newEnemy.movement.Stop();
                // Movement is disabled and stopped before the attractor is added, so the enemy's
                // own movement no longer runs while it is pulled toward the hole.
                newEnemy.gameObject.AddComponent<AttractByBlackHole>().SetTarget(_blackHole.transform);
            }

            _hitedEnemies.AddRange(_newHitEnemies);
            _newHitEnemies.Clear();
        }
    } // end of class

} // end of namespace
