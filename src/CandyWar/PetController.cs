using UnityEngine;

namespace CandyWar
{
    /// <summary>
    /// Keeps the active pet beside the player. Its ability runs from Play (a level starts) until
    /// Stop (the level ends).
    /// </summary>
    public class PetController : MonoBehaviour
    {
        [SerializeField] private PlayerController _player;

        private GameObject _pet;
        private PetAbility _ability;
        private bool _playing;

        private void Start()
        {
            Reload();
        }

        /// <summary>
        /// Loads the active pet again, e.g. after another one was picked or upgraded.
        /// </summary>
        public void Reload()
        {
            if (_pet != null)
            {
                _ability.CleanUp();
                Destroy(_pet);
            }
            var pet = PetDatabase.instance.GetPetDefinitionById(PetProfile.instance.activePetId);
            _pet = Instantiate(pet.prefab, _player.transform, false);
            _ability = _pet.GetComponentInChildren<PetAbility>(true);
            _ability.Init(pet, _player);
            _ability.enabled = _playing;
        }

        public void Play()
        {
            _playing = true;
            Reload();
        }

        public void Stop()
        {
            _playing = false;
            if (_ability != null)
            {
                _ability.CleanUp();
                _ability.enabled = false;
            }
        }

        public float GetCoolDownProgress()
        {
            return _ability != null ? _ability.coolDownProgress : 0f;
        }
    }
}
