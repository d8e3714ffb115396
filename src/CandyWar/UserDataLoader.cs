/*
 * Scene entry point. In Awake it loads the saved profiles once through UserDataBundle with the
 * inspector-set dataVersion. It then passes the serialized Gameplay, SessionStats and GemSettings
 * assets to their static selectors.
 */
using UnityEngine;

namespace CandyWar {
    public class UserDataLoader : MonoBehaviour {
        [SerializeField]
        private int           dataVersion = 1;
        [SerializeField]
        private Gameplay      gameplay;     
        [SerializeField]
        private SessionStats  gameSession;
        [SerializeField]
        private GemSettings   gemSettings;
        
        private void Awake() {
            if (!UserDataBundle.instance.loaded) {
                UserDataBundle.instance.LoadAll(dataVersion);
            }
            // These run on every Awake, even when the data was already loaded.
            Gameplay.Choose(gameplay);
            SessionStats.Init(gameSession);
            GemSettings.Choose(gemSettings);
        }
    }
}
