/*
 * Shows one timer icon for each active power-up, stacked downward from a start position. Each
 * Update first destroys icons whose power-up has left the active list. It then drops those entries
 * and tweens the rest up to close the gaps. Only after that does it add icons for newly active
 * power-ups, so a new icon's slot is counted from the already compacted list. Gems never get an
 * icon.
 */
using UnityEngine;

using System.Collections.Generic;

namespace CandyWar {
	[System.Serializable]
    public class PowerUpTimerController: MonoBehaviour
    {
        [SerializeField]
        private PowerUpList _activePowerUpList;

        [SerializeField]
        private Vector3 _startPos = new Vector3(440,872,0);

        [SerializeField]
        private float _iconHeight = 160;

        [SerializeField]
        private GameObject _powerUpTimerPrefab;

        /// <summary>
        /// Holds one entry per power-up type. An entry whose timer is null has been destroyed, and
        /// MoveUpToAdjustTimer removes it.
        /// </summary>
        private List<PowerUpTimer> _currentTimerList = new List<PowerUpTimer>();

        /// <summary>
        /// Only the slide tweens from MoveUpToAdjustTimer are kept here, so they can be destroyed
        /// before new ones target the same icons; the scale-in tweens are not tracked.
        /// </summary>
        private List<GoTween> _currentTweenList = new List<GoTween>();
        void Update()        
        {            
            CheckAndRemoveTimer();
            MoveUpToAdjustTimer();
            CheckAndAddTimer();
        }            

        class PowerUpTimer
        {
            public PowerUp.PowerUpType type;
            public GameObject timer;
            public PowerUpTimer(PowerUp.PowerUpType type, GameObject timer)
            {
                this.type = type;
                this.timer = timer;
            }
        }

        void CheckAndAddTimer()
        {
            foreach(var item in _activePowerUpList.Items)
            {
                if(item == null)
                {
                    continue;
                }

                var type = item.GetPowerUpType();
                if(type == PowerUp.PowerUpType.Gems)
                {
                    continue;
                }

                // The Exists check keeps it to one icon per type, even if the active list holds
                // the same type twice.
                if(!_currentTimerList.Exists(
                    x =>
                    {
                        return x.type == type;
                    }))
                {
                    var icon = GameObject.Instantiate(_powerUpTimerPrefab);
                    var iconCtrl = icon.GetComponent<PowerUpIcon>();
                    iconCtrl.linkedPowerUp = item;
                    icon.transform.SetParent(this.transform, false);
                    // This is called before the entry is added, so Count is the new icon's slot
                    // index.
                    AlignTimer(icon);
                    
                    _currentTimerList.Add(new PowerUpTimer(type, icon));
                    // The icon starts at zero scale and pops to full size over 0.2 s.
                    icon.transform.localScale = Vector3.zero;
                    Go.to(icon.transform, 0.2f, new GoTweenConfig().scale(Vector3.one).setEaseType(GoEaseType.BackInOut));
                }
            }
        }        

        void CheckAndRemoveTimer()
        {
            foreach (var item in _currentTimerList)
            {
                if (!_activePowerUpList.Items.Exists(
                    x =>
                    {
                        // Null entries are skipped, as in CheckAndAddTimer.
                        return x != null && x.GetPowerUpType() == item.type;
                    }))
                {
                    GameObject.Destroy(item.timer);
                    // Nulling the reference marks the entry; it stays in the list until
                    // MoveUpToAdjustTimer runs later in the same Update.
                    item.timer = null;
                }
            }
        }    
        void AlignTimer(GameObject timer)
        {
            RectTransform rc = timer.GetComponent<RectTransform>();
            Vector3 pos = rc.anchoredPosition;
            // Slot n sits n icon heights below the start: with the defaults and two icons already
            // shown, y = 872 - 160 * 2 = 552. Only y is set; x keeps the prefab's value.
            pos.y = _startPos.y - _iconHeight * _currentTimerList.Count;            
            rc.anchoredPosition = pos;
        }

        void MoveUpToAdjustTimer()
        {
            //标记现有timer已经被stop了
            if (_currentTimerList.Exists(x =>
                {
                    return x.timer == null;
                }))
            {
                _currentTimerList.RemoveAll(x =>
                {
                    return x.timer == null;
                });

                //destroy之前的tween
                foreach (var tween in _currentTweenList)
                {
                    tween.destroy();
                }
                _currentTweenList.Clear();

                for (int index = 0; index < _currentTimerList.Count; index++)
                {
                    RectTransform rc = _currentTimerList[index].timer.GetComponent<RectTransform>();
                    Vector3 pos = rc.anchoredPosition;
                    Vector3 targetPos = _startPos;
                    targetPos.y -= index * _iconHeight;   
                    // Icons already within 10 units of their slot in y are left alone; for the
                    // others the target also takes its x from _startPos.
                    if(Mathf.Abs(targetPos.y - pos.y) < 10)
                    {
                        continue;
                    }
                    
                    var tween = Go.to(rc, 0.3f, new GoTweenConfig().anchoredPosition(targetPos));
                    _currentTweenList.Add(tween);
                }                
            }

        }
    }
}
