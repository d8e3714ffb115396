// Stand-in for the Unity engine's audio: AudioSource and AudioListener keep their state and play
// nothing. A clip that does not loop stops playing after its length (in real time).
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        bool _playing;
        float _startTime;

        public bool isPlaying
        {
            get { return _playing && clip != null && (loop || Time.unscaledTime < _startTime + clip.length); }
        }

        public void Play()
        {
            _playing = true;
            _startTime = Time.unscaledTime;
        }

        public void Stop() { _playing = false; }

        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume = 1f;

        static AudioListener() { Engine.onReset += () => volume = 1f; }
    }
}
