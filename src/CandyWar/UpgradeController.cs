/*
 * Drives the upgrade screen: four gem-priced stat upgrades, two ability upgrades for the active
 * pet, a pet picker, and rewarded-video alternatives. Each Update* method computes a price with
 * PriceUtil, caches it and refreshes its texts. CheckButtonStates then compares the gem balance
 * against those cached prices. A paid upgrade spends the cached price, raises a profile level,
 * saves, re-prices and re-checks, and may swap in an ads button. Pet trials read and write
 * SessionStats.instance.currentLevel, and a changed active pet is saved when the screen is
 * disabled.
 */
using Fancy;
using Fancy.Ads;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CandyWar
{
    public class UpgradeController : MonoBehaviour
    {
        /// <summary>
        /// Raised when the active pet changes: from OnPetChange, and again from OnDisable if the
        /// pet differs from the one active at enable.
        /// </summary>
        [SerializeField] UnityEvent _reloadPetEvent;

        public Button fireRateButton;
        public Button fireRateAdsButton;

        /// <summary>
        /// Indexed by the UpgradeType value passed to Show; only the panel at that index is left
        /// active.
        /// </summary>
        [SerializeField] GameObject[] _upgradePanels;
        [SerializeField] UpgradeAnimationController _upgradeAnimationController;
        [SerializeField] UpgradeGuideController _upgradeGuideController;

        [SerializeField] Text fireRateText;
        [SerializeField] Text fireRatePriceText;

        [SerializeField] Button firePowerButton;
        [SerializeField] Button firePowerAdsButton;

        [SerializeField] Text firePowerText;
        [SerializeField] Text firePowerPriceText;

        [SerializeField] Button gemButton;
        [SerializeField] Button gemAdsButton;

        [SerializeField] Text gemText;
        [SerializeField] Text gemPriceText;

        [SerializeField] Button offlineIncomeButton;
        [SerializeField] Button offlineIncomeAdsButton;

        [SerializeField] Text offlineIncomeText;
        [SerializeField] Text offlineIncomePriceText;

        [SerializeField] UnlockSuccessController _unlockSuccessController;

        [SerializeField] Button _petUpgrade1Button;
        [SerializeField] Button _petUpgrade2Button;
        [SerializeField] Image _petLabel1;
        [SerializeField] Image _petLabel2;
        [SerializeField] Text petPriceText1;
        [SerializeField] Text petPriceText2;
        [SerializeField] Text petText1;
        [SerializeField] GameObject _petOption1MaxButton;
        [SerializeField] Text petText2;
        [SerializeField] GameObject _petOption2MaxButton;

        /// <summary>
        /// These pet picker arrays run parallel to the order of PetDatabase.GetAllPets and must be
        /// at least as long as that list.
        /// </summary>
        [SerializeField] Image[] _petIcons;
        [SerializeField] GameObject[] _petTrailLabels;
        [SerializeField] GameObject[] _petAdIcons;
        [SerializeField] Button[] _petSelectBtns;
        [SerializeField] Image[] _petShadows;
        [SerializeField] Sprite _petUnlockBgSprite;
        [SerializeField] Sprite _petLockBgSprite;
        [SerializeField] Sprite _petSelectedBgSprite;
        [SerializeField] GameObject _petTrialLabel;

        /// <summary>
        /// The numeric values double as indexes into _upgradePanels and into
        /// UpgradeGuideController's arrows: 0 weapon, 1 pet, 2 gem.
        /// </summary>
        enum UpgradeType
        {
            Weapon,
            Pet,
            Gem
        }

        /// <summary>
        /// Prices cached by the Update* methods. CheckButtonStates compares the balance against
        /// them and each paid upgrade spends them, so they must be refreshed after any level
        /// change.
        /// </summary>
        long _fireRatePrice;
        long _firePowerPrice;
        long _gemPrice;
        long _offlineIncomePrice;
        long _petPrice1;
        long _petPrice2;

        /// <summary>
        /// The active pet at enable time, compared in OnDisable to decide whether the pet profile
        /// needs saving.
        /// </summary>
        string _activePetIdOnEnable;

        /// <summary>
        /// With these defaults the ads threshold is (int)(1000 * 0.1) = 100 against a roll from 0
        /// to 1000, about a one-in-ten chance.
        /// </summary>
        [SerializeField] float _adsWeight = 0.1f;
        [SerializeField] float _adsRandomMax = 1000;

        /// <summary>
        /// Button wiring happens once here. The Update* calls fill the price fields before
        /// CheckButtonStates reads them.
        /// </summary>
        void Start()
        {
            fireRateButton.onClick.AddListener(UpgradeFireRate);
            firePowerButton.onClick.AddListener(UpgradeFirePower);
            gemButton.onClick.AddListener(UpgradeGems);
            offlineIncomeButton.onClick.AddListener(UpgradeOfflineIncome);

            _petUpgrade1Button.onClick.AddListener(UpgradePet1);
            _petUpgrade2Button.onClick.AddListener(UpgradePet2);

            fireRateAdsButton.onClick.AddListener(UpgradeFireRateByAds);
            firePowerAdsButton.onClick.AddListener(UpgradeFirePowerByAds);
            gemAdsButton.onClick.AddListener(UpgradeGemsByAds);
            offlineIncomeAdsButton.onClick.AddListener(UpgradeOfflineIncomeByAds);

            UpdateFireRate();
            UpdateFirePower();
            UpdateGem();
            UpdateOfflineIncome();

            UpdateAllPetIcons();
            UpdatePetOption1();
            UpdatePetOption2();

            CheckButtonStates();
        }

        private void OnEnable()
        {
            // Records the pet before any selection on this visit, then refreshes states that may
            // have changed while the screen was hidden, such as the gem balance.
            _activePetIdOnEnable = PetProfile.instance.activePetId;

            CheckButtonStates();
            UpdateAllPetIcons();
            UpdatePetOption1();
            UpdatePetOption2();
        }

        /// <summary>
        /// OnPetChange does not save PetProfile, so a changed selection is saved here when the
        /// screen closes.
        /// </summary>
        void OnDisable()
        {
            if (_activePetIdOnEnable != PetProfile.instance.activePetId)
            {
                PetProfile.instance.Save();
                _reloadPetEvent.Invoke();
            }
        }

        /// <summary>
        /// index must be a valid UpgradeType value; opening the pet tab hides _petTrialLabel.
        /// </summary>
        public void Show(int index)
        {
            _upgradeAnimationController.In();
            gameObject.SetActive(true);

            if (index == (int)UpgradeType.Pet)
            {
                _petTrialLabel.SetActive(false);
            }

            foreach (var item in _upgradePanels)
            {
                item.SetActive(false);
            }
            _upgradePanels[index].SetActive(true);
        }

        public void OnPetChange(string id)
        {
            // A click on the offered trial pet is consumed here and starts the ad flow instead of
            // selecting the pet.
            if (HandlePetTrial(id))
                return;

            // A locked pet shows a message formatted with its unlockValue, and the selection is
            // left unchanged.
            if (!PetProfile.instance.IsPetUnlocked(id))
            {
                PetDefinition pet = PetDatabase.instance.GetPetDefinitionById(id);
                string message = string.Format(LocalizationManager.instance.GetText("PetUnlock"), pet.unlockValue);
                MessageBar.instance.AddToQueue(message, 1);
                return;
            }
            PetProfile.instance.activePetId = id;

            UpdateAllPetIcons();
            UpdatePetOption1();
            UpdatePetOption2();
            CheckButtonStates();

            // 重新加载宠物事件
            _reloadPetEvent.Invoke();
        }

        /// <summary>
        /// Returns true only when a trial pet is offered this level, id is that pet and no trial
        /// has been taken yet. The trial itself starts only if the rewarded video finishes.
        /// </summary>
        bool HandlePetTrial(string id)
        {
            if (IsPetMaxLevelTrialAvailable())
            {
                // 点击试用宠物
                if (id == SessionStats.instance.currentLevel.availableTrialPetId &&
                    string.IsNullOrEmpty(SessionStats.instance.currentLevel.trialPetId))
                {
                    MakePetMaxLevelTrialByAds();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sets visibility and interactability from the balance and the cached prices, and ends
        /// with all four ads buttons hidden. Callers that want an ads button must run
        /// CheckAdsBtnState afterwards.
        /// </summary>
        void CheckButtonStates()
        {
            long balance = PlayData.instance.gemBalance;

            fireRateButton.gameObject.SetActive(true);
            // Fire rate also needs its level below Gameplay.current.maxFireRateLevel; the other
            // three stat upgrades check the balance only.
            fireRateButton.interactable = balance >= _fireRatePrice &&
                WeaponProfile.instance.fireRateLevel < Gameplay.current.maxFireRateLevel;

            firePowerButton.gameObject.SetActive(true);
            firePowerButton.interactable = balance >= _firePowerPrice;

            gemButton.gameObject.SetActive(true);
            gemButton.interactable = balance >= _gemPrice;

            offlineIncomeButton.gameObject.SetActive(true);
            offlineIncomeButton.interactable = balance >= _offlineIncomePrice;

            // 【宠物 - 满级试用时隐藏升级按钮】
            if (IsCurrentPetMaxLevelTrial())
            {
                _petUpgrade1Button.gameObject.SetActive(false);
                _petUpgrade2Button.gameObject.SetActive(false);
            }

            // 【宠物 - 单个宠物升级时的【升级按钮】状态】
            else
            {
                // Example: a balance of 300 with _petPrice1 at 250 and _petPrice2 at 400 leaves
                // button 1 clickable and button 2 disabled.
                _petUpgrade1Button.interactable = balance >= _petPrice1;
                _petUpgrade2Button.interactable = balance >= _petPrice2;

                PetInfo pet = PetProfile.instance.GetPetInfoById(PetProfile.instance.activePetId);
                PetDefinition petDefinition = PetDatabase.instance.GetPetDefinitionById(PetProfile.instance.activePetId);

                // A button is shown only while its ability is below the definition's max level,
                // which matches the max-level logic in UpdatePetOption1 and UpdatePetOption2.
                bool show1 = pet.abilityUpgradeValue1 < petDefinition.ability1maxLevel;
                bool show2 = pet.abilityUpgradeValue2 < petDefinition.ability2maxLevel;

                // 可用：非 trial 模式下
                _petUpgrade1Button.gameObject.SetActive(show1);
                _petUpgrade2Button.gameObject.SetActive(show2);
            }

            // 隐藏广告按钮
            fireRateAdsButton.gameObject.SetActive(false);
            firePowerAdsButton.gameObject.SetActive(false);
            gemAdsButton.gameObject.SetActive(false);
            offlineIncomeAdsButton.gameObject.SetActive(false);
        }

        void UpdateFireRate()
        {
            _fireRatePrice = PriceUtil.CalculateFireRatePrice();
            fireRatePriceText.text = string.Format("{0}", _fireRatePrice.ToBriefNumber());

            string localizedUnit = LocalizationManager.instance.GetText("fireRateUnit");
            // The localized unit string is a format pattern filled with bulletsPerSecond.
            fireRateText.text = string.Format(localizedUnit, WeaponProfile.instance.bulletsPerSecond);
        }

        void UpdateFirePower()
        {
            _firePowerPrice = PriceUtil.CalculateFirePowerPrice();
            firePowerPriceText.text = string.Format("{0}", _firePowerPrice.ToBriefNumber());
            firePowerText.text = string.Format("{0}%", WeaponProfile.instance.firePowerPercentage.ToString());
        }

        void UpdateGem()
        {
            _gemPrice = PriceUtil.CalculateGemPrice();
            gemPriceText.text = string.Format("{0}", _gemPrice.ToBriefNumber());
            gemText.text = string.Format("{0}%", IncomeProfile.instance.gemPercentage.ToString());
        }

        void UpdateOfflineIncome()
        {
            _offlineIncomePrice = PriceUtil.CalculateOfflineIncomePrice();
            offlineIncomePriceText.text = string.Format("{0}", _offlineIncomePrice.ToBriefNumber());
            offlineIncomeText.text = string.Format("{0}%", IncomeProfile.instance.offlineIncomePercentage.ToString());
        }

        /// <summary>
        /// The cap check guards the whole upgrade: at max level nothing is spent or saved, and only
        /// a log line is written.
        /// </summary>
        public void UpgradeFireRate()
        {
            if (WeaponProfile.instance.fireRateLevel < Gameplay.current.maxFireRateLevel)
            {
                WeaponProfile.instance.fireRateLevel += 1;
                WeaponProfile.instance.Save();

                // The first fire rate upgrade moves PlayData.guide from 0 to 1.
                if (PlayData.instance.guide == 0)
                {
                    PlayData.instance.guide = 1;
                    PlayData.instance.Save();
                }

                SpendGems(_fireRatePrice);

                // Re-pricing must come before CheckButtonStates, and CheckButtonStates before
                // CheckAdsBtnState. CheckAdsBtnState reads the interactable flag just set, and
                // CheckButtonStates hides every ads button.
                UpdateFireRate();
                CheckButtonStates();
                CheckAdsBtnState(fireRateButton, fireRateAdsButton);
                _upgradeGuideController.Hide((int)UpgradeType.Weapon);

                Fancy.FancyAnalytics.CustomEvent("shesu", AnalyticsHelper.CurrentLevel);
            }
            else
            {
                Debug.Log("Fire rate reaches the max value..");
            }
        }

        /// <summary>
        /// Spends the cached price without checking the balance itself. The balance rule is held by
        /// the button's interactable state, set in CheckButtonStates.
        /// </summary>
        public void UpgradeFirePower()
        {
            SpendGems(_firePowerPrice);
            WeaponProfile.instance.firePowerLevel += 1;
            WeaponProfile.instance.Save();

            UpdateFirePower();
            CheckButtonStates();
            CheckAdsBtnState(firePowerButton, firePowerAdsButton);
            _upgradeGuideController.Hide((int)UpgradeType.Weapon);

            Fancy.FancyAnalytics.CustomEvent("huoli", AnalyticsHelper.CurrentLevel);
        }

        public void UpgradeGems()
        {
            SpendGems(_gemPrice);
            IncomeProfile.instance.gemLevel += 1;
            IncomeProfile.instance.Save();

            UpdateGem();
            CheckButtonStates();
            CheckAdsBtnState(gemButton, gemAdsButton);
            // Gem and offline income share guide arrow 2, so both hide the Gem index.
            _upgradeGuideController.Hide((int)UpgradeType.Gem);

            Fancy.FancyAnalytics.CustomEvent("baoshi", AnalyticsHelper.CurrentLevel);
        }

        public void UpgradeOfflineIncome()
        {
            SpendGems(_offlineIncomePrice);
            IncomeProfile.instance.offlineIncomeLevel += 1;
            IncomeProfile.instance.Save();

            UpdateOfflineIncome();
            CheckButtonStates();
            CheckAdsBtnState(offlineIncomeButton, offlineIncomeAdsButton);
            _upgradeGuideController.Hide((int)UpgradeType.Gem);

            Fancy.FancyAnalytics.CustomEvent("lixian", AnalyticsHelper.CurrentLevel);
        }



        /// <summary>
        /// Each slot shows one of three states: locked (lock icon and background), unlocked, or
        /// selected (selected icon, background and shadow). Trial and ad markers are cleared first.
        /// They are set again only for the offered trial pet, while ads are available and no trial
        /// has been taken this level.
        /// </summary>
        void UpdateAllPetIcons()
        {
            PetDefinition[] petlist = PetDatabase.instance.GetAllPets();
            for (int i = 0; i < petlist.Length; i++)
            {
                _petShadows[i].gameObject.SetActive(false);
                if (!PetProfile.instance.IsPetUnlocked(petlist[i].id))
                {
                    _petIcons[i].sprite = petlist[i].lockIcon;
                    _petSelectBtns[i].image.sprite = _petLockBgSprite;
                }
                else
                {
                    if (petlist[i].id != PetProfile.instance.activePetId)
                    {
                        _petSelectBtns[i].image.sprite = _petUnlockBgSprite;
                        _petIcons[i].sprite = petlist[i].unlockIcon;
                    }
                    else
                    {
                        _petSelectBtns[i].image.sprite = _petSelectedBgSprite;
                        _petIcons[i].sprite = petlist[i].selectedIcon;
                        _petShadows[i].gameObject.SetActive(true);
                    }
                }
                // Resizes the Image to whichever sprite was just assigned.
                _petIcons[i].SetNativeSize();

                _petTrailLabels[i].SetActive(false);
                _petAdIcons[i].SetActive(false);

                if (AdsCenter.IsAvailable())
                    if (IsPetMaxLevelTrialAvailable() &&
                        petlist[i].id == SessionStats.instance.currentLevel.availableTrialPetId &&
                        string.IsNullOrEmpty(SessionStats.instance.currentLevel.trialPetId))
                    {
                        _petTrailLabels[i].SetActive(true);
                        _petAdIcons[i].SetActive(true);
                    }
            }
        }

        void UpdatePetOption1()
        {
            string petId = PetProfile.instance.activePetId;
            PetInfo petInfo = PetProfile.instance.GetPetInfoById(petId);
            PetDefinition petDefinition = PetDatabase.instance.GetPetDefinitionById(petId);

            // A running trial of the active pet counts as max level, so the max marker replaces
            // the upgrade button even when the pet's real level is lower.
            bool isMaxLevel = IsCurrentPetMaxLevelTrial() || (petInfo.abilityUpgradeValue1 >= petDefinition.ability1maxLevel);

            _petLabel1.sprite = LocalizationManager.instance.GetTerm(petDefinition.abilityLabel1).sprite;
            _petLabel1.SetNativeSize();

            if (isMaxLevel)
            {
                _petUpgrade1Button.gameObject.SetActive(false);
                _petOption1MaxButton.SetActive(true);
            }
            else
            {
                _petUpgrade1Button.gameObject.SetActive(true);
                _petOption1MaxButton.SetActive(false);
            }

            string localizedText = LocalizationManager.instance.GetText(petDefinition.abilityText1);
            // The ability text is a localized format pattern filled with the value PetAbility
            // computes from the pet's level and definition.
            petText1.text = string.Format(localizedText, PetAbility.CalculatePetAbilityValue1(petInfo, petDefinition));
            // The price for the next level of ability 1, read later by CheckButtonStates and
            // UpgradePet1.
            _petPrice1 = PriceUtil.CalculatePetPrice1(petId);
            petPriceText1.text = string.Format("{0}", _petPrice1.ToBriefNumber());
        }

        /// <summary>
        /// Same flow as UpdatePetOption1, for the second ability.
        /// </summary>
        void UpdatePetOption2()
        {
            string petId = PetProfile.instance.activePetId;
            PetInfo petInfo = PetProfile.instance.GetPetInfoById(petId);
            PetDefinition petDefinition = PetDatabase.instance.GetPetDefinitionById(petId);

            bool isMaxLevel = IsCurrentPetMaxLevelTrial() || (petInfo.abilityUpgradeValue2 >= petDefinition.ability2maxLevel);

            _petLabel2.sprite = LocalizationManager.instance.GetTerm(petDefinition.abilityLabel2).sprite;
            _petLabel2.SetNativeSize();

            if (isMaxLevel)
            {
                _petUpgrade2Button.gameObject.SetActive(false);
                _petOption2MaxButton.SetActive(true);
            }
            else
            {
                _petUpgrade2Button.gameObject.SetActive(true);
                _petOption2MaxButton.SetActive(false);
            }

            string localizedText = LocalizationManager.instance.GetText(petDefinition.abilityText2);
            petText2.text = string.Format(localizedText, PetAbility.CalculatePetAbilityValue2(petInfo, petDefinition));
            _petPrice2 = PriceUtil.CalculatePetPrice2(PetProfile.instance.activePetId);
            petPriceText2.text = string.Format("{0}", _petPrice2.ToBriefNumber());
        }

        /// <summary>
        /// Spends the price cached by the last UpdatePetOption1 and raises ability 1 by one level
        /// on the stored PetInfo, then saves. It re-prices before CheckButtonStates so the button
        /// state uses the new price. No ads fallback is offered here.
        /// </summary>
        public void UpgradePet1()
        {
            SpendGems(_petPrice1);
            PetInfo petInfo = PetProfile.instance.GetPetInfoById(PetProfile.instance.activePetId);
            petInfo.abilityUpgradeValue1 += 1;
            PetProfile.instance.Save();

            UpdatePetOption1();
            CheckButtonStates();
            _upgradeGuideController.Hide((int)UpgradeType.Pet);

            PetDefinition petDefinition = PetDatabase.instance.GetPetDefinitionById(PetProfile.instance.activePetId);
            // The analytics event name comes from the pet's definition rather than a fixed string.
            FancyAnalytics.CustomEvent(petDefinition.customEvent1, AnalyticsHelper.CurrentLevel);
        }

        public void UpgradePet2()
        {
            SpendGems(_petPrice2);
            PetInfo petInfo = PetProfile.instance.GetPetInfoById(PetProfile.instance.activePetId);
            petInfo.abilityUpgradeValue2 += 1;
            PetProfile.instance.Save();

            UpdatePetOption2();
            CheckButtonStates();
            _upgradeGuideController.Hide((int)UpgradeType.Pet);

            PetDefinition petDefinition = PetDatabase.instance.GetPetDefinitionById(PetProfile.instance.activePetId);
            FancyAnalytics.CustomEvent(petDefinition.customEvent2, AnalyticsHelper.CurrentLevel);
        }

        /// <summary>
        /// Every paid upgrade passes through here; the new balance is saved at once.
        /// </summary>
        void SpendGems(long gems)
        {
            PlayData.instance.gemBalance -= gems;
            PlayData.instance.Save();
        }

        public void CheckAndShowUnlockSuccessPanel()
        {
            _unlockSuccessController.Show();
        }

        /// <summary>
        /// Rolls to swap the normal button for its ads button only when the normal button is
        /// disabled and ads can show. Otherwise both buttons keep the state CheckButtonStates gave
        /// them.
        /// </summary>
        void CheckAdsBtnState(Button normalBtn, Button adsBtn)
        {
            if (!normalBtn.interactable && AdsCenter.IsAvailable())
            {
                // Example: a threshold of 100 and a roll of 37.5 swap the buttons; a roll of 640
                // does not.
                if ((int)(_adsRandomMax * _adsWeight) > UnityEngine.Random.Range(0, _adsRandomMax))
                {
                    normalBtn.gameObject.SetActive(false);
                    adsBtn.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Whatever the ad result, the normal button comes back and the ads button hides. The level
        /// rises only on AdResult.Finished, which also adds one to videoAdsTotal. CheckButtonStates
        /// is not rerun here.
        /// </summary>
        void UpgradeFireRateByAds()
        {
            AdsCenter.ShowAdOnce(AdType.RewardVideo, (ad) =>
            {
                fireRateButton.gameObject.SetActive(true);
                fireRateAdsButton.gameObject.SetActive(false);

                // The ads button can be offered at the top level too, which the reward never passes.
                if (ad.result == AdResult.Finished && WeaponProfile.instance.fireRateLevel < Gameplay.current.maxFireRateLevel)
                {
                    WeaponProfile.instance.fireRateLevel += 1;
                    WeaponProfile.instance.Save();
                    UpdateFireRate();

                    AdsHistory.instance.videoAdsTotal += 1;
                    AdsHistory.instance.Save();
                }
                // A new rewarded video is preloaded after every outcome, finished or not.
                AdsCenter.PreloadAd(AdType.RewardVideo);
            });
        }

        /// <summary>
        /// Same flow as UpgradeFireRateByAds, without the level cap check.
        /// </summary>
        void UpgradeFirePowerByAds()
        {
            AdsCenter.ShowAdOnce(AdType.RewardVideo, (ad) =>
            {
                firePowerButton.gameObject.SetActive(true);
                firePowerAdsButton.gameObject.SetActive(false);

                if (ad.result == AdResult.Finished)
                {
                    WeaponProfile.instance.firePowerLevel += 1;
                    WeaponProfile.instance.Save();
                    UpdateFirePower();

                    AdsHistory.instance.videoAdsTotal += 1;
                    AdsHistory.instance.Save();
                }
                AdsCenter.PreloadAd(AdType.RewardVideo);
            });
        }

        void UpgradeGemsByAds()
        {
            AdsCenter.ShowAdOnce(AdType.RewardVideo, (ad) =>
            {
                gemButton.gameObject.SetActive(true);
                gemAdsButton.gameObject.SetActive(false);

                if (ad.result == AdResult.Finished)
                {
                    IncomeProfile.instance.gemLevel += 1;
                    IncomeProfile.instance.Save();
                    UpdateGem();

                    AdsHistory.instance.videoAdsTotal += 1;
                    AdsHistory.instance.Save();
                }
                AdsCenter.PreloadAd(AdType.RewardVideo);
            });
        }

        void UpgradeOfflineIncomeByAds()
        {
            AdsCenter.ShowAdOnce(AdType.RewardVideo, (ad) =>
            {
                offlineIncomeButton.gameObject.SetActive(true);
                offlineIncomeAdsButton.gameObject.SetActive(false);

                if (ad.result == AdResult.Finished)
                {
                    IncomeProfile.instance.offlineIncomeLevel += 1;
                    IncomeProfile.instance.Save();
                    UpdateOfflineIncome();

                    AdsHistory.instance.videoAdsTotal += 1;
                    AdsHistory.instance.Save();
                }
                AdsCenter.PreloadAd(AdType.RewardVideo);
            });
        }



        /// <summary>
        /// Only a finished video grants the trial; any other result changes nothing, but the next
        /// video is still preloaded.
        /// </summary>
        void MakePetMaxLevelTrialByAds()
        {
            AdsCenter.ShowAdOnce(AdType.RewardVideo, (ad) =>
            {
                if (ad.result == AdResult.Finished)
                {
                    LevelStats currentLevel = SessionStats.instance.currentLevel;

                    // trialPetId is set before OnPetChange, so HandlePetTrial lets the selection
                    // through and IsCurrentPetMaxLevelTrial becomes true for the refreshes that
                    // follow.
                    currentLevel.trialPetId = currentLevel.availableTrialPetId;
                    OnPetChange(currentLevel.trialPetId);

                    AdsHistory.instance.videoAdsTotal += 1;
                    AdsHistory.instance.Save();

                    FancyAnalytics.CustomEvent("cwsy", AnalyticsHelper.CurrentLevel);
                }
                AdsCenter.PreloadAd(AdType.RewardVideo);
            });
        }

        /// <summary>
        /// A trial is offered for this level whenever availableTrialPetId is non-empty.
        /// </summary>
        bool IsPetMaxLevelTrialAvailable()
        {
            return !string.IsNullOrEmpty(SessionStats.instance.currentLevel.availableTrialPetId);
        }

        /// <summary>
        /// True only while a trial has been taken and that trial pet is the active one; switching
        /// to another pet shows its real levels again.
        /// </summary>
        bool IsCurrentPetMaxLevelTrial()
        {
            if (string.IsNullOrEmpty(SessionStats.instance.currentLevel.trialPetId))
            {
                return false;
            }
            return SessionStats.instance.currentLevel.trialPetId == PetProfile.instance.activePetId;
        }
    }
}
