/*
 * Shows queued text messages one at a time with a fade-in, a hold and a fade-out. AddToQueue
 * appends to a first-in, first-out list and activates the parent. Update starts the next message
 * only in the None state, and the fade tweens' completion callbacks move the state from Appear to
 * Show and from Disappear back to None. Once the queue is empty and nothing is showing, the parent
 * is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace CandyWar
{
	public class MessageBar : UnitySingleton<MessageBar>
	{
		private class Message
		{
			public string text;
			public float time;
		}

		private enum State_E
		{
			None,
			Appear,
			Show,
			Disappear
		}

		[SerializeField]
		private GameObject _parent;

		[SerializeField]
		private CanvasGroup _canvasGroup;

		[SerializeField]
		private Text _text;

		[SerializeField]
		private float _appearTime = 0.4f;

		private List<Message> _list = new List<Message>();
		private State_E _state;
		private float _timer;
		private Message _currentMsg;

		public void AddToQueue(string text, float time = 1.0f)
		{
			_parent.SetActive(true);

			Message msg = new Message
			{
				text = text,
				time = time
			};

			_list.Add(msg);
		}

		private void Update()
		{
			if (_state == State_E.None)
			{
				if (_list.Count > 0)
				{
					Next();
				}
				else
				{
					_parent.SetActive(false);
				}
			}

			if (_state == State_E.Show)
			{
				UpdateShow();
			}
		}

		private void Next()
		{
			_state = State_E.Appear;
			_currentMsg = _list[0];
			_list.RemoveAt(0);
			_text.text = _currentMsg.text;

			_canvasGroup.alpha = 0.0f;
			Go.to(_canvasGroup,_appearTime,new GoTweenConfig().floatProp("alpha",1.0f, false).onComplete((tween) => {
				// The hold counts from the end of the fade-in, so a 1-second message with an
				// appear time of 0.4 stays visible for about 1.8 seconds in total.
				_timer = Time.time + _currentMsg.time;
				_state = State_E.Show;
			}));
		}

		private void UpdateShow()
		{
			if(_timer < Time.time)
			{
				// Changing state at once stops UpdateShow from starting a second fade-out on later
				// frames.
				_state = State_E.Disappear;

				Go.to(_canvasGroup,_appearTime,new GoTweenConfig().floatProp("alpha",0.0f, false).onComplete((tween) => {
					_state = State_E.None;
				}));
			}
		}
	}
}
