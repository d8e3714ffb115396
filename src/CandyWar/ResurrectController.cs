/*
 * Runs the second-chance panel: a countdown ring drains over _duration seconds and, if the player
 * does nothing, leads to the game-over panel. Pressing the button pauses the countdown and plays a
 * reward video. A finished video raises the second-chance event and moves to the level info panel;
 * any other result moves to game over. Update drives the states, and OnEnable resets them each
 * time the panel opens.
 */
using UnityEngine;
using UnityEngine.UI;
using Fancy;
using Fancy.Ads;

namespace CandyWar {
public class ResurrectController : MonoBehaviour {
    
    [SerializeField]
    private float _duration = 4f;

    [SerializeField]
    private float _timeout = 2f;

    [SerializeField]
    private GameObject _gameOverPanel;

	[SerializeField]
	private GameEvent _uISecondChanceEvent;

	[SerializeField]
	private GameObject _levelInfoPanel;

	[SerializeField]
	private GameObject _entryButton;

    
    [SerializeField]
    private Image _circle;

    private float _runTime = 0;

    enum State
    {
        Idle,
        RewardVideoRequested,       //看广告时，不会倒计时
        ApplicationResume,
        RewardVideoDone,        
        End    
    }
    
    State _state = State.Idle;

	AbstractAd _adObject;

	void OnEnable()
	{
		_runTime = 0;
		_adObject = null;
		_state = State.Idle;

		_entryButton.SetActive(true);
	}

	void OnApplicationPause(bool pause)
	{
        Debug.Log("OnApplicationPause: " + pause);
        // If the app returns from the video before any result has arrived, a _timeout-second wait
        // starts, and no result in that time leads to game over.
        if(_state == State.RewardVideoRequested)
        {
            if(!pause)
            { 
                _runTime = 0;
                _state = State.ApplicationResume;
            }
        }
	}

	public void OnSurrectButtonClick()
	{
		if(_state == State.RewardVideoRequested)
		{
			return;
		}

		_entryButton.SetActive(false);
		
		_state = State.RewardVideoRequested;

		FancyAnalytics.CustomEvent("fuhuo", AnalyticsHelper.CurrentLevel);
        AdsHistory.instance.fullScreenVideoCounter = 0;
		// The result is only recorded here and handled in the next Update. It is dropped once the
		// panel has reached End, for example after the resume timeout.
		AdsCenter.ShowAdOnce(AdType.RewardVideo, (ad) => {
			Debug.Log("reward video done...." + _state);
			if(_state != State.End)
			{
				_state = State.RewardVideoDone;				
				_adObject = ad;
			}
		});
	}

	void Update()
	{
		switch(_state)
		{
            case State.Idle:
                UpdateIdle();
                break;
            case State.ApplicationResume:
                WaitForTimeout();
                break;
			case State.RewardVideoDone:
				RewardVideoDone();
				break;
			default:
				break;
		}
	}

    void UpdateIdle()
    {
        _runTime += Time.deltaTime;
        if (_runTime >= _duration)
        {
            GetComponent<BaseAnimationController>().Out(_gameOverPanel);
            _state = State.End;
        }
        // With the 4 s default, the ring is half full after 2 s.
        _circle.fillAmount = 1 - _runTime / _duration;
    }

    void WaitForTimeout()
    {
        _runTime += Time.deltaTime;
        if (_runTime >= _timeout)
        {
            _state = State.End;
            GetComponent<BaseAnimationController>().Out(_gameOverPanel);
        }
    }

	void RewardVideoDone()
	{
		_state = State.End;

		if(_adObject.result == AdResult.Finished)
		{
			_uISecondChanceEvent.Raise();

			GetComponent<BaseAnimationController>().Out(_levelInfoPanel);
			
			AdsHistory.instance.videoAdsTotal += 1;
			AdsHistory.instance.Save();
		}
		else
		{
			GetComponent<BaseAnimationController>().Out(_gameOverPanel);
		}
		AdsCenter.PreloadAd(AdType.RewardVideo);
	}
}
}
