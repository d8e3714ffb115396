/*
 * Holds what the ByteDance ad types share: the SDK wrapper given at construction and the ad slot
 * that each subclass builds on its first load and then reuses. Clear drops these references
 * together with the loaded ad object. A download listener proxy logs app-download progress and
 * reports nothing else.
 */
using System;
using UnityEngine;

namespace Fancy.Ads.ThirdParty.ByteDance
{
    public abstract class BDBaseAd : AndroidAd
    {
        protected BDAndroidNative _androidNative;

        /// <summary>
        /// Built lazily by each subclass's LoadNativeAd and reused across reloads.
        /// </summary>
        protected AndroidJavaObject _ttAdSlot;

        public BDBaseAd(BDAndroidNative androidNative, string adId) : base(adId)
        {
            // A null wrapper is rejected here because the subclasses call through it when loading
            // and showing.
            if (androidNative == null) throw new ArgumentNullException(nameof(androidNative));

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

            private void onIdle()
            {
                Debug.Log("App download idle. Ready to start.");
            }

            /// <summary>
            /// Byte counts are received but only the file name is logged.
            /// </summary>
            private void onDownloadActive(long totalBytes, long currBytes, string fileName, string appName)
            {
                Debug.Log("App download active: " + fileName);
            }

            private void onDownloadPaused(long totalBytes, long currBytes, string fileName, string appName)
            {
                Debug.Log("App download paused: " + fileName);
            }

            private void onDownloadFailed(long totalBytes, long currBytes, string fileName, string appName)
            {
                Debug.Log("App download failed: " + fileName);
            }

            private void onDownloadFinished(long totalBytes, string fileName, string appName)
            {
                Debug.Log("App download finished: " + fileName);
            }

            private void onInstalled(string fileName, string appName)
            {
                Debug.Log($"App installed: {fileName}; app name: {appName}");
            }
        }
    }
}
