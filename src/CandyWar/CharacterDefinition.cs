/*
 * Serializable struct that stores a character's id, name, two prefabs, light and dark bullet
 * prefabs with padding, lock and unlock icons, and unlockStats with unlockValue.
 */
using System;
using UnityEngine;

namespace CandyWar
{
    [Serializable]
    public struct CharacterDefinition
    {
        public string id;
        public string name;
        public GameObject prefab;
        public GameObject brotherPrefab;

        public GameObject lightBulletPrefab;
        public GameObject darkBulletPrefab;
        public float bulletPadding;
        public Sprite lockIcon;
        public Sprite unlockIcon;
        public string unlockStats;
        public int unlockValue;


    }
}
