/*
 * ScriptableObject events. A GameEvent asset keeps the listeners that are currently enabled, and
 * Raise calls each one's OnEventRaised, which invokes the UnityEvent response set in the
 * inspector. GameEventListener components join on enable and leave on disable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Fancy {
    #region GameEvent - ScriptableObject redesign of Observer pattern.
    [CreateAssetMenu(menuName = "Fancy/Game Event")]
    public class GameEvent : ScriptableObject {
        protected readonly List<GameEventListener> eventListeners = new List<GameEventListener>();

        public virtual void Raise() {
            // Going backwards lets a listener unregister itself during its response without
            // another listener being skipped.
            for (int i = eventListeners.Count - 1; i >= 0; i--)
                eventListeners[i].OnEventRaised();
        }

        public virtual void RegisterListener(GameEventListener listener) {
            // Duplicate registrations are ignored, so each listener responds once per Raise.
            if (!eventListeners.Contains(listener))
                eventListeners.Add(listener);
        }

        public virtual void UnregisterListener(GameEventListener listener) {
            if (eventListeners.Contains(listener))
                eventListeners.Remove(listener);
        }
    }
    #endregion

    #region GameEventListener
    public class GameEventListener : MonoBehaviour {
        [Tooltip("Event to register with.")]
        public GameEvent Event;

        [Tooltip("Response to invoke when Event is raised.")]
        public UnityEvent Response;

        private void OnEnable() {
            // Event must be assigned before the component is enabled, because it is dereferenced
            // here.
            Event.RegisterListener(this);
        }

        private void OnDisable() {
            Event.UnregisterListener(this);
        }

        public void OnEventRaised() {
            Response.Invoke();
        }
    }
    #endregion
}
