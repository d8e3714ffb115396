/*
 * Tutorial overlay that is initialised with the main menu and upgrade controllers. It shows the
 * fire-rate price on enable and opens the upgrade screen on request. When finished, it presses the
 * fire-rate button, records guide = 1 in saved data and destroys itself.
 */
using UnityEngine;

namespace CandyWar
{
	public class GuideController : MonoBehaviour {

		MainMenuController _mainMenuController;
		UpgradeController _upgradeController;

		[SerializeField] 
		UnityEngine.UI.Text fireRatePriceText;

		public void Init(MainMenuController mainMenuController, UpgradeController upgradeController)
		{
			_mainMenuController = mainMenuController;
			_upgradeController = upgradeController;
		}

		void OnEnable()
		{
			fireRatePriceText.text = PriceUtil.CalculateFireRatePrice().ToBriefNumber();
		}

		public void OnClickUpgradeEntryButton()
		{
			// Init must have run first; the upgrade panel animates in only if it has an
			// UpgradeAnimationController.
			_mainMenuController.gameObject.SetActive(false);
			var animation = _upgradeController.gameObject.GetComponent<UpgradeAnimationController>();
			if (animation != null)
			{
				animation.In();
			}
		}

		public void OnGuideFinished()
		{
			_upgradeController.fireRateButton.onClick.Invoke();
			PlayData.instance.guide = 1;
			PlayData.instance.Save();
			Destroy(gameObject);
		}
	}
}
