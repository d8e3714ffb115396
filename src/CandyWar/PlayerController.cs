/*
 * Reload puts the chosen character, and a hidden brother if it has one, under this object. Each
 * frame Update moves the player to the pointer's x and shows or hides the brother to match
 * SessionStats.brother. While the player is alive, allowed to fire and pressing, Update counts
 * down and fires every shot the elapsed time covers. A shot's power is the level's power times the
 * buffs and the fist bonus, with the fraction carried to the next shot, and its bullet comes from
 * a pool that is rebuilt when the theme changes the prefab.
 */
using Fancy;
using UnityEngine;

namespace CandyWar
{
    /// <summary>
    /// The player: follows the pointer on x and, while the pointer is down and firing is enabled
    /// by the level events, fires at the level's rate and power. Touching an enemy ends the run
    /// unless a shield is running.
    /// </summary>
    public class PlayerController : MonoBehaviour
    {
        [SerializeField] private GameManager _gameManager;
        [SerializeField] private float _minX = -2.2f;
        [SerializeField] private float _maxX = 2.2f;
        [SerializeField] private Vector3 _brotherOffset = new Vector3(-0.8f, 0, 0);
        [SerializeField] private float _fistPowerMultipler = 2f;

        private CharacterDefinition _character;
        private GameObject _characterObject;
        private GameObject _brother;
        private GameObject _bulletPrefab;
        private SimpleGameObjectPool _bulletPool;
        /// <summary>
        /// Cleared by enemy contact and set again by Reload and Revive; while it is false the
        /// player neither moves nor fires.
        /// </summary>
        private bool _alive = true;
        private bool _fireEnabled;
        /// <summary>
        /// True while shots are being fired, so StopFiring resets the countdown and stops the audio
        /// once per stop, not on every idle frame.
        /// </summary>
        private bool _firing;
        /// <summary>
        /// Seconds to the next shot. A long frame can drive it below zero, and the loop in Update
        /// pays that debt with extra shots.
        /// </summary>
        private float _fireCountdown;
        // The fraction of fire power that bullets could not carry yet, as hits are whole numbers.
        private float _powerLeft;

        /// <summary>
        /// Loads the character to play (a random unlocked one when random is on), unless it is the
        /// one loaded already.
        /// </summary>
        public void Reload()
        {
            _alive = true;
            var profile = CharacterProfile.instance;
            string id = profile.randomEnabled ? profile.GetRandomUnlockedCharacterId() : profile.activeCharacterId;
            // With an object already loaded, the same id keeps it. With random on, a roll that
            // picks another id replaces the character.
            if (_characterObject != null && SessionStats.instance.loadedCharacterId == id)
            {
                return;
            }
            if (_characterObject != null)
            {
                Destroy(_characterObject);
            }
            if (_brother != null)
            {
                Destroy(_brother);
            }
            _character = CharacterDatabase.instance.GetCharacterDataForId(id);
            _characterObject = Instantiate(_character.prefab, transform, false);
            if (_character.brotherPrefab != null)
            {
                _brother = Instantiate(_character.brotherPrefab, transform, false);
                _brother.transform.localPosition = _brotherOffset;
                _brother.SetActive(false);
            }
            SessionStats.instance.loadedCharacterId = _character.id;
        }

        public void EnableFire()
        {
            _fireEnabled = true;
        }

        public void DisableFire()
        {
            _fireEnabled = false;
        }

        /// <summary>
        /// The second chance brings the player back.
        /// </summary>
        public void Revive()
        {
            _alive = true;
        }

        private void Update()
        {
            bool pointerDown = Input.GetMouseButton(0);
            if (_alive && pointerDown)
            {
                var position = transform.position;
                // For example, a pointer at world x 3.0 puts the player at 2.2 with the default
                // range.
                position.x = Mathf.Clamp(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, _minX, _maxX);
                transform.position = position;
            }
            if (_brother != null && _brother.activeSelf != SessionStats.instance.brother)
            {
                _brother.SetActive(SessionStats.instance.brother);
            }

            // After a stop the countdown is 0, so the first frame of the next press fires at once.
            if (!_alive || !_fireEnabled || !pointerDown)
            {
                StopFiring();
                return;
            }
            _firing = true;
            _fireCountdown -= Time.deltaTime;
            // For example, with a 0.05 s timer and a 0.12 s frame starting from 0, the countdown
            // goes -0.12, -0.07, -0.02, then 0.03, firing three shots.
            while (_fireCountdown <= 0)
            {
                Fire();
                _fireCountdown += GetFireTimer();
            }
        }

        private void StopFiring()
        {
            if (_firing)
            {
                _firing = false;
                _fireCountdown = 0;
                UnitySingleton<AudioController>.instance.StopFireAudio();
            }
        }

        private float GetFireTimer()
        {
            float timer = SessionStats.instance.currentLevel.fireTimer;
            foreach (var buff in GetComponents<PlayerFireRateBuff>())
            {
                // Each rate buff divides the timer: 0.2 s with two buffs of multiplier 2 becomes
                // 0.05 s before the floor below is applied.
                timer /= buff.multipler;
            }
            // The same floor as the level's own timer, however much the buffs speed it up.
            return Mathf.Max(timer, Gameplay.current.minFireTimer);
        }

        private float GetFirePower()
        {
            float power = SessionStats.instance.currentLevel.firePower;
            foreach (var buff in GetComponents<PlayerFirePowerBuff>())
            {
                power *= buff.multipler;
            }
            if (SessionStats.instance.fist)
            {
                power *= _fistPowerMultipler;
            }
            // For example, power 3 with one power buff of 1.5 and the fist bonus of 2 gives 9.
            return power;
        }

        private void Fire()
        {
            float power = GetFirePower();
            Shoot(transform.position, power);
            if (_brother != null && _brother.activeSelf)
            {
                // The brother fires at the same power, and its shot draws on the same carried
                // fraction.
                Shoot(_brother.transform.position, power);
            }
            UnitySingleton<AudioController>.instance.PlayFireAudio();
        }

        private void Shoot(Vector3 position, float power)
        {
            // Only whole hits are sent: with power 0.4 the first two shots carry 0 and the third
            // carries 1, leaving 0.2.
            _powerLeft += power;
            int hit = (int)_powerLeft;
            _powerLeft -= hit;

            // The bullet follows the theme's style: light bullets on a light theme.
            var prefab = Theme.current.IsThemeStyleLight() ? _character.lightBulletPrefab : _character.darkBulletPrefab;
            if (prefab != _bulletPrefab)
            {
                if (_bulletPool != null)
                {
                    _bulletPool.Clear();
                }
                _bulletPrefab = prefab;
                _bulletPool = new SimpleGameObjectPool(prefab, 0);
            }
            var bullet = _bulletPool.GetPooledObject();
            bullet.transform.position = position + Vector3.up * _character.bulletPadding;
            bullet.SetActive(true);
            bullet.GetComponent<Bullet>().Launch(_bulletPool, hit, Gameplay.current.bulletSpeed);
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            // Once dead, the player ignores further contacts, so OnPlayerDied is called once per
            // death.
            if (!_alive || other.gameObject.layer != Layers.Enemy || SessionStats.instance.shield)
            {
                return;
            }
            _alive = false;
            StopFiring();
            _gameManager.OnPlayerDied();
        }
    }
}
