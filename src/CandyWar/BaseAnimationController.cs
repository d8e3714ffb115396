using System;
using UnityEngine;

namespace CandyWar
{
    /// <summary>
    /// Brings a panel in and out. In shows the panel, runs inStartAction and animates it in; Out
    /// animates it away, then deactivates it, runs outFinishAction and brings in nextPanel (through
    /// its own controller when it has one). The animation fades the panel's CanvasGroup, if any, and
    /// moves it from _outOffset and scales it from _outScale when those are set.
    /// </summary>
    public class BaseAnimationController : MonoBehaviour
    {
        [SerializeField]
        protected float _duration = 0.3f;

        [SerializeField]
        protected GoEaseType _easeType = GoEaseType.QuadOut;

        [SerializeField]
        protected Vector2 _outOffset = Vector2.zero;

        [SerializeField]
        protected float _outScale = 1f;

        [NonSerialized]
        public Action inStartAction;

        [NonSerialized]
        public Action outFinishAction;

        private GoTween _tween;
        private Vector3 _inPosition;
        private bool _placed;
        private float _shown = 1f;

        // 0 when out, 1 when in; the tween drives it.
        private float shown
        {
            get { return _shown; }
            set
            {
                _shown = value;
                var canvasGroup = GetComponent<CanvasGroup>();
                if (canvasGroup != null)
                {
                    canvasGroup.alpha = Mathf.Clamp01(value);
                }
                if (_outOffset != Vector2.zero)
                {
                    transform.localPosition = _inPosition + (Vector3)(_outOffset * (1f - value));
                }
                if (_outScale != 1f)
                {
                    transform.localScale = Vector3.one * (_outScale + (1f - _outScale) * value);
                }
            }
        }

        public virtual void In()
        {
            gameObject.SetActive(true);
            if (inStartAction != null)
            {
                inStartAction();
            }
            OnInStart();
        }

        public virtual void Out(GameObject nextPanel)
        {
            OnOutStart(nextPanel);
        }

        protected virtual void OnInStart()
        {
            Play(0f, 1f, null);
        }

        protected virtual void OnOutStart(GameObject nextPanel)
        {
            Play(_shown, 0f, () => OnOutFinished(nextPanel));
        }

        private void Play(float from, float to, Action finished)
        {
            if (_tween != null)
            {
                _tween.destroy();
            }
            if (!_placed)
            {
                _inPosition = transform.localPosition;
                _placed = true;
            }
            shown = from;
            _tween = Go.to(this, _duration, new GoTweenConfig()
                .floatProp("shown", to)
                .setEaseType(_easeType)
                .onComplete(tween => {
                    if (finished != null)
                    {
                        finished();
                    }
                }));
        }

        private void OnOutFinished(GameObject nextPanel)
        {
            gameObject.SetActive(false);
            if (outFinishAction != null)
            {
                outFinishAction();
            }
            if (nextPanel != null)
            {
                var next = nextPanel.GetComponent<BaseAnimationController>();
                if (next != null)
                {
                    next.In();
                }
                else
                {
                    nextPanel.SetActive(true);
                }
            }
        }
    }
}
