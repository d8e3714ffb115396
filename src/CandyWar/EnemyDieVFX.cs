/*
 * A pooled death effect that sends itself back to a shared static pool lifeTime seconds after it
 * is enabled.
 */
using Fancy;
using UnityEngine;

namespace CandyWar {
    public class EnemyDieVFX : MonoBehaviour
    {
        private static SimpleGameObjectPool s_pool;
        [SerializeField] private float lifeTime = 2f;

        private void OnEnable()
        {
            // Each activation schedules its own return.
            Invoke("ReturnToPool", lifeTime);
        }

        private void OnDisable()
        {
            // Cancels a pending return if the object is turned off early, so it isn't returned
            // twice.
            CancelInvoke();
        }

        static public void Reset(GameObject dieVFXPrefab)
        {
            // Reset must run before GetDieVFX or ReturnDieVFX; it throws away any earlier pool.
            if (s_pool != null)
            {
                s_pool.Clear();
            }
            s_pool = new SimpleGameObjectPool(dieVFXPrefab, 0);
        }

        public static GameObject GetDieVFX()
        {
            return s_pool.GetPooledObject();
        }

        public static void ReturnDieVFX(GameObject vfx)
        {
            s_pool.ReturnObjectToPool(vfx);
        }

        private void ReturnToPool()
        {
            ReturnDieVFX(gameObject);
        }
    }
}
