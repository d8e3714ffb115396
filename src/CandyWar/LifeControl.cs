using UnityEngine;

namespace CandyWar {
	/// <summary>
	/// 组件:生命控制器
	/// </summary>
	public class LifeControl : MonoBehaviour {

		/// <summary>
		/// 生命
		/// </summary>
		public float life = 10;
		/// <summary>
		/// 闪烁时间
		/// </summary>
		public float blinkingTime = 3;
		/// <summary>
		/// 闪烁组件
		/// </summary>
		[SerializeField] private Blink blink;
		/// <summary>
		/// 生命结束
		/// </summary>
		private bool _lifeEnded;
		/// <summary>
		/// 生命结束的时间
		/// </summary>
		private float _lifeEndTime;
		/// <summary>
		/// 闪烁开始的时间
		/// </summary>
		private float _blinkStartTime;
		/// <summary>
		/// 闪烁时间记时器
		/// </summary>
		private float _blinkTimer;
		/// <summary>
		/// 生命结束处理
		/// </summary>
		private System.Action<LifeControl> _onLifeEnd;
		
		/// <summary>
		/// 重置状态
		/// </summary>
		public void Reset()
		{
			_lifeEnded = false;
			// Call Reset before use. Otherwise _lifeEndTime is 0 and life ends on the first
			// Update.
			_lifeEndTime = Time.time + life;
			// Defaults of 10 and 3 start blinking 7 s after Reset.
			_blinkStartTime = _lifeEndTime - blinkingTime;
			
			if(blink)
				blink.enabled = false;
		}

		/// <summary>
		/// 设置生命结束的处理
		/// </summary>
		public void SetOnLifeEndHandler(System.Action<LifeControl> onLifeEnd)
		{
			_onLifeEnd = onLifeEnd;
		}
		
		/// <summary>
		/// 更新函数
		/// </summary>
		private void Update()
		{
			if (_lifeEnded)
				return;
			
			if (Time.time >= _lifeEndTime)
			{
				// Fires once per Reset because _lifeEnded latches; blinking stays enabled
				// afterwards.
				if (_onLifeEnd != null)
					_onLifeEnd(this);

				_lifeEnded = true;
			}
			else if (Time.time >= _blinkStartTime && blink)
				blink.enabled = true;
		}
	}
}
