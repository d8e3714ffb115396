/*
 * Defines pet data and a persistent singleton for it. Awake sorts the inspector list by id, and
 * lookups by id fall back to the first pet.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CandyWar {
	[Serializable]
	public struct PetDefinition {
		public string id;
		public string name;
		public GameObject prefab;
		public Sprite lockIcon;
		public Sprite unlockIcon;
		public Sprite selectedIcon;
		public string unlockStats;
		public int unlockValue;
		public PetAbilityType abilityType;
		public float abilityStartValue1;
		public float abilityStartValue2;
		public float abilityEndValue1;
		public float abilityEndValue2;
        public int ability1maxLevel;
        public int ability2maxLevel;
		public string abilityText1;
		public string abilityText2;
		public string abilityLabel1;
		public string abilityLabel2;
		public string customEvent1;
		public string customEvent2;

		/// <summary>
		/// The step per level of ability 1: start 1, end 2 and max level 10 give 0.1. A max level
		/// of 0 gives float infinity, or NaN when start equals end.
		/// </summary>
		public float abilityDelta1 {
			get {
				return (abilityEndValue1 - abilityStartValue1) / ability1maxLevel;
			}
		}

		public float abilityDelta2 {
			get {
				return (abilityEndValue2 - abilityStartValue2) / ability2maxLevel;
			}
		}
	}

	public class PetDatabase : PersistentSingleton<PetDatabase> {
		
		[SerializeField]
        private PetDefinition[] _petDefinitions;

		protected override void Awake() {
			base.Awake();

			if(_petDefinitions.Length == 0) {
                Debug.Log("<color=red>WARNING: 宠物数据库没有任何数据!</color>");
			}

            // Sorted with the default string comparer, so the fallback entry and the GetAllPets
            // order follow id order, not inspector order.
            _petDefinitions = _petDefinitions.OrderBy(a => a.id).ToArray();
		}
		
		public PetDefinition GetPetDefinitionById(string id)
        {
            foreach (var p in _petDefinitions)
            {
                if (p.id == id)
                {
                    // The struct is returned as a copy, so a caller's changes don't reach the
                    // database.
                    return p;
                }
            }

            return _petDefinitions[0];
		}

        public PetDefinition[] GetAllPets()
        {
            // Returns the sorted internal array itself.
            return _petDefinitions;
        }

	}
}
