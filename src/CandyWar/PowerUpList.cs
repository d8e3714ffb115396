using System.Collections.Generic;
using UnityEngine;

namespace CandyWar
{
    /// <summary>
    /// The power-ups running now, shared by the objects that hold this asset.
    /// </summary>
    public class PowerUpList : ScriptableObject
    {
        public List<PowerUp> Items = new List<PowerUp>();

        public void Add(PowerUp powerUp)
        {
            Items.Add(powerUp);
        }
    }
}
