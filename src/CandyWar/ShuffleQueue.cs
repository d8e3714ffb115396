using System.Collections.Generic;
using UnityEngine;

namespace CandyWar
{
    /// <summary>
    /// A weighted bag: each item is put in as many times as its count, and GetNext draws one at
    /// random without putting it back. An empty bag is refilled with every item again.
    /// </summary>
    public class ShuffleQueue<T>
    {
        private readonly List<T> _items = new List<T>();
        private readonly List<T> _bag = new List<T>();

        public void Add(T item, int count)
        {
            for (int i = 0; i < count; i++)
            {
                _items.Add(item);
            }
        }

        public T GetNext()
        {
            if (_bag.Count == 0)
            {
                _bag.AddRange(_items);
            }
            int index = Random.Range(0, _bag.Count);
            T item = _bag[index];
            _bag.RemoveAt(index);
            return item;
        }
    }
}
