using Fancy;
using UnityEngine;

namespace CandyWar
{
    /// <summary>
    /// A pooled gem: falls to the ground, lies there for its life time and is collected when the
    /// player touches it; a gem dummy then flies its value to the level gem bar.
    /// </summary>
    public class Gem : MonoBehaviour
    {
        [SerializeField] private Renderer _renderer;
        private GemInfo _gemInfo;
        private static SimpleGameObjectPool s_pool;

        public int value
        {
            get { return _gemInfo.value; }
        }

        public static void Init(GameObject gemPrefab)
        {
            if (s_pool != null)
            {
                s_pool.Clear();
            }
            s_pool = new SimpleGameObjectPool(gemPrefab, 0);
        }

        public static GameObject GetGem()
        {
            return s_pool.GetPooledObject();
        }

        /// <summary>
        /// Sends every gem still in the scene back to the pool.
        /// </summary>
        public static void Reset()
        {
            foreach (var gem in FindObjectsOfType<Gem>())
            {
                s_pool.ReturnObjectToPool(gem.gameObject);
            }
        }

        public void Reset(Vector3 position, GemInfo gemInfo)
        {
            _gemInfo = gemInfo;
            transform.position = position;
            _renderer.material = gemInfo.material;
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, Gameplay.current.gemMoveSpeed);

            var life = GetComponent<LifeControl>();
            life.life = Gameplay.current.gemSurvivalTime;
            life.blinkingTime = Gameplay.current.gemFlashTime;
            life.SetOnLifeEndHandler(x => s_pool.ReturnObjectToPool(gameObject));
            life.Reset();
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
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
            var dummy = GemDummy.GetGemDummy();
            dummy.SetActive(true);
            dummy.GetComponent<GemDummy>().Restart(_gemInfo, transform);
            foreach (var animation in GetComponentsInChildren<GemUIAnimationController>())
            {
                animation.Play();
            }
            s_pool.ReturnObjectToPool(gameObject);
        }
    }
}
