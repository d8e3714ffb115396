/*
 * Collection by the player either spawns gems and destroys the object at once, or hides and
 * freezes the object, adds it to the shared _activePowerUps list and turns its SessionStats flag
 * on. Update then counts the time left down, slowing enemies each frame for TimeSlow, and destroys
 * the object at zero. OnDestroy takes it off the list and turns the flag off only when no other
 * power-up of that kind is still listed.
 */
using UnityEngine;

namespace CandyWar
{
    /// <summary>
    /// A power-up item: falls to the ground and is collected when the player touches it. Gems
    /// bursts into gems; the other kinds set their SessionStats flag for their duration, listed
    /// in the active power-ups so their timer icon shows.
    /// </summary>
    public class PowerUp : MonoBehaviour
    {
        public enum PowerUpType
        {
            Gems,
            Brother,
            Fist,
            TimeSlow,
            Shield,
        }

        public Sprite icon;
        // localization term of the picture with the power-up's name
        public string spriteName;
        [SerializeField] private PowerUpType _type;
        [SerializeField] private float _duration = 10f;
        [SerializeField] private PowerUpList _activePowerUps;
        [SerializeField] private EnemyList _aliveEnemies;

        /// <summary>
        /// Set on collection; it blocks a second collection and tells OnDestroy there is an effect
        /// to end.
        /// </summary>
        private bool _collected;
        private float _timeLeft;

        /// <summary>
        /// The time left, from 1 when collected down to 0.
        /// </summary>
        public float progress
        {
            // For example, 2.5 s left of 10 gives 0.25; before collection it reads 1.
            get { return _collected ? Mathf.Clamp01(_timeLeft / _duration) : 1f; }
        }

        public PowerUpType GetPowerUpType()
        {
            return _type;
        }

        private void Start()
        {
            // Falls at the same speed as gems.
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, Gameplay.current.gemMoveSpeed);
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (_collected)
            {
                return;
            }
            if (other.GetComponentInParent<PlayerController>() != null)
            {
                Collect();
            }
            else if (other.gameObject.name == "Bottom")
            {
                GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            }
        }

        private void Collect()
        {
            PlayData.instance.powerupsCollectedTotal++;
            if (_type == PowerUpType.Gems)
            {
                // A gems power-up is destroyed without being marked collected, so OnDestroy leaves
                // the list and flags alone.
                GemSpawner.instance.SpawnPowerUpGems(transform.position, true);
                Destroy(gameObject);
                return;
            }
            _collected = true;
            _timeLeft = _duration;
            // It stays, unseen and untouchable, to time the effect.
            foreach (var r in GetComponentsInChildren<Renderer>())
            {
                r.enabled = false;
            }
            foreach (var c in GetComponentsInChildren<Collider2D>())
            {
                c.enabled = false;
            }
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            _activePowerUps.Add(this);
            SetFlag(true);
        }

        private void Update()
        {
            if (!_collected)
            {
                return;
            }
            if (_type == PowerUpType.TimeSlow)
            {
                // Runs every frame so enemies that appear later in the effect are slowed too.
                SlowEnemies();
            }
            _timeLeft -= Time.deltaTime;
            if (_timeLeft <= 0)
            {
                Destroy(gameObject);
            }
        }

        private void OnDestroy()
        {
            if (!_collected)
            {
                return;
            }
            // For example, with two shields collected 3 s apart, the second is still listed when
            // the first ends, so the shield stays on.
            _activePowerUps.Items.Remove(this);
            // Another power-up of the same kind may still be running.
            SetFlag(_activePowerUps.Items.Exists(x => x.GetPowerUpType() == _type));
        }

        private void SlowEnemies()
        {
            foreach (var enemy in _aliveEnemies.Items)
            {
                // Enemies that already carry a slowdown are skipped, so this adds no second one,
                // and null entries are passed over.
                if (enemy != null && enemy.GetComponent<EnemySpeedDebuff>() == null)
                {
                    // The debuff lasts only the time left, so an enemy slowed with 3 s to go
                    // recovers about when the power-up ends.
                    var parameter = new EnemySpeedDebuffParameter()
                    {
                        multipler = Gameplay.current.timeFrozenSpeedMultipler,
                        duration = _timeLeft
                    };
                    UnitySingleton<BuffHelper>.instance.Attach<EnemySpeedDebuff>(enemy.gameObject, parameter);
                }
            }
        }

        private void SetFlag(bool on)
        {
            var session = SessionStats.instance;
            // Gems has no case here, so it sets no flag.
            switch (_type)
            {
                case PowerUpType.Brother:
                    session.brother = on;
                    break;
                case PowerUpType.Fist:
                    session.fist = on;
                    break;
                case PowerUpType.TimeSlow:
                    session.timeSlow = on;
                    break;
                case PowerUpType.Shield:
                    session.shield = on;
                    break;
            }
        }
    }
}
