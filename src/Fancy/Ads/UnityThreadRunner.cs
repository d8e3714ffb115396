/*
 * Lets code on any thread queue actions that run later on the Unity main thread, from the Update
 * of a single persistent MonoBehaviour. RunOnUnityThread adds to a locked list. Each frame, Update
 * moves the queued actions into a second list under the lock and runs them outside it, so producer
 * threads are not blocked while actions run. Init should run on the main thread, because it finds
 * or creates the GameObject through Unity APIs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fancy.Ads
{
    public sealed class UnityThreadRunner : MonoBehaviour
    {
        private static UnityThreadRunner s_instance;

        public static UnityThreadRunner Instance
        {
            get
            {
                if (s_instance == null)
                {
                    Init();
                }
                return s_instance;
            }
        }

        public static void Init()
        {
            // Outside play mode nothing is created, and Instance stays null.
            if (s_instance == null && Application.isPlaying)
            {
                s_instance = FindObjectOfType<UnityThreadRunner>();
                if (s_instance == null)
                {
                    var gameObject = new GameObject("FancyAdsUnityThreadRunner");
                    s_instance = gameObject.AddComponent<UnityThreadRunner>();
                    DontDestroyOnLoad(gameObject);
                }
            }
        }

        public static void RunOnUnityThread(Action action)
        {
            lock (Instance._actionsInQueue)
            {
                Instance._actionsInQueue.Add(action);
            }
        }

        private void Awake()
        {
            // A second copy destroys its own GameObject, so only one instance drains the queue.
            if (s_instance != null && s_instance != this)
            {
                Destroy(gameObject);
                return;
            }
            s_instance = this;
        }

        private void Update()
        {
            lock (_actionsInQueue)
            {
                if (_actionsInQueue.Count > 0)
                {
                    _toRun.AddRange(_actionsInQueue);
                    _actionsInQueue.Clear();
                }
            }
            // Each action runs inside its own try, so an exception is logged and the remaining
            // actions still run; actions queued while these run wait for the next frame.
            int count = _toRun.Count;
            for (int i = 0; i < count; i++)
            {
                try
                {
                    _toRun[i]();
                }
                catch (Exception e)
                {
                    Debug.LogError("Queued Exception: " + e);
                }
            }
            _toRun.Clear();
        }

        private List<Action> _actionsInQueue = new List<Action>();

        private List<Action> _toRun = new List<Action>();
    }
}
