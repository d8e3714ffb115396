/*
 * Component that builds a QuitAppDefault in Start, passing itself so the handler can run
 * coroutines, and forwards each Update to it.
 */
using Fancy.Android.ThirdParty;
using UnityEngine;

namespace Fancy.Android {
    public class AndroidQuitApp : MonoBehaviour {
        private IQuitApp      _implementation;

        void Start() {
            _implementation = new QuitAppDefault(this);
        }

        void Update() {
            _implementation.HandleMonoUpdate();
        }
    }
}
