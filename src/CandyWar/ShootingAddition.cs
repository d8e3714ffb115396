/*
 * Pet ability that, while active, boosts the player's fire rate and fire power and shows a VFX on
 * the player. Ability values 1 and 2 become percentage multipliers for the two buffs, both lasting
 * duration. EndEffect ends any buffs still held and destroys the VFX.
 */
using UnityEngine;

namespace CandyWar
{
    public class ShootingAddition : PetAbility
    {
        [SerializeField]
        protected GameObject _playerVfxPrefab;

        BaseBuff _fireRateBuff;
        BaseBuff _firePowerBuff;

        GameObject _additionVfx;

        protected override void StartEffect()
        {
            base.StartEffect();

            // parameter
            var petInfo = PetProfile.instance.GetPetInfoById(_petDef.id);
            // Example: an ability value of 150 gives a multiplier of 1.5.
            float multipler1 = PetAbility.CalculatePetAbilityValue1(petInfo, _petDef) / 100f;
            var buffParameter1 = new BaseBuffParameter()
            {
                duration = duration,
                multipler = multipler1
            };
            
            _fireRateBuff = UnitySingleton<BuffHelper>.instance.Attach<PlayerFireRateBuff>(_player.gameObject, buffParameter1);

            float multipler2 = PetAbility.CalculatePetAbilityValue2(petInfo, _petDef) / 100f;
            var buffParameter2 = new BaseBuffParameter()
            {
                duration = duration,
                multipler = multipler2
            };
            _firePowerBuff = UnitySingleton<BuffHelper>.instance.Attach<PlayerFirePowerBuff>(_player.gameObject, buffParameter2);

            // Parented to the player so it follows the player until EndEffect destroys it.
            _additionVfx = Instantiate(_playerVfxPrefab, _player.transform, false);
        }

        protected override void EndEffect()
        {
            base.EndEffect();

            if (_fireRateBuff != null)
            {
                _fireRateBuff.EndEffect();
            }

            if (_firePowerBuff != null)
            {
                _firePowerBuff.EndEffect();
            }

            if (_additionVfx != null)
            {
                Destroy(_additionVfx);
            }
        }

    } // end of class

} // end of namespace
