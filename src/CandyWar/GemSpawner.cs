/*
 * Spawns pooled gems worth a requested total, breaking it into the largest tiers from
 * GemSettings.current. TrySpawnGems adds up a fractional gem total on each call and carries over
 * whatever it didn't spawn. SpawnPowerUpGems works out a total from upgrade prices and lays up to
 * 15 gems on an arc. Reset must run before any spawning to load the tiers, and Start sets up the
 * Gem and GemDummy pools.
 */
using UnityEngine;
using Fancy;
using System;

namespace CandyWar
{
    [Serializable]
    public class GemInfo
    {
        public int value;
        public Material material;
        public Color color;

        /// <summary>
        /// Material isn't set here; it comes from the serialized data.
        /// </summary>
        public GemInfo(int val, Color c)
        {
            value = val;
            color = c;
        }
    }

    public sealed class GemSpawner : UnitySingleton<GemSpawner>
    {
        private const int MaxPowerUpGemCount = 15;
        private const int MaxGemCount = 20;
        [SerializeField] private GameObject _gemPrefab;
        [SerializeField] private GameObject _gemDummyPrefab;
        [SerializeField] private int _maxCountPerSpawn = 3;
        private GemInfo[] _gemInfosLoaded;
        private float _totalGemsNeeded;

        public void Reset()
        {
            _totalGemsNeeded = 0;
            _gemInfosLoaded = GemSettings.current.GetGemInfos();
        }

        public void CleanUp()
        {
            Gem.Reset();
        }

        public void TrySpawnGems(Vector3 position)
        {
            _totalGemsNeeded += SessionStats.instance.gemSpeed * SessionStats.instance.gemMultiplier;

            // Gem levels up to 2 always spawn; higher levels spawn on 80% of calls, and skipped
            // calls keep adding up.
            var chance = (IncomeProfile.instance.gemLevel <= 2) ? 100 : 80;
            if (UnityEngine.Random.Range(0, 100) < chance)
            {
                int needed = (int)_totalGemsNeeded;
                // Only the value actually spawned is taken off. Example: 23.4 owed, 3 gems at
                // most, default tiers → 10, 10, 2 = 22, so 1.4 carries over.
                _totalGemsNeeded -= SpawnGemsBurst(position, needed, _maxCountPerSpawn);
            }
        }

        public void SpawnPowerUpGems(Vector3 position, bool doAveragePrice)
        {
            long gemsNeeded = PriceUtil.CalculateFireRatePrice();
            if (doAveragePrice)
            {
                // The average of four prices, using integer division, times 15–25%; e.g. prices
                // 100, 200, 300 and 400 give 250 × 0.2 = 50, with a floor of 50.
                gemsNeeded = (long)(((gemsNeeded + PriceUtil.CalculateFirePowerPrice() +
                    PriceUtil.CalculateGemPrice() + PriceUtil.CalculateOfflineIncomePrice()) / 4) * UnityEngine.Random.Range(0.15f,0.25f));
                gemsNeeded = Math.Max(50, gemsNeeded);
            }
            else
            {
                // Otherwise it is the cheapest of the four prices, but at least 100.
                gemsNeeded = Math.Min(gemsNeeded, PriceUtil.CalculateFirePowerPrice());
                gemsNeeded = Math.Min(gemsNeeded, PriceUtil.CalculateGemPrice());
                gemsNeeded = Math.Min(gemsNeeded, PriceUtil.CalculateOfflineIncomePrice());
                gemsNeeded = Math.Max(100, gemsNeeded);
            }

            // Any value beyond 15 gems is neither spawned nor kept.
            SpawnGemsBurst(position, gemsNeeded, MaxPowerUpGemCount, true);
        }

        private long SpawnGemsBurst(Vector3 position, long value, int maxCount, bool circlePosition = false)
        {
            var gemInfos = _gemInfosLoaded;
            long spawnTotalValue = 0;

            float radius = 1f;
            // A step of π/maxCount puts the gems on the upper half circle; with 15 gems the angles
            // run from 0 to 14π/15.
            float angleStep = Mathf.PI / maxCount;
            var originalPosition = position;

            for (int i = 0; i < maxCount; i++)
            {
                if (value <= 0)
                {
                    break;
                }

                GemInfo gemInfo = gemInfos[0];
                // Greedy choice: the highest tier not above the remaining value, falling back to
                // index 0.
                for (int j = gemInfos.Length - 1; j > 0; j--)
                {
                    if (value >= gemInfos[j].value)
                    {
                        gemInfo = gemInfos[j];
                        break;
                    }
                }

                if (circlePosition)
                {
                    float gemAngle = angleStep * i;
                    position.x = originalPosition.x + Mathf.Cos(gemAngle) * radius;
                    position.y = originalPosition.y + Mathf.Sin(gemAngle) * radius;
                }

                SpawnSingleGem(position, gemInfo);
                value -= gemInfo.value;
                spawnTotalValue += gemInfo.value;
            }

            return spawnTotalValue;
        }

        private void SpawnSingleGem(Vector3 position, GemInfo gemInfo)
        {
            var gem = Gem.GetGem();
            gem.SetActive(true);
            gem.GetComponent<Gem>().Reset(position, gemInfo);
        }

        private void Start()
        {
            Gem.Init(_gemPrefab);
            GemDummy.Init(_gemDummyPrefab);
        }
    }
}
