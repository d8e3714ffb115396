/*
 * Serializable per-pet record held in PetProfile's unlocked list: an id plus two upgrade and two
 * effect values.
 */
using System;

namespace CandyWar {
    [Serializable()]
    public class PetInfo {
        public string id;
        public int abilityUpgradeValue1;
        public int abilityUpgradeValue2;
        public int ability1TryMaxEffect;
        public int ability2TryMaxEffect;
    }
}
