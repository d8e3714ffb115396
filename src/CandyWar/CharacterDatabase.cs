/*
 * Persistent singleton that holds the character definitions set in the inspector and looks them up
 * by id, falling back to the first entry.
 */
using UnityEngine;

namespace CandyWar
{
    public class CharacterDatabase : PersistentSingleton<CharacterDatabase>
    {
        [SerializeField]
        private CharacterDefinition[] characterDefinitions;

        protected override void Awake()
        {
            base.Awake();

            // An empty array is only reported in the log.
            if (characterDefinitions.Length == 0)
            {
                Debug.Log("<color=red>WARNING: 角色数据库没有任何角色数据!</color>");
            }
        }

        public CharacterDefinition GetCharacterDataForId(string id)
        {
            int count = characterDefinitions.Length;
            for (int i = 0; i < count; i++)
            {
                // Linear scan; an unknown id returns the first definition rather than null.
                if (characterDefinitions[i].id.Equals(id))
                {
                    return characterDefinitions[i];
                }
            }

            return characterDefinitions[0];
        }

        public CharacterDefinition[] GetAllCharacters()
        {
            // Returns the field itself, so changes made by callers affect the database.
            return characterDefinitions;
        }
    }
}
