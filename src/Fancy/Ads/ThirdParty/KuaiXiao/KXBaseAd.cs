/*
 * Shared base for KuaiXiao ads. It requires a KXAndroidNative bridge and holds the ad slot that
 * subclasses build on first load and then reuse. Clear drops the bridge, the slot and the native
 * ad object. The nested TTAppDownloadListener proxy only logs each stage of an app download that
 * the SDK reports.
 */
using System;
using UnityEngine;

namespace Fancy.Ads.ThirdParty.KuaiXiao
{
    public abstract class KXBaseAd : AndroidAd
    {
        protected KXAndroidNative _androidNative;
        /// <summary>
        /// Built lazily by each subclass's LoadNativeAd; once set, later loads reuse it unchanged
        /// until Clear sets it back to null.
        /// </summary>
        protected AndroidJavaObject _ttAdSlot;

        public KXBaseAd(KXAndroidNative androidNative, string adId) : base(adId)
        {
            // A null bridge is rejected at construction, so subclasses can use _androidNative
            // without checks until Clear runs.
            if (androidNative == null)
            {
                throw new System.ArgumentNullException("androidNative");
            }

            _androidNative = androidNative;
        }

        public void Clear()
        {
            _androidNative = null;
            _ttAdSlot = null;
            _nativeAdObject = null;
        }

        protected class TTAppDownloadListener : AndroidJavaProxy
        {
            public TTAppDownloadListener() : base("com.bytedance.sdk.openadsdk.TTAppDownloadListener")
            {
            }

            void onIdle()
            {
                Debug.Log("App download idle. Ready to start.");
            }

            /// <summary>
            /// The byte counts are received, but only the file name is logged.
            /// </summary>
            void onDownloadActive(long totalBytes, long currBytes, string fileName, string appName)
            {
                Debug.Log("App download active: " + fileName);
            }

            void onDownloadPaused(long totalBytes, long currBytes, string fileName, string appName)
            {
                Debug.Log("App download paused: " + fileName);
            }

            void onDownloadFailed(long totalBytes, long currBytes, string fileName, string appName)
            {
                Debug.Log("App download failed: " + fileName);
            }

            void onDownloadFinished(long totalBytes, string fileName, string appName)
            {
                Debug.Log("App download finished: " + fileName);
            }

            void onInstalled(string fileName, string appName)
            {
                Debug.Log("App installed: " + fileName + "; app name: " + appName);
            }
        }
    }

}
