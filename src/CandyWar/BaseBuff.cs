/*
 * Init stores the parameter and runs StartEffect. Update then adds each frame's time to the
 * parameter's runTime and calls EndEffect when it reaches the duration, unless updateSelf is off
 * and something else ends the buff. Init must come before the first Update, which reads the
 * parameter.
 */
using UnityEngine;

namespace CandyWar
{
    /// <summary>
    /// A timed effect held as a component on the object it changes. EndEffect undoes the effect
    /// once and removes the component.
    /// </summary>
    public abstract class BaseBuff : MonoBehaviour
    {
        protected BaseBuffParameter _parameter;
        private bool _ended;

        public float duration
        {
            get { return _parameter.duration; }
        }

        public float multipler
        {
            get { return _parameter.multipler; }
        }

        public void Init(BaseBuffParameter parameter)
        {
            _parameter = parameter;
            StartEffect();
        }

        protected virtual void StartEffect()
        {
        }

        protected virtual void StopEffect()
        {
        }

        protected virtual void Update()
        {
            if (!_parameter.updateSelf)
            {
                return;
            }
            _parameter.runTime += Time.deltaTime;
            if (_parameter.runTime >= _parameter.duration)
            {
                EndEffect();
            }
        }

        public void EndEffect()
        {
            // Destroy waits until the frame ends, so a second call before then must not undo the
            // effect again.
            if (_ended)
            {
                return;
            }
            _ended = true;
            StopEffect();
            Destroy(this);
        }
    }
}
