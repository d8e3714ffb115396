using System.Collections.Generic;
using UnityEngine;

namespace Fancy
{
    /// <summary>
    /// Keeps clones of one prefab for reuse. Objects come out inactive, so the caller places and
    /// activates them, and go back inactive.
    /// </summary>
    public class SimpleGameObjectPool
    {
        private readonly GameObject _prefab;
        private readonly List<GameObject> _all = new List<GameObject>();
        private readonly Stack<GameObject> _free = new Stack<GameObject>();

        public SimpleGameObjectPool(GameObject prefab, int size)
        {
            _prefab = prefab;
            for (int i = 0; i < size; i++)
            {
                _free.Push(Create());
            }
        }

        private GameObject Create()
        {
            var go = Object.Instantiate(_prefab);
            go.SetActive(false);
            _all.Add(go);
            return go;
        }

        public GameObject GetPooledObject()
        {
            // Objects destroyed elsewhere, e.g. by a scene load, are dropped.
            while (_free.Count > 0)
            {
                var go = _free.Pop();
                if (go != null)
                {
                    return go;
                }
            }
            return Create();
        }

        public void ReturnObjectToPool(GameObject go)
        {
            if (go == null || _free.Contains(go))
            {
                return;
            }
            go.SetActive(false);
            _free.Push(go);
        }

        /// <summary>
        /// Destroys every object this pool made, in use or not.
        /// </summary>
        public void Clear()
        {
            foreach (var go in _all)
            {
                if (go != null)
                {
                    Object.Destroy(go);
                }
            }
            _all.Clear();
            _free.Clear();
        }
    }
}
