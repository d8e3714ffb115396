/*
 * Runs the splash scene. After the Android permission check it initialises ads; for a returning
 * player with ads ready, it waits for an interstitial and shows it before loading scene 1. A
 * 5-second deadline set in Start loads scene 1 on its own, and clearing _customTimeout then makes
 * any pending ad callbacks return early.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Fancy.Ads.ThirdParty.Mul;
using Fancy.Ads;
using System.Collections;

namespace CandyWar {
public class SplashController : MonoBehaviour {
	
	[SerializeField]
	private CheckAndroidPermission _checkAndroidPermission;
	
	bool _isFirstTimeStart;
	
	// ************* CUSTOM SPLASH TIMEOUT ************* 

	bool _customTimeout = false;
	float _timer = 0;
	float _timeOut = 5; // seconds

	bool _splahLoaded;

	// ************* END SPLASH TIMEOUT ************* 

	void Start() {			
		_customTimeout = true;
		// Stored as an absolute Time.time deadline for UpdateTimeout to compare against.
		_timer = _timeOut + Time.time;		
		_splahLoaded = false;
		_checkAndroidPermission.Init(onAndroidPermissionCheckCallback);
	}

	void onAndroidPermissionCheckCallback(bool result) {
		// If the first-start action runs, _isFirstTimeStart is set and the splash ad is skipped.
		AdsHistory.instance.DoFirstTimeStartGameAction(() => _isFirstTimeStart = true);
		AdsCenter.Init((success)=> { 
			// After the timeout the next scene has already been loaded.
			if(!_customTimeout)
				return;
			if(success && !_isFirstTimeStart && AdsCenter.IsAvailable())         
			{
				StartCoroutine(WaitToShow());
			}else
			{
				SceneManager.LoadScene(1);
			}
		});	
	}
	
	IEnumerator WaitToShow() {
		// Polls once a second with no limit of its own; only the deadline ends the wait.
		while(!MulInterstitialAd.IsCatchIntAd())
		{
			yield return new WaitForSeconds(1);	
		}
		AdsCenter.ShowAdOnce(AdType.Interstitial, OnSplashAdsComplete);
	}

	void OnSplashAdsComplete(AbstractAd ad) {	
		if(!_customTimeout)
			return;
		if(ad.result == AdResult.Failed)
		{
			AdsCenter.HideAd(AdType.Splash, true);
    		SceneManager.LoadScene(1);
			return;
		}
		// Either branch hides the splash ad and loads scene 1.
		if(!_splahLoaded) {
			Debug.Log("splash OnSplashAdsComplete finish callback.....................");
			AdsCenter.HideAd(Fancy.Ads.AdType.Splash, true);     
			SceneManager.LoadScene(1);
		} else {
			Debug.Log("splash OnSplashAdsComplete finish callback.....................");
			AdsCenter.HideAd(Fancy.Ads.AdType.Splash, true);	    
			SceneManager.LoadScene(1);
		}
    }

	void Update() {
		if(_customTimeout) {
			UpdateTimeout();
		}
	}

	void UpdateTimeout() {
		if(_timer < Time.time) {
			Debug.Log("splash ad timeout.....................");
			_customTimeout = false;
			// This removes the component, so no more timeout checks run. The scene load below
			// still goes ahead, and the callbacks still pending load nothing.
			Destroy(this);
			AdsCenter.HideAd(Fancy.Ads.AdType.Splash, true);		
			SceneManager.LoadScene(1);
		}
	}
}
}
