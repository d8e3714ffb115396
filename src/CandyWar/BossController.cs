/*
 * Drives a boss enemy that keeps asking its owner to spawn child enemies and switches into fury
 * once its value drops far enough. InitBoss works out the spawn interval, the child cap and the
 * child-size mix from the level number and the attempt count, and stores the spawn callback. Start
 * sets the fury threshold, and Update counts down the spawn timer and checks that threshold every
 * frame. Fury spreads to every enemy in the shared alive list and to the BossLaser on the same
 * object.
 */
using UnityEngine;
using System;

namespace CandyWar {
    public class BossController : EnemyController
    {
        [SerializeField] private EnemyList aliveEnemies;
        [SerializeField] private GameObject furyVFX;
        [SerializeField] private float furyScale = 0.3f;
        [SerializeField] private AudioClip _furyAudioClip;
        [SerializeField] private float _firstDelay;
        [SerializeField] private Vector3 _spawnPositionOffset = Vector3.zero;
        private float _spawnChildTime;
        private int _maxCountOfBossChildren;
        private ShuffleQueue<int> _shuffleSizes;
        private float _spawnTimer;
        private Action<int, int, bool, Vector3> _spawnChildRequest;
        private bool _fury;
        private long _furyValue;

        public void InitBoss(LevelStats currentLevel, Action<int, int, bool, Vector3> spawnChildRequest)
        {
            // Both ratios are clamped to 0..1 and reach 1 at level 100 and level 200; level 50
            // gives 0.5 and 0.25.
            float range1 = Mathf.Clamp01(((float)currentLevel.levelNumber) / 100);
            float range2 = Mathf.Clamp01(((float)currentLevel.levelNumber) / 200);

            // At level 50 with two earlier attempts this is 3.25 + 2 × 0.5 = 4.25 seconds;
            // attempts can never push it past 7.5.
            _spawnChildTime = Mathf.Lerp(5, 1.5f, range1);
            _spawnChildTime += PlayData.instance.currentLevelAttempts * 0.5f;
            _spawnChildTime = Mathf.Min(_spawnChildTime, 7.5f);

            // Truncation gives 1 at level 0, 3 at level 50 (3.25) and 5 from level 100 on.
            _maxCountOfBossChildren = (int)Mathf.Lerp(1.5f, 5, range1);

            _shuffleSizes = new ShuffleQueue<int>();
            // At level 50, size 1 is paired with 60 and size 2 with 25; below level 1 size 2 is
            // paired with 0.
            _shuffleSizes.Add(1, (int)Mathf.Lerp(100, 20, range1));
            _shuffleSizes.Add(2, (int)Mathf.Lerp(0, 100, range2));

            // The first child comes after half an interval plus the extra delay.
            _spawnTimer = _spawnChildTime * 0.5f + _firstDelay;
            _spawnChildRequest = spawnChildRequest;
        }

        protected virtual void Start()
        {
            if (furyVFX != null)
            {
                furyVFX.SetActive(false);
            }

            _fury = false;
            // The threshold is a fraction of the starting value, e.g. 1000 × 0.3 gives 300.
            _furyValue = (long)((double)value.originalValue * furyScale);
        }

        protected virtual void Update()
        {
            // InitBoss must run before the first Update: the timer starts at zero, so the first
            // frame would call the spawn callback.
            _spawnTimer -= Time.deltaTime;
            if (_spawnTimer <= 0)
            {
                // With a cap of 3 a child is requested only while the list holds fewer than 4
                // items; the timer is reset either way, so a blocked spawn waits a full interval.
                if (aliveEnemies.Items.Count < _maxCountOfBossChildren + 1)
                {
                    var valueLoss = (int)(value.valueLoss / 10);
                    _spawnChildRequest(valueLoss, _shuffleSizes.GetNext(), _fury, _spawnPositionOffset);
                }
                _spawnTimer = _spawnChildTime;
            }

            // The flag makes fury start only once, even if the value keeps dropping.
            if (!_fury && value.currentValue <= _furyValue)
            {
                _fury = true;
                StartFury();
            }
        }

        protected virtual void StartFury()
        {
            if (furyVFX != null)
            {
                furyVFX.SetActive(true);
            }

            UnitySingleton<AudioController>.instance.PlayAudio(_furyAudioClip);

            foreach (var enemy in aliveEnemies.Items)
            {
                // activate fury
                enemy.movement.StartFury();
            }

            // A BossLaser component must be on the same GameObject.
            GetComponent<BossLaser>().StartFury();
        }
    }

}
