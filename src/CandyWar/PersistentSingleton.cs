using UnityEngine;

namespace CandyWar
{
    /// <summary>
    /// A singleton kept across scene loads. A second one, brought by a scene loaded again, removes
    /// itself.
    /// </summary>
    public class PersistentSingleton<T> : UnitySingleton<T> where T : Component
    {
        protected override void Awake()
        {
            if (instance != this)
            {
                Destroy(gameObject);
                return;
            }
            base.Awake();
            DontDestroyOnLoad(gameObject);
        }
    }
}
