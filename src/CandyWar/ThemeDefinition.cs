/*
 * Serializable struct that stores a theme's id, name, prefab, lock and unlock icons, and
 * unlockStats with unlockValue.
 */
using System;
using UnityEngine;

namespace CandyWar
{
    [Serializable]
    public struct ThemeDefinition
    {
        public string id;
        public string name;
        public GameObject prefab;
        public Sprite lockIcon;
        public Sprite unlockIcon;
        public string unlockStats;
        public int unlockValue;
    }
}
