/*
 * Passes the physics events of an enemy's collider to its parent EnemyController and to whatever
 * hit it. Spell hits go to a FireGun, stick contacts go to a Stick, wall bumps shake the value
 * canvas, and landing on the bottom shakes the camera.
 */
using Fancy;
using UnityEngine;

namespace CandyWar
{
    public class EnemyCollider : MonoBehaviour
    {
        private int _hitSize;
        private EnemyController _enemy;

        private void Start()
        {
            _enemy = GetComponentInParent<EnemyController>();
            // The size is read once at Start; one less than it is passed to the ground-hit shake.
            _hitSize = _enemy.size - 1;
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.gameObject.layer == Layers.Spell)
            {
                var gun = collision.GetComponentInParent<FireGun>();
                if (gun != null)
                {
                    gun.OnEnemyTriggerEnter(_enemy);
                    // A spell handled by a gun skips the Stick check.
                    return;
                }
            }

            var stick = collision.GetComponent<Stick>();
            if (stick != null)
            {
                stick.OnEnemyTriggerEnter(_enemy);
            }
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            if (collision.gameObject.layer == Layers.Wall)
            {
                _enemy.ShakeCanvas();
            }

            // Ground contact is recognised only by the object's name.
            if (collision.gameObject.name != "Bottom")
            {
                return;
            }

            UnitySingleton<CandyWar.ShakeCamera>.instance.PlayGroundHitShake(_hitSize);
        }
    }
}
