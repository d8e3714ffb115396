using UnityEngine;

namespace CandyWar
{
    /// <summary>
    /// Keeps a serializable object as JSON in PlayerPrefs under a key. Load gives null when the key
    /// holds nothing.
    /// </summary>
    public static class StorageUtility
    {
        public static void Save(object data, string key)
        {
            PlayerPrefs.SetString(key, JsonUtility.ToJson(data));
            PlayerPrefs.Save();
        }

        public static T Load<T>(string key) where T : class
        {
            if (!PlayerPrefs.HasKey(key))
            {
                return null;
            }
            return JsonUtility.FromJson<T>(PlayerPrefs.GetString(key));
        }

        public static void Delete(string key)
        {
            PlayerPrefs.DeleteKey(key);
            PlayerPrefs.Save();
        }
    }
}
