using UnityEngine;

namespace CandyWar
{
    /// <summary>
    /// Pet ability that shows a stick for its duration; every enemy the stick touches takes a hit.
    /// The stick's trigger collider sits on this object, so EnemyCollider finds this component.
    /// </summary>
    public class Stick : PetAbility
    {
        [SerializeField] private GameObject _stick;

        private int _firePower;

        protected override void Awake()
        {
            base.Awake();
            Show(false);
        }

        protected override void StartEffect()
        {
            var petInfo = PetProfile.instance.GetPetInfoById(_petDef.id);
            // Value 2 is the duration in seconds, set before base.StartEffect like BlackHole.
            duration = PetAbility.CalculatePetAbilityValue2(petInfo, _petDef);
            base.StartEffect();

            // Same damage formula as the arrows: value 1 is a percent of the player's damage per
            // second.
            var level = SessionStats.instance.currentLevel;
            float petMaxMultiplier = (IsMaxLevel(petInfo, _petDef) ? Gameplay.current.petMaxLevelFirePowerMultiplier : 1f);
            _firePower = (int)((level.bulletsPerSecond * petMaxMultiplier) * level.firePower * PetAbility.CalculatePetAbilityValue1(petInfo, _petDef) / 100f);
            _firePower = Mathf.Max(_firePower, 1);
            Show(true);
        }

        protected override void EndEffect()
        {
            base.EndEffect();
            Show(false);
        }

        private void Show(bool on)
        {
            if (_stick != null)
            {
                _stick.SetActive(on);
            }
            GetComponent<Collider2D>().enabled = on;
        }

        public void OnEnemyTriggerEnter(EnemyController enemy)
        {
            if (_state == State_E.Playing)
            {
                enemy.value.OnHit(_firePower);
            }
        }
    }
}
