/*
 * Three back-button handlers behind IQuitApp. Each is polled from a MonoBehaviour's Update through
 * HandleMonoUpdate and reacts to KeyCode.Escape, which Unity reports for the Android back button.
 * QuitAppDefault needs two presses: the first shows a native Toast and starts a two-second
 * coroutine that clears it, and a second press while the toast is still held quits. The other two
 * hand the exit to a vendor SDK on the UI thread and quit only when that SDK calls back through an
 * AndroidJavaProxy.
 */
using System.Collections;
using UnityEngine;

namespace Fancy.Android.ThirdParty {
    public class QuitAppDefault : IQuitApp {
        /// <summary>
        /// Needed only to start the AutoHideToast coroutine, since this class is not itself a
        /// MonoBehaviour.
        /// </summary>
        private MonoBehaviour          _monoScript;
        private AndroidJavaObject      _toast;  // 点击返回按钮的提示提示消息框
        /// <summary>
        /// When false, a single press quits with no toast.
        /// </summary>
        public  bool                   needsConfirmToast = true;  // 显示提示

        public QuitAppDefault(MonoBehaviour monoBehaviour) {
            _monoScript     = monoBehaviour; 
        }
        
        public void HandleMonoUpdate() {
            if (Input.GetKeyDown(KeyCode.Escape)) {
                TryToExit();
            }
        }

        private void TryToExit() {
            if (needsConfirmToast) {
                // A non-null _toast means the previous press's prompt is still within its two
                // seconds, so this press confirms the exit.
                if (IsShowingToast()) {
                    HideToast();
                    ExitApplication();
                } else {
                    ShowAndroidConfirmToast();
                    // Each first press starts its own timer; when it fires, _toast is cleared and
                    // the next press starts over.
                    _monoScript.StartCoroutine(AutoHideToast());
                }
            } else {
                ExitApplication();
            }
        }

        private void ExitApplication() {
            Application.Quit();
        }

        // 显示提示信息
        private void ShowAndroidConfirmToast() {
            // Does nothing while a toast is already held. _toast is assigned inside the UI-thread
            // runnable, so it becomes non-null only once that runnable has run.
            if (_toast == null) {
                AndroidJavaObject activity =
                    new AndroidJavaClass("com.unity3d.player.UnityPlayer")
                        .GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaObject applicationContext = activity.Call<AndroidJavaObject>("getApplicationContext");
                var androidToastClass = new AndroidJavaClass("android.widget.Toast");
                // The text is a prompt followed by the product name; IsChinese picks which prompt.
                string toastText = IsChinese() ? "再按一次退出" : "one again to quit ";
                toastText += Application.productName;
                // Android makes toasts only on a looper thread, which Unity's game thread is not, so
                // the toast is made and shown on the UI thread.
                activity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
                    _toast = androidToastClass.CallStatic<AndroidJavaObject>(
                        "makeText",
                        applicationContext,
                        toastText,
                        androidToastClass.GetStatic<int>("LENGTH_SHORT"));
                    _toast.Call("show");
                }));
            }
        }
        // 隐藏提示信息
        private void HideToast() {
            // Clearing the reference is what makes IsShowingToast return false again.
            if (_toast != null) {
                _toast.Call("cancel");
                _toast = null;
            }
        }

        private bool IsShowingToast() {
            return _toast != null;
        }

        private IEnumerator AutoHideToast() {
            yield return new WaitForSeconds(2.0f);
            HideToast();
        }
        
        private bool IsChinese() {
            var result = false;
            // SystemLanguage names such as Chinese, ChineseSimplified and ChineseTraditional all
            // contain chinese once lowercased, so each of them counts.
            var language = Application.systemLanguage.ToString().ToLower();
            if (!string.IsNullOrEmpty(language)) {
                if (language.Contains("chinese")) {
                    result = true;
                }
            }
            return result;
        }
    }
    
    /// <summary>
    /// Hands every back press to a vendor game-center SDK's exit flow. The activity is fetched
    /// once, at construction.
    /// </summary>
    public class QuitAppOppo : IQuitApp {
        private AndroidJavaObject      _activity;

        public QuitAppOppo() {
            _activity = AndroidUtil.GetCurrentActivity();
        }
        
        public void HandleMonoUpdate() {
            if (Input.GetKeyDown(KeyCode.Escape)) {
                TryToExit();
            }
        }

        private void TryToExit() {
            // Wrapped in a runnable and posted with runOnUiThread so that the SDK call runs on
            // Android's UI thread.
            AndroidJavaRunnable exitRunnable = new AndroidJavaRunnable(() => {
                AndroidJavaClass gameCenterSDK = new AndroidJavaClass("com.nearme.game.sdk.GameCenterSDK");
                AndroidJavaObject instance = gameCenterSDK.CallStatic<AndroidJavaObject>("getInstance");
                instance.Call("onExit", _activity, new GameExitCallback());
            });            
            _activity.Call("runOnUiThread", exitRunnable);
        }

        /// <summary>
        /// Java-side callback object; the app quits when the SDK calls exitGame on it.
        /// </summary>
        private class GameExitCallback : AndroidJavaProxy {
            public GameExitCallback() : base("com.nearme.game.sdk.callback.GameExitCallback") {
            }
            /**
             * 退出游戏接口回调	
             */
            public void exitGame() {
                Application.Quit();
            }
        }
    }
    
    /// <summary>
    /// Same pattern as the class above with a different SDK: its static exit call runs on the UI
    /// thread and reports back through the nested callback.
    /// </summary>
    public class QuitAppVivo : IQuitApp {
        private AndroidJavaObject _activity;

        public QuitAppVivo() {
            _activity = AndroidUtil.GetCurrentActivity();
        }
        
        public void HandleMonoUpdate() {
            if (Input.GetKeyDown(KeyCode.Escape)) {
                TryToExit();
            }
        }

        private void TryToExit() {
            AndroidJavaRunnable exitRunnable = new AndroidJavaRunnable(() => {
                var sdkClass = new AndroidJavaClass("com.vivo.unionsdk.open.VivoUnionSDK");
                sdkClass.CallStatic("exit", _activity, new VivoExitCallback());
            });            
            _activity.Call("runOnUiThread", exitRunnable);
        }
        
        private class VivoExitCallback : AndroidJavaProxy {
            public VivoExitCallback() : base("com.vivo.unionsdk.open.VivoExitCallback") { }
            /**
             * 退出游戏接口回调	
             */
            public void onExitCancel() {}
            /// <summary>
            /// onExitCancel is empty, so cancelling leaves the game running; only this method
            /// quits.
            /// </summary>
            public void onExitConfirm() {
                Application.Quit();
            }
        }
    }
}
