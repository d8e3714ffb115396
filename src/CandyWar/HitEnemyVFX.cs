/*
 * Pools hit effects in one static pool that Reset rebuilds from a prefab, clearing the old one;
 * Reset must run before GetVFX. Each instance returns itself lifeTime seconds after it is enabled,
 * and disabling it early cancels that return.
 */
using Fancy;
using UnityEngine;

namespace CandyWar
{
  public class HitEnemyVFX : MonoBehaviour
  {
    [SerializeField] private float lifeTime = 2.0f;
    private static SimpleGameObjectPool s_pool;

    private void OnEnable()
    {
      Invoke("ReturnToPool", lifeTime);
    }

    private void OnDisable()
    {
      CancelInvoke();
    }

    private void ReturnToPool()
    {
      ReturnVFX(gameObject);
    }

    public static void Reset(GameObject hitVFXPrefab)
    {
      if (s_pool != null)
        s_pool.Clear();
      s_pool = new SimpleGameObjectPool(hitVFXPrefab, 0);
    }

    public static GameObject GetVFX()
    {
      return s_pool.GetPooledObject();
    }

    public static void ReturnVFX(GameObject hitVFX)
    {
      s_pool.ReturnObjectToPool(hitVFX);
    }
  }
}
