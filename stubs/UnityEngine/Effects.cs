// Stand-in for the Unity engine's Animator and ParticleSystem: they draw nothing, so animator
// parameters are dropped and the particle system keeps only its main module. An animator plays its
// clip from the start whenever it becomes active, sending the clip's animation events.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        [SerializeField] List<float> _eventTimes = new List<float>();
        [SerializeField] List<string> _eventFunctions = new List<string>();
        float _time = -1f;

        public void SetInteger(string name, int value) { }

        /// <summary>Stand-in only: an animation event of the clip, as the clip asset holds it: the
        /// function is sent to the object's scripts that many seconds into the clip.</summary>
        public void AddEvent(float time, string function)
        {
            _eventTimes.Add(time);
            _eventFunctions.Add(function);
        }

        /// <summary>Called each frame by the engine; a time of -1 means not playing.</summary>
        internal void Tick(float deltaTime)
        {
            if (!isActiveAndEnabled)
            {
                _time = -1f;
                return;
            }
            float before = _time < 0 ? -1f : _time;
            _time = Mathf.Max(_time, 0f) + deltaTime;
            for (int i = 0; i < _eventTimes.Count; i++)
            {
                if (_eventTimes[i] <= before || _eventTimes[i] > _time) continue;
                foreach (var c in gameObject.components.ToArray())
                {
                    if (c is MonoBehaviour) Engine.SendMessage(c, _eventFunctions[i]);
                }
            }
        }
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
