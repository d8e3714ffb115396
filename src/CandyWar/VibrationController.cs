using UnityEngine;

namespace CandyWar
{
    public class VibrationController : UnitySingleton<VibrationController>
    {
        /// <summary>
        /// A short vibration, only when the player has vibration on in the settings.
        /// </summary>
        public void Impact()
        {
            if (GameSettings.instance.vibrationOn)
            {
                Handheld.Vibrate();
            }
        }
    }
}
