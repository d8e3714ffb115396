/*
 * Shows a power-up's icon, an optional localized name sprite and a fill bar tracking its progress.
 * linkedPowerUp must be assigned before Start runs. Update stops touching the bar after the first
 * frame in which progress is zero or below.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CandyWar
{
	public class PowerUpIcon : MonoBehaviour
	{
		[HideInInspector]
		public PowerUp linkedPowerUp;

		[SerializeField]
		private Image icon;

		[SerializeField]
		private Image slider;

		[SerializeField]
		private Image spriteName;

		private bool _isFinished = false;

		private void Start()
		{
			icon.sprite = linkedPowerUp.icon;
			icon.SetNativeSize();

			if (linkedPowerUp.spriteName != null)
			{
				spriteName.sprite = UnitySingleton<LocalizationManager>.instance.GetTerm(linkedPowerUp.spriteName).sprite;
				spriteName.SetNativeSize();
				spriteName.gameObject.SetActive(true);
			}
			else
			{
				spriteName.gameObject.SetActive(false);
			}
			
			_isFinished = false;
		}

		private void Update()
		{
			if (_isFinished)
			{
				return;
			}
			
			// The check comes after the write, so the last fill written is the value at or below
			// zero.
			slider.fillAmount = linkedPowerUp.progress;
			if (linkedPowerUp.progress <= 0)
			{
				_isFinished = true;
			}
		}
	}
}
