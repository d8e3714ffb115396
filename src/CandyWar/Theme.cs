/*
 * A component on a theme prefab that supplies enemy and boss prefabs, skins, a light or dark style
 * and an enemy color ramp. The first Theme to be enabled becomes the static current, works out the
 * ramp's phase count and step, and resets the hit and death effects with its prefabs. Disabling a
 * Theme clears current only if current is that instance.
 */
using UnityEngine;

namespace CandyWar
{
    public class Theme : MonoBehaviour {
        public static Theme current;

        public enum ThemeStyle {
            Light,
            Dark
        }
        [SerializeField] ThemeStyle _themeStyle;

        [SerializeField]
        Color[] _enemyColors = new[] {
            Color.red,
            Color.magenta,
            Color.yellow,
            Color.blue,
            Color.green
        };
        public Color[] enemyColors {
            get { return _enemyColors; }
        }

        [SerializeField] GameObject _enemyPrefab;
        public GameObject enemyPrefab {
            get { return _enemyPrefab; }
        }
        [SerializeField] System.Collections.Generic.List<GameObject> _enemySkins;
        public System.Collections.Generic.List<GameObject> enemySkins
        {
            get { return _enemySkins; }
        }
        [SerializeField] GameObject _powerUpContainerSkin;
        public GameObject powerUpContainerSkin {
            get { return _powerUpContainerSkin; }
        }

        [SerializeField] GameObject _bossPrefab;
        public GameObject bossPrefab {
            get { return _bossPrefab; }
        }

        [SerializeField] GameObject _hitEnemyVFXPrefab;
        [SerializeField] GameObject _enemyDieVFXPrefab;

        public bool IsThemeStyleLight () {
            return _themeStyle == ThemeStyle.Light;
        }

        float _enemyColorLerpStep;
        int _enemyColorPhaseCount;

        /// <summary>
        /// Maps value / topColorValue, clamped to 0..1, onto the color list from the last color
        /// (low) to the first (high), blending neighbors. With five colors there are four phases of
        /// 0.25. A fraction of 0.6 falls in the second phase, above 0.5, and gives (0.6 − 0.5) × 4
        /// = 0.4 of the way from color 2 to color 1.
        /// </summary>
        public Color GetEnemyColorForValue (float value) {
            float valueFraction = Mathf.Clamp01 (value / Gameplay.current.topColorValue);

            float valueMin = 1;
            if (valueFraction > valueMin) {
                return _enemyColors [0];
            }
            for (int i = 0; i < _enemyColorPhaseCount; i++) {
                valueMin -= _enemyColorLerpStep;
                if (valueFraction >= valueMin) {
                    valueFraction = (valueFraction - valueMin) * _enemyColorPhaseCount;
                    return Color.Lerp (_enemyColors [i+1], _enemyColors [i], valueFraction);
                }
            }
            // This is reached when no phases were set up, as after the error for fewer than two
            // colors.
            return _enemyColors [_enemyColors.Length - 1];
        }

        private void OnEnable () {
            // Only the first Theme to be enabled claims current; any later one is ignored until
            // current is cleared.
            if (current == null) {
                current = this;
                // With fewer than two colors the step and count stay 0, so GetEnemyColorForValue
                // does no blending.
                if (_enemyColors.Length < 2) {
                    Debug.LogError ("Enemy colors < 2!");
                } else {
                    _enemyColorPhaseCount = _enemyColors.Length - 1;
                    _enemyColorLerpStep = (1 / (float)_enemyColorPhaseCount);
                }

                HitEnemyVFX.Reset (_hitEnemyVFXPrefab);
                EnemyDieVFX.Reset (_enemyDieVFXPrefab);
            }
        }

        private void OnDisable () {
            if (current == this) {
                current = null;
            }
        }
    }
}
