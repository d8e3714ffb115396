/*
 * Persistent singleton that stores theme definitions and looks them up by id, falling back to the
 * first entry.
 */
using UnityEngine;

namespace CandyWar
{
    public class ThemeDatabase : PersistentSingleton<ThemeDatabase>
    {
        [SerializeField]
        private ThemeDefinition[] themeDefinitions;

        protected override void Awake()
        {
            base.Awake();

            // An empty array is only reported in the log.
            if (themeDefinitions.Length == 0)
            {
                Debug.Log("<color=red>WARNING: 主题数据库没有任何主题数据!</color>");
            }
        }

        public ThemeDefinition GetThemeDataForId(string id)
        {
            int count = themeDefinitions.Length;
            for (int i = 0; i < count; i++)
            {
                // Linear scan; an unknown id returns the first theme.
                if (themeDefinitions[i].id.Equals(id))
                {
                    return themeDefinitions[i];
                }
            }

            return themeDefinitions[0];
        }

        public ThemeDefinition[] GetAllThemes()
        {
            // Returns the field itself, so callers share the database's array.
            return themeDefinitions;
        }
    }
}
