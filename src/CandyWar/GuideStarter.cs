using UnityEngine;

namespace CandyWar
{
    /// <summary>
    /// Starts the first-time guide: while the profile has not finished it (PlayData.guide is 0),
    /// hands the guide the main menu and the upgrade panel and shows it; otherwise removes it.
    /// </summary>
    public class GuideStarter : MonoBehaviour
    {
        [SerializeField] private GuideController _guide;
        [SerializeField] private MainMenuController _mainMenuController;
        [SerializeField] private UpgradeController _upgradeController;

        private void Start()
        {
            if (PlayData.instance.guide == 0)
            {
                _guide.Init(_mainMenuController, _upgradeController);
                _guide.gameObject.SetActive(true);
            }
            else
            {
                Destroy(_guide.gameObject);
            }
        }
    }
}
