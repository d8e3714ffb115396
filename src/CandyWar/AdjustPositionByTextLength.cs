using UnityEngine;
using UnityEngine.UI;

namespace CandyWar
{
    /// <summary>
    /// Shows a text and keeps an element (e.g. an icon) beside it: the element's x is _startX minus
    /// the text's width, so it moves left as the text grows.
    /// </summary>
    public class AdjustPositionByTextLength : MonoBehaviour
    {
        [SerializeField]
        private Text _text;

        [SerializeField]
        private RectTransform _target;

        [SerializeField]
        private float _startX;

        public void UpdateText(string text)
        {
            _text.text = text;
            Vector2 position = _target.anchoredPosition;
            position.x = _startX - text.CalculateTextLength(_text.font, _text.fontSize, _text.fontStyle);
            _target.anchoredPosition = position;
        }
    }
}
