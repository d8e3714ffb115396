/*
 * Runs once at scene start. It initialises the analytics wrapper and sends a custom event, then
 * picks the splash panels to show by locale and loads build index 2 after _duration seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

namespace CandyWar
{
	public class EntranceController : MonoBehaviour 
	{
		[SerializeField]
		private float _duration = 1.5f;
		[SerializeField]
		private GameObject _advicePanel;
		[SerializeField]
		private GameObject _4399Panel;
		[SerializeField]
		private GameObject _blackPanel;

		void Start () 
		{
			Fancy.FancyAnalytics.Init();
			Fancy.FancyAnalytics.CustomEvent("jinruyouxi", string.Empty);

			StartCoroutine(StartShowAdvicePanel());
		}

		IEnumerator StartShowAdvicePanel()
		{
			// Non-Chinese locales hide the advice panel's whole parent and show the black panel
			// instead.
			if(!LocalizationManager.IsChinese())
			{
				_advicePanel.transform.parent.gameObject.SetActive(false);
				_blackPanel.SetActive(true);
			}
			else
			{
				_advicePanel.SetActive(false);
				_4399Panel.SetActive(true);

				_4399Panel.SetActive(false);
				_advicePanel.SetActive(true);
			}

			// Scene 2 is loaded by build index, so reordering the build scene list changes where
			// this goes.
			yield return new WaitForSeconds(_duration);
			SceneManager.LoadScene(2);
		}
	}
}
