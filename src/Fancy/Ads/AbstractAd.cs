/*
 * Base for ad implementations. Subclasses implement preload, show, hide and the visibility check.
 * They fill the protected result, error, code, id and loading-state fields, which the public
 * read-only properties expose.
 */
using UnityEngine;

namespace Fancy.Ads {
    /// <summary>
    /// 广告开发遵循fancy开发规范。
    /// 
    ///     游戏项目对广告的使用不感知。为了达到这个效果，make some abstraction.根据实际项目需求，定义了一些接口，
    /// 调用者只需要调用必要的接口，而不需要知道是否进行了广告加载。
    /// 
    ///     项目可以通过继承并重写 AbstractAd.
    /// </summary>
    public abstract class AbstractAd {
        protected                            AdResult              _result;
        protected                            string                _error;
        protected                            int                   _errorCode;
        protected                            string                _adId;
        protected                            AdLoadingState        _loadingState;

        /// <summary>
        /// Set by SetAdCompleteHandler. This base class never calls it, so invoking it when an ad
        /// finishes is up to the subclass.
        /// </summary>
        protected AdCompleteHandler _onComplete;
            
        public abstract void Preload();
        /// <summary>
        /// Show receives its own handler; whether it is also kept in _onComplete is up to each
        /// subclass.
        /// </summary>
        public abstract void Show(AdCompleteHandler onComplete);
        public abstract void Hide();
        public abstract bool IsShown();
        
        /// <summary>
        /// Holds the default AdResult value until a subclass sets _result.
        /// </summary>
        public AdResult result {
            get {
                return _result;
            }
        }
            
        public string error {
            get {
                return _error;
            }
        }
            
        public int errorCode {
            get {
                return _errorCode;
            }
        }
            
        public delegate void AdCompleteHandler(AbstractAd ad);
        public void SetAdCompleteHandler(AdCompleteHandler callback) {
            _onComplete= callback;
        }
    }
}
