using System.Collections.Generic;
using UnityEngine;

namespace CandyWar
{
    /// <summary>
    /// The enemies alive in the level, shared by the objects that hold this asset.
    /// </summary>
    public class EnemyList : ScriptableObject
    {
        public List<EnemyController> Items = new List<EnemyController>();

        public void Add(EnemyController enemy)
        {
            Items.Add(enemy);
        }
    }
}
