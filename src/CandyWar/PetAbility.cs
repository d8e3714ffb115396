/*
 * Base for pet abilities that alternate between a cooldown and an active effect. Update adds frame
 * time to _runTime. While Waiting, it shows the wake-up VFX once wakeUpVfxTime has passed and
 * calls StartEffect at coolDown. While Playing, it calls EndEffect at duration; both transitions
 * reset _runTime to 0. Subclasses override StartEffect and EndEffect and call the base to switch
 * state. The static helpers compute ability values from upgrade levels, treating the session's
 * trial pet as fully upgraded.
 */
using UnityEngine;

namespace CandyWar
{
    public abstract class PetAbility : MonoBehaviour
    {
        [SerializeField]
        protected GameObject _wakeUpVfx;

        /// <summary>
        /// Example: with the defaults of 9 and 10, the VFX appears one second before the effect
        /// starts.
        /// </summary>
        [SerializeField]
        float wakeUpVfxTime = 9f;

        public enum State_E
        {
            Waiting, // 冷却时间
            Playing, // 播放时间
        }

        public float coolDown = 10f;
        public float duration = 3f;

        // 进度0～1
        public float coolDownProgress
        {
            get
            {
                if (_state == State_E.Playing)
                {
                    // Example: 1 s into a 3 s effect returns 0.67, counting down to 0.
                    return Mathf.Max(0f, 1f - _runTime / duration);
                }

                // Example: 4 s into a 10 s cooldown returns 0.4, capped at 1.
                return Mathf.Min(1f, _runTime / coolDown);
            }
        }

        protected State_E _state;
        protected float _runTime;

        // ref
        protected PetDefinition _petDef;
        protected PlayerController _player;

  
        protected virtual void Awake()
        {
            // Starts disabled, so Update and the cooldown cycle do not run until something enables
            // the component.
            enabled = false;

            if (_wakeUpVfx != null)
            {
                _wakeUpVfx.SetActive(false);
            }
        }

        public virtual void Init(PetDefinition pet, PlayerController player )
        {
            _state = State_E.Waiting;
            _petDef = pet;
            _player = player;
        }

        public virtual void CleanUp()
        {
            // Runs the subclass's EndEffect, which also returns the state to Waiting.
            EndEffect();
        }

        protected virtual void ShowWakeUpVfx()
        {
            if (_wakeUpVfx != null && !_wakeUpVfx.activeSelf)
            {
                _wakeUpVfx.SetActive(true);
            }
        }

        protected virtual void StartEffect()
        {
            _state = State_E.Playing;
            _runTime = 0f;
        }

        protected virtual void EndEffect()
        {
            _state = State_E.Waiting;
            _runTime = 0f;

            if (_wakeUpVfx != null)
            {
                _wakeUpVfx.SetActive(false);
            }
        }

        protected virtual void Update()
        {
            _runTime += Time.deltaTime;

            switch (_state)
            {
                case State_E.Waiting:
                    {
                        if (_runTime >= wakeUpVfxTime)
                        {
                            ShowWakeUpVfx();
                        }

                        if (_runTime >= coolDown)
                        {
                            StartEffect();
                        }
                    }
                    break;
                case State_E.Playing:
                    {
                        if (_runTime >= duration)
                        {
                            EndEffect();
                        }
                    }
                    break;
            }
        }

        public static float CalculatePetAbilityValue1(PetInfo petInfo, PetDefinition petDef)
        {
            int upgradeValue = petInfo.abilityUpgradeValue1;

            string trialPetId = SessionStats.instance.currentLevel.trialPetId;
            if(!string.IsNullOrEmpty(trialPetId))
            {
                if(petInfo.id == trialPetId)
                {
                    upgradeValue = petDef.ability1maxLevel;
                }
            }

            // Example: a start of 20, a delta of 5 and upgrade level 3 give 35; a trial pet uses
            // ability1maxLevel instead of its level.
            return petDef.abilityStartValue1 + upgradeValue * petDef.abilityDelta1;
        }

        public static float CalculatePetAbilityValue2(PetInfo petInfo, PetDefinition petDef)
        {
            int upgradeValue = petInfo.abilityUpgradeValue2;

            string trialPetId = SessionStats.instance.currentLevel.trialPetId;
            if (!string.IsNullOrEmpty(trialPetId))
            {
                if (petInfo.id == trialPetId)
                {
                    upgradeValue = petDef.ability2maxLevel;
                }
            }

            return petDef.abilityStartValue2 + upgradeValue * petDef.abilityDelta2;
        }

        public static bool IsMaxLevel(PetInfo petInfo, PetDefinition petDef)
        {
            bool isTrialing = false;

            // Counts as max level when the trial pet is both the active pet and this pet, or when
            // upgrade 1 has reached its maximum; upgrade 2 is not checked.
            if (!string.IsNullOrEmpty(SessionStats.instance.currentLevel.trialPetId))
            {
                // The trial pet counts as max level while it is the active pet.
                isTrialing = (SessionStats.instance.currentLevel.trialPetId == PetProfile.instance.activePetId &&
                    petInfo.id == PetProfile.instance.activePetId);
            }

            return isTrialing || petInfo.abilityUpgradeValue1 >= petDef.ability1maxLevel;
        }

    } // end of class

} // end of namespace
