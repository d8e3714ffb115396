/*
 * Plays game audio through three sources: a looping background track, one-shot effects, and a fire
 * sound that is started only when it is not already playing. On Start it sets the global listener
 * volume from the saved sound setting, so the sound switch mutes every source, music included.
 */
using UnityEngine;

namespace CandyWar
{
    public class AudioController : UnitySingleton<AudioController>
    {
        [SerializeField]
        AudioSource bgAudioSource = default;
        [SerializeField]
        AudioSource otherAudioSource = default;
        [SerializeField]
        AudioSource fireAudioSource = default;
        [SerializeField]
        AudioClip[] playingBg = default;
        [SerializeField]
        AudioClip levelPassBg;

        void Start()
        {
            SetSoundOnOff(GameSettings.instance.soundFxOn);
        }

        public void RandomPlayBg()
        {
            // The int overload of Random.Range excludes its upper bound, so any index of playingBg
            // can be picked; the array needs at least one clip.
            PlayBg(playingBg[Random.Range(0, playingBg.Length)]);
        }

        public void PlayLevelPassBg()
        {
            PlayBg(levelPassBg);
        }

        public void StopBg()
        {
            bgAudioSource.Stop();
        }

        public void PlayBg(AudioClip bg)
        {
            if (bg == null)
            {
                return;
            }
            // Asking for the clip that is already looping returns early, so the track is not
            // restarted from the beginning.
            if (bgAudioSource != null && bgAudioSource.isPlaying && bgAudioSource.clip == bg)
            {
                return;
            }
            bgAudioSource.Stop();
            bgAudioSource.loop = true;
            bgAudioSource.clip = bg;
            bgAudioSource.Play();
        }

        public void PlayAudio(AudioClip clip, float volume)
        {
            if (clip == null)
            {
                return;
            }
            otherAudioSource.PlayOneShot(clip, volume);
        }
        
        public void PlayAudio(AudioClip clip)
        {
            PlayAudio(clip, 1);
        }

        public void PlayFireAudio()
        {
            // Skipping while it plays keeps rapid fire calls from restarting the sound on every
            // shot.
            if (fireAudioSource.isPlaying)
            {
                return;
            }
            fireAudioSource.Play();
        }

        public void StopFireAudio()
        {
            if (fireAudioSource.isPlaying)
            {
                fireAudioSource.Stop();
            }
        }

        public void SetSoundOnOff(bool fxOn)
        {
            if (fxOn)
            {
                // AudioListener.volume is global, so 0 silences the background music as well as
                // effects.
                AudioListener.volume = 1;
                return;
            }
            AudioListener.volume = 0;
        }
    }
}
