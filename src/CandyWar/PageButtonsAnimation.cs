/*
 * Highlights the selected page button. The selected index gets its selected background sprite and
 * a fully opaque icon, while the others get their normal sprite and an icon alpha of
 * _transparency. Reset runs on each enable and restores all normal sprites and full opacity. The
 * arrays are matched by index, so _icons and both sprite arrays need at least as many entries as
 * _btns.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CandyWar
{
	public class PageButtonsAnimation : MonoBehaviour
	{
		[SerializeField]
		private float _transparency = 0.6f;

		[SerializeField]
		private Button[] _btns;

		[SerializeField]
		private Image[] _icons;

		[SerializeField]
		private Sprite[] _normalBgSprites;

		[SerializeField]
		private Sprite[] _selectedBgSprites;

		/// <summary>
		/// Reset leaves this value unchanged; only OnClick sets it.
		/// </summary>
		private int _selectedIndex;

		private void OnEnable()
		{
			Reset();
		}

		public void Reset()
		{
			for (int i = 0; i < _btns.Length; ++i)
			{
				_btns[i].image.sprite = _normalBgSprites[i];
				Color color = _icons[i].color;
				color.a = 1.0f;
				_icons[i].color = color;
			}
		}

		public void OnClick(int index)
		{
			_selectedIndex = index;
			SetIconTransparency();
			SetBackground();
		}

		private void SetIconTransparency()
		{
			for (int i = 0; i < _icons.Length; ++i)
			{
				Color color = _icons[i].color;
				color.a = _transparency;
				if (_selectedIndex == i)
				{
					color.a = 1.0f;
				}
				_icons[i].color = color;
			}
		}

		private void SetBackground()
		{
			for (int i = 0; i < _btns.Length; ++i)
			{
				_btns[i].image.sprite = _normalBgSprites[i];
				if (_selectedIndex == i)
				{
					_btns[i].image.sprite = _selectedBgSprites[i];
				}
			}
		}
	}
}
