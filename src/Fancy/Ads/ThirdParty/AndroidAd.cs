/*
 * Base class for native Android ads that tracks loading as Idle, Loading and Loaded and links a
 * pending Show to the end of a load. Subclasses implement LoadNativeAd and ShowNativeAd and report
 * native events through the static HandleNativeAdLoaded, HandleNativeAdResult and
 * HandleNativeAdError helpers, which may be called from any thread. State changes after load and
 * completion callbacks are queued onto the Unity thread through UnityThreadRunner.
 */
using System;
using UnityEngine;

namespace Fancy.Ads.ThirdParty
{
    public abstract class AndroidAd : AbstractAd
    {
        #region PublicMethods

        public AndroidAd(string adId)
        {
            // Null and empty IDs both throw here, at construction, rather than later at load time.
            if (String.IsNullOrEmpty(adId))
            {
                throw new ArgumentNullException(nameof(adId));
            }
            _adId = adId;
            _loadingState = AdLoadingState.Idle;
        }
        
        public override void Preload()
        {
            Load();
        }

        public override void Show(AdCompleteHandler onComplete)
        {
            // A second Show replaces the earlier handler, so only the latest caller is notified.
            _onComplete = onComplete;
            _showRequested = true;
            if (_loadingState == AdLoadingState.Loaded)
            {
                ShowNativeAd();
            }
            else
            {
                Load();
            }
        }
        
        public override void Hide()
        {
            HideNativeAd();
        }

        /// <summary>
        /// Once Show has been called this stays true for the rest of the ad's life, even after a
        /// failure; AdsCenter.ShowAdOnce relies on this to request a fresh ad next time.
        /// </summary>
        public override bool IsShown()
        {
            return _showRequested;
        }

        #endregion

        #region Protected Methods

        protected void Load()
        {
            // Loading starts only from Idle, so a Preload or Show during a load, or after it
            // finishes, does not start another load.
            if (_loadingState == AdLoadingState.Idle)
            {
                _loadingState = AdLoadingState.Loading;
                Debug.Log("Start loading ad: " + this);
                LoadNativeAd();
            }
        }

        protected void HandleResult(AdResult adResult)
        {
            _result = adResult;
            // The handler is cleared before it runs, so each Show gets at most one completion, and
            // a Show made inside the handler keeps its new handler.
            var handler = _onComplete;
            _onComplete = null;
            if(handler!=null)
            {
                handler(this);
            }
        }

        #endregion

        #region Protected Fields

        protected AndroidJavaObject _nativeAdObject;

        protected bool _showRequested;

        /// <summary>
        /// Aliases of the AndroidConstants values for subclasses.
        /// </summary>
        protected const int MATCH_PARENT = AndroidConstants.MATCH_PARENT;
        protected const int WRAP_CONTENT = AndroidConstants.WRAP_CONTENT;

        #endregion

        #region AbstractMethods

        protected abstract void LoadNativeAd();

        protected abstract void ShowNativeAd();

        protected virtual void HideNativeAd()
        {
        }

        #endregion

        #region PrivateMethods

        protected void OnNativeAdLoaded(AndroidJavaObject nativeAd)
        {
            // The native object is stored immediately on the calling thread; only the state change
            // and the show are deferred to the Unity thread.
            _nativeAdObject = nativeAd;
            UnityThreadRunner.RunOnUnityThread(delegate
            {
                if (_loadingState == AdLoadingState.Loading)
                {
                    _loadingState = AdLoadingState.Loaded;
                    if (_showRequested)
                    {
                        ShowNativeAd();
                    }
                }
                else
                {
                    // A load that finishes outside the Loading state, for example after an error
                    // has reset the state to Idle, is ignored apart from this warning.
                    Debug.LogWarning(this + ": Try to change state to loaded when state is " + _loadingState);
                }
            });
        }

        protected static void HandleNativeAdResult(AndroidAd baseAd, AdResult result)
        {
            if (baseAd == null)
            {
                Debug.LogError(baseAd + " is null.");
                return;
            }

            UnityThreadRunner.RunOnUnityThread(delegate
            {
                if (baseAd != null)
                {
                    baseAd.HandleResult(result);
                }
            });
        }

        /// <summary>
        /// The state goes back to Idle on the main thread, like every other state change, just
        /// before the failure is reported, so a later Show or Preload can start a new load.
        /// </summary>
        protected static void HandleNativeAdError(AndroidAd baseAd, int errorCode, string message)
        {
            Debug.LogFormat("{0} error: {1}, {2}", baseAd, errorCode, message);
            if (baseAd == null)
            {
                Debug.LogError(typeof(AndroidAd) + " is null.");
                return;
            }
            baseAd._errorCode = errorCode;
            baseAd._error = message;
            UnityThreadRunner.RunOnUnityThread(delegate
            {
                if (baseAd != null)
                {
                    baseAd._loadingState = AdLoadingState.Idle;
                    baseAd.HandleResult(AdResult.Failed);
                }
            });
        }

        protected static void HandleNativeAdLoaded(AndroidAd baseAd, AndroidJavaObject nativeAd)
        {
            Debug.LogFormat("Ad is loaded: {0}", baseAd);
            if (baseAd == null)
            {
                Debug.LogError(typeof(AndroidAd) + " is null.");
                return;
            }
            baseAd.OnNativeAdLoaded(nativeAd);
        }

        #endregion
    }
}
