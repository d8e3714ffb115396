/*
 * Shows a hint arrow on each upgrade tab whenever the gem balance covers at least one purchase on
 * it, recomputing every price each frame in Update. UpgradeController calls Hide after a purchase,
 * which suppresses that tab's arrow until this component is disabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CandyWar
{
    public class UpgradeGuideController : MonoBehaviour
    {
        [SerializeField] Image[] _arrows;
        /// <summary>
        /// Indexed like UpgradeController's UpgradeType: 0 weapon, 1 pet, 2 gem. Update writes only
        /// indexes 0 to 2, so _arrows needs at least three entries.
        /// </summary>
        Boolean[] _needActive;
        Boolean[] _forceDisable;

        private void Start()
        {
            _needActive = new Boolean[_arrows.Length];
            _forceDisable = new Boolean[_arrows.Length];

            for (int i = 0; i < _needActive.Length; i++)
            {
                _needActive[i] = false;
                _forceDisable[i] = false;
            }
        }

        private void OnDisable()
        {
            // Start may not have run yet, in which case the arrays are still null.
            if (_needActive == null) return;

            for (int i = 0; i < _needActive.Length; i++)
            {
                _forceDisable[i] = false;
            }
        }

        public void Hide(int id)
        {
            _forceDisable[id] = true;
        }

        void Update()
        {
            long balance = PlayData.instance.gemBalance;

            long fireRatePrice = PriceUtil.CalculateFireRatePrice();
            long firePowerPrice = PriceUtil.CalculateFirePowerPrice();
            long gemPrice = PriceUtil.CalculateGemPrice();
            long offlineIncomePrice = PriceUtil.CalculateOfflineIncomePrice();
            long petPrice1 = PriceUtil.CalculatePetPrice1(PetProfile.instance.activePetId);
            long petPrice2 = PriceUtil.CalculatePetPrice2(PetProfile.instance.activePetId);

            // Example: with a balance of 500, a fire rate price of 600 and a fire power price of
            // 400, arrow 0 shows through the fire power term.
            _needActive[0] = (balance >= fireRatePrice && WeaponProfile.instance.fireRateLevel < Gameplay.current.maxFireRateLevel) || (balance >= firePowerPrice);
            _needActive[1] = balance >= petPrice1 || (balance >= petPrice2);
            _needActive[2] = balance >= gemPrice || (balance >= offlineIncomePrice);

            for (int i = 0; i < _needActive.Length; i++)
            {
                if (_forceDisable[i])
                {
                    _arrows[i].gameObject.SetActive(false);
                }
                else
                {
                    _arrows[i].gameObject.SetActive(_needActive[i]);
                }
            }
        }
    }
}
