using UnityEngine;

namespace CandyWar
{
    public class EnemyValueDebuffParameter : BaseBuffParameter
    {
        public int firePower;
        public float delay;
    }

    /// <summary>
    /// Hits the enemy it is on with the fire power once the delay has passed, then ends.
    /// </summary>
    public class EnemyValueDebuff : BaseBuff
    {
        protected override void Update()
        {
            var parameter = (EnemyValueDebuffParameter)_parameter;
            parameter.runTime += Time.deltaTime;
            if (parameter.runTime < parameter.delay)
            {
                return;
            }
            var value = GetComponentInParent<EnemyValue>();
            if (value != null)
            {
                value.OnHit(parameter.firePower);
            }
            EndEffect();
        }
    }
}
