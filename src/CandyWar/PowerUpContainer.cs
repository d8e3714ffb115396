/*
 * Visual for a power-up shell tied to the EnemyValue in its parents, changing as that value drops.
 * Start shows the first background texture, hides the number, subscribes to value changes, picks
 * one of the preset rotations at random and sets the parent to initScale. On each value change, it
 * moves to the next texture once the value falls to the next threshold. It also scales the parent
 * from initScale at the original value toward kMaxScale at zero.
 */
using UnityEngine;

namespace CandyWar
{
    public class PowerUpContainer : MonoBehaviour
    {
        [SerializeField]
        float initScale = 1f;

        [SerializeField]
        int backgroundMaterialIndex = 2;

        [SerializeField]
        Renderer backgroundRenderer;

        [SerializeField]
        Vector3[] originalEulerAngles = new[]
        {
            new Vector3(0, 0, 0),
            new Vector3(0, 180f, 0)
        };

        [SerializeField]
        Texture2D[] backgroundTextures;

        // private 
        Material _backgroundMaterial;
        int _backgroundIndex;

        const float kMaxScale = 3.0f;
        EnemyValue _enemyValue;
        long _originalValue;
        long _nextChangeBackgroundValue;
        Vector3 _bumpScale;

        private void Start()
        {
            // change background mateiral's main texture
            _backgroundMaterial = backgroundRenderer.materials[backgroundMaterialIndex];
            _backgroundIndex = 0;
            _backgroundMaterial.mainTexture = backgroundTextures[_backgroundIndex];

            _enemyValue = GetComponentInParent<EnemyValue>();
            _originalValue = _enemyValue.originalValue;

            _enemyValue.onValueChanged += OnValueChanged;
            _enemyValue.HideValue();

            PrepareNextChange();

            // Euler angles
            var degrees = originalEulerAngles[Random.Range(0, originalEulerAngles.Length)];
            transform.parent.localEulerAngles = degrees;

            // bump to initial scale
            _bumpScale = new Vector3(initScale, initScale, initScale);
            transform.parent.localScale = _bumpScale;
        }

        private void OnDestroy()
        {
            // Unsubscribes so the EnemyValue stops calling into this destroyed component.
            _enemyValue.onValueChanged -= OnValueChanged;
        }

        void PrepareNextChange()
        {
            // Thresholds split the original value evenly across textures. Example: 1000 with 4
            // textures gives 750, then 500, then 250.
            _nextChangeBackgroundValue = (_originalValue / backgroundTextures.Length) * (backgroundTextures.Length - _backgroundIndex - 1);
            if (_nextChangeBackgroundValue < 0)
            {
                _nextChangeBackgroundValue = 0;
            }
        }

        void OnValueChanged(long value)
        {
            // Advances at most one texture per change, even if the value drops past several
            // thresholds.
            if(value <= _nextChangeBackgroundValue)
            {
                // change background
                var nextIndex = _backgroundIndex + 1;

                if(nextIndex < backgroundTextures.Length)
                {
                    _backgroundMaterial.mainTexture = backgroundTextures[nextIndex];
                    _backgroundIndex = nextIndex;
                    PrepareNextChange();
                }
                
            }

            // bump appropriately
            var ratio = ((float)value) / _originalValue;
            // Example: with initScale 1, a value at half the original gives a scale of 2, and zero
            // gives 3.
            var scale = Mathf.Lerp(kMaxScale, initScale, ratio);
            _bumpScale.x = scale;
            _bumpScale.y = scale;
            _bumpScale.z = scale;
            transform.parent.localScale = _bumpScale;
        }

        // Re-apply the current bump scale
        public void RefreshBumpScale()
        {
            transform.parent.localScale = _bumpScale;
        }

    } // end of class

} // end of namespace
