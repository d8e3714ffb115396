/*
 * AbstractAd with no native backend that completes a shown ad after a fixed delay. Show stores the
 * handler and queues the ad in DelayRandomAdsQueue, a persistent MonoBehaviour created on first
 * use. The queue's Update counts each ad's lifeTime down by Time.deltaTime; once it falls below
 * zero, it calls SendResult, which stores the result and invokes the handler. Because EnableRandom
 * is fixed at true, the result is Finished.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Fancy.Ads.ThirdParty
{
    public class RandomResultAd : AbstractAd
    {
        #region Settings

        public const AdResult FixedAdResult = AdResult.Failed;
        /// <summary>
        /// Seconds counted down before the result is sent.
        /// </summary>
        public const float AdDefaultLifeTime = 1.0f;

        public static bool EnableRandom => true;

        #endregion

        #region PrivateFields

        private AdType _adType;
        private float lifeTime;

        #endregion

        #region PublicMethods

        public RandomResultAd(AdType adType)
        {
            _adType = adType;
        }

        public override void Hide()
        {
        }

        public override void Preload()
        {
            Debug.LogFormat("[Ads]预加载广告，类型: {0}", _adType);
        }

        public override void Show(AdCompleteHandler onComplete)
        {
            _onComplete = onComplete;
            DelayRandomAdsQueue.instance.EnqueueAd(this);
        }

        public override bool IsShown()
        {
            // Always false, so AdsCenter.ShowAdOnce never treats this ad as already used.
            return false;
        }

        private void HandleResult(AdResult adResult)
        {
            _result = adResult;
            if (_onComplete != null)
            {
                _onComplete(this);
            }
        }

        private void SendResult()
        {
            if (EnableRandom)
            {
                HandleResult(AdResult.Finished);
            }
            else
            {
                HandleResult(AdResult.Failed);
            }

            Debug.LogFormat("[Ads]广告类型: {0}, 返回广告结果: {1}", _adType, result);
        }

        #endregion

        public class DelayRandomAdsQueue : MonoBehaviour
        {
            #region PublicMethods

            public void EnqueueAd(RandomResultAd ad)
            {
                // Every enqueue resets the countdown to the full lifetime.
                ad.lifeTime = AdDefaultLifeTime;
                _runningList.Insert(0, ad);
            }

            private void Update()
            {
                _removeList.Clear();
                // New ads are inserted at index 0, so walking backwards from the end visits ads in
                // the order they were queued. Example with frames of 0.016 s: lifeTime 1.0 is
                // still 0.008 after 62 frames and drops to -0.008 on the 63rd, which sends the
                // result.
                for (int i = _runningList.Count - 1; i >= 0; i--)
                {
                    var ad = _runningList[i];
                    ad.lifeTime -= Time.deltaTime;
                    if (ad.lifeTime < 0)
                    {
                        ad.SendResult();
                        _removeList.Add(ad);
                    }
                }

                // Removal waits until the countdown loop has finished, so the indices in that loop
                // are not shifted by these removals.
                for (int i = 0; i < _removeList.Count; i++)
                {
                    _runningList.Remove(_removeList[i]);
                }
            }

            #endregion

            #region PrivateFields

            private List<RandomResultAd> _runningList = new List<RandomResultAd>();

            private List<RandomResultAd> _removeList = new List<RandomResultAd>();

            #endregion

            #region SingleTon

            private static DelayRandomAdsQueue _sInstance;

            public static DelayRandomAdsQueue instance
            {
                get
                {
                    // Unity's null check also treats a destroyed component as null, so a destroyed
                    // queue is found again or recreated here.
                    if (_sInstance == null)
                    {
                        var existing = FindObjectOfType<DelayRandomAdsQueue>();
                        if (existing == null)
                        {
                            var go = new GameObject("DelayAdsQueue");
                            _sInstance = go.AddComponent<DelayRandomAdsQueue>();
                            // Survives scene loads, so queued ads still get their result after a
                            // scene change.
                            DontDestroyOnLoad(go);
                            Debug.Log(go);
                        }
                        else
                        {
                            _sInstance = existing;
                        }
                    }
                    return _sInstance;
                }
            }

            #endregion
        }
    }
}
