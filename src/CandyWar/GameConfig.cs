/*
 * Enums for a level's outcome and for the kinds of pet ability.
 */
using UnityEngine;

namespace CandyWar
{
    [System.Serializable]
    public enum LevelResult
    {
        /// <summary>
        /// First member, so it is a LevelResult field's default value.
        /// </summary>
        Unknown,
        Won,
        Lost,
    }

    public enum PetAbilityType
    {
        ShootingAddition,
        Snowstorm,
        Fireball,
        BlackHole,
        Stick,
        ArrowShooting,
    }
}
