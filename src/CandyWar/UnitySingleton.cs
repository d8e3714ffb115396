using UnityEngine;

namespace CandyWar
{
    /// <summary>
    /// One instance of T per scene: the one in the scene, or a new object holding T when the scene
    /// has none.
    /// </summary>
    public class UnitySingleton<T> : MonoBehaviour where T : Component
    {
        private static T s_instance;

        public static T instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = FindObjectOfType<T>();
                    if (s_instance == null)
                    {
                        s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return s_instance;
            }
        }

        protected virtual void Awake()
        {
            if (s_instance == null)
            {
                s_instance = this as T;
            }
        }
    }
}
