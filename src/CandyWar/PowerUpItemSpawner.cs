using System.Collections.Generic;
using UnityEngine;

namespace CandyWar
{
    /// <summary>
    /// Drops a power-up where a power-up container was broken, of a kind not running already.
    /// </summary>
    public class PowerUpItemSpawner : MonoBehaviour
    {
        [SerializeField] private PowerUp[] _powerUpPrefabs;
        [SerializeField] private PowerUpList _activePowerUps;

        private readonly List<GameObject> _spawned = new List<GameObject>();

        public void TrySpawnPowerUp(Vector3 position)
        {
            var choices = new List<PowerUp>();
            foreach (var prefab in _powerUpPrefabs)
            {
                if (!_activePowerUps.Items.Exists(x => x.GetPowerUpType() == prefab.GetPowerUpType()))
                {
                    choices.Add(prefab);
                }
            }
            if (choices.Count == 0)
            {
                return;
            }
            var powerUp = Instantiate(choices[Random.Range(0, choices.Count)], position, Quaternion.identity);
            _spawned.Add(powerUp.gameObject);
        }

        /// <summary>
        /// Removes the power-ups still lying around and ends the running ones.
        /// </summary>
        public void CleanUp()
        {
            foreach (var go in _spawned)
            {
                if (go != null)
                {
                    Destroy(go);
                }
            }
            _spawned.Clear();
        }
    }
}
