using UnityEngine;

namespace CandyWar
{
    public class EnemySpeedDebuffParameter : BaseBuffParameter
    {
        public GameObject vfxPrefab;
    }

    /// <summary>
    /// Slows a non-boss enemy by the multiplier for the duration, showing the vfx on it meanwhile.
    /// </summary>
    public class EnemySpeedDebuff : BaseBuff
    {
        private EnemyMovement _movement;
        private GameObject _vfx;

        protected override void StartEffect()
        {
            _movement = GetComponent<EnemyMovement>();
            if (_movement == null || _movement is BossMovement)
            {
                _movement = null;
                EndEffect();
                return;
            }
            _movement.SetVelocityMultipler(_movement.GetVelocityMultipler() * multipler);
            ScaleVelocity(multipler);
            var vfxPrefab = ((EnemySpeedDebuffParameter)_parameter).vfxPrefab;
            if (vfxPrefab != null)
            {
                _vfx = Instantiate(vfxPrefab, transform, false);
            }
        }

        protected override void StopEffect()
        {
            if (_movement == null)
            {
                return;
            }
            _movement.SetVelocityMultipler(_movement.GetVelocityMultipler() / multipler);
            // The movement only ever caps the speed, so the body is sped up again here.
            ScaleVelocity(1f / multipler);
            if (_vfx != null)
            {
                Destroy(_vfx);
            }
        }

        private void ScaleVelocity(float scale)
        {
            var body = GetComponent<Rigidbody2D>();
            if (body != null)
            {
                body.velocity *= scale;
            }
        }
    }
}
