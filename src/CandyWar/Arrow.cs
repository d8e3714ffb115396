/*
 * Pooled projectile behaviour for pet arrows. A shared static pool is rebuilt by Reload, handed
 * out by Get and refilled by Return, and each arrow is armed through Reset with damage and a slow
 * duration. Hitting the recycle layer sends the arrow back to the pool. Hitting an enemy deals
 * damage and pools the arrow; unless the target has a BossMovement, it also spawns hit VFX and
 * attaches a speed debuff. The tail is hidden whenever the arrow is pooled and shown again 0.2 s
 * after each Reset.
 */
using UnityEngine;
using System.Collections;
using Fancy;

namespace CandyWar
{
    public class Arrow : MonoBehaviour
    {
        [SerializeField]
        GameObject _tail;

        [SerializeField]
        GameObject _stunVfxPrefab;

        /// <summary>
        /// Damage passed to EnemyValue.OnHit, set on each shot by Reset.
        /// </summary>
        int _firePower;
        /// <summary>
        /// Seconds the EnemySpeedDebuff lasts; copied into the debuff parameter on each enemy hit.
        /// </summary>
        float _frozenDuration;

        /// <summary>
        /// Shared by every Arrow; null until Reload runs, so Get and Return need Reload to have
        /// been called first.
        /// </summary>
        private static SimpleGameObjectPool s_arrowPool;

        void Awake()
        {
            _tail.SetActive(false);
        }
        public void Reset(int firePower,  float duration)
        {
            _firePower = firePower;
            _frozenDuration = duration;
            // The tail stays hidden for 0.2 s after arming; Awake and both hit paths hide it, so a
            // reused arrow starts without it.
            StartCoroutine(DelayActiveTail());
        }

        IEnumerator DelayActiveTail()
        {
            yield return new WaitForSeconds(0.2f);
            _tail.SetActive(true);
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            var layer = collision.gameObject.layer;

            if (layer == Layers.Recycle)
            {
                _tail.SetActive(false);
                Return(gameObject);
            }
            else if (layer == Layers.Enemy)
            {
                // Searched in parents because the collider may sit on a child of the enemy; an
                // enemy collider with no EnemyValue is ignored and the arrow keeps flying.
                var enemyValue = collision.gameObject.GetComponentInParent<EnemyValue>();
                if(enemyValue == null)
                {
                    return;
                }

                enemyValue.OnHit(_firePower);
                _tail.SetActive(false);
                // The arrow is pooled before the boss check, so bosses take the damage but get no
                // VFX or slow.
                Return(gameObject);

                // 如果击中的是 boss, 不会有任何增益
                if (collision.gameObject.GetComponentInParent<BossMovement>() != null)
                {
                    return;
                }

                // vfx
                var vfx = HitEnemyVFX.GetVFX();
                vfx.transform.position = transform.position;
                vfx.SetActive(true);

               

                //debuff
                var parameter = new EnemySpeedDebuffParameter()
                {
                    multipler = Gameplay.current.timeFrozenSpeedMultipler,
                    duration = _frozenDuration,
                    runTime = 0,
                    updateSelf = true,
                    vfxPrefab = _stunVfxPrefab
                };
                // The debuff goes on the EnemyValue's object, using the gameplay-wide slow
                // multiplier and this arrow's duration.
                UnitySingleton<BuffHelper>.instance.Attach<EnemySpeedDebuff>(enemyValue.gameObject, parameter);
            }
        }

        public static void Reload(GameObject arrowPrefab)
        {
            ClearUP();
            // Any previous pool is cleared before a new one is built from the given prefab, so
            // calling Reload again replaces the pool.
            s_arrowPool = new SimpleGameObjectPool(arrowPrefab, 0);
        }

        public static GameObject Get()
        {
            return s_arrowPool.GetPooledObject();
           
        }

        public static void Return(GameObject arrow)
        {
            s_arrowPool.ReturnObjectToPool(arrow);
        }

        public static void ClearUP()
        {
            // The null check lets ClearUP run before any Reload, for example from
            // ArrowShooting.OnDestroy.
            if(s_arrowPool != null)
            {
                s_arrowPool.Clear();
            }
        }

    }
}
