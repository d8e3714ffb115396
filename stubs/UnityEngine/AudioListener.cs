// Stand-in for the Unity engine's AudioListener: the global volume (state only).
namespace UnityEngine
{
    public sealed class AudioListener : Behaviour
    {
        public static float volume = 1f;

        static AudioListener() { Engine.onReset += () => volume = 1f; }
    }
}
