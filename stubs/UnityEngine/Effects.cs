// Stand-in for the Unity engine's Animator and ParticleSystem: they keep the state the game sets
// (animator parameters, the particle system's main module) and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        internal readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        public void SetInteger(string name, int value) { integers[name] = value; }
    }

    public sealed class ParticleSystem : Component
    {
        [SerializeField] float _startSizeMultiplier = 1f;
        [SerializeField] float _startSpeedMultiplier = 1f;
        [SerializeField] float _duration = 5f;

        public MainModule main { get { return new MainModule(this); } }

        /// <summary>A view of the system's settings: setting a copy's property sets the system's.</summary>
        public struct MainModule
        {
            readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system) { _system = system; }

            public float startSizeMultiplier
            {
                get { return _system._startSizeMultiplier; }
                set { _system._startSizeMultiplier = value; }
            }

            public float startSpeedMultiplier
            {
                get { return _system._startSpeedMultiplier; }
                set { _system._startSpeedMultiplier = value; }
            }

            public float duration
            {
                get { return _system._duration; }
                set { _system._duration = value; }
            }
        }
    }
}
