using UnityEngine;

namespace CandyWar
{
    /// <summary>
    /// While enabled, _graphic is shown and hidden in turn every _interval seconds; disabling leaves
    /// it shown.
    /// </summary>
    public class Blink : MonoBehaviour
    {
        [SerializeField]
        private GameObject _graphic;

        [SerializeField]
        private float _interval = 0.15f;

        private float _startTime;

        private void OnEnable()
        {
            _startTime = Time.time;
        }

        private void Update()
        {
            _graphic.SetActive((int)((Time.time - _startTime) / _interval) % 2 == 1);
        }

        private void OnDisable()
        {
            if (_graphic != null)
            {
                _graphic.SetActive(true);
            }
        }
    }
}

