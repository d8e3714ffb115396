using Fancy;
using UnityEngine;

namespace CandyWar
{
    /// <summary>
    /// A pooled player bullet: flies up, hits the first enemy it touches and goes back to its pool
    /// then, or when it reaches the recycle layer.
    /// </summary>
    public class Bullet : MonoBehaviour
    {
        private SimpleGameObjectPool _pool;
        private int _firePower;

        public void Launch(SimpleGameObjectPool pool, int firePower, float speed)
        {
            _pool = pool;
            _firePower = firePower;
            GetComponent<Rigidbody2D>().velocity = Vector2.up * speed;
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            var layer = other.gameObject.layer;
            if (layer == Layers.Recycle)
            {
                _pool.ReturnObjectToPool(gameObject);
            }
            else if (layer == Layers.Enemy)
            {
                var enemyValue = other.GetComponentInParent<EnemyValue>();
                if (enemyValue == null)
                {
                    return;
                }
                enemyValue.OnHit(_firePower);
                var vfx = HitEnemyVFX.GetVFX();
                vfx.transform.position = transform.position;
                vfx.SetActive(true);
                _pool.ReturnObjectToPool(gameObject);
            }
        }
    }
}
