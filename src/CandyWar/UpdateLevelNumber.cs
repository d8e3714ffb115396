/*
 * On enable, writes the current level into a label and resizes its background to fit the text,
 * moving the left progress image to match.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CandyWar {
    public class UpdateLevelNumber : MonoBehaviour {
        [SerializeField] private Text currentLevelText;
        [SerializeField] private Image lvBackground;
        [SerializeField] private Image progressLeftImage;

        private void OnEnable() {
            AdjustUIPositionByNumberLength();
        }

        private void AdjustUIPositionByNumberLength() {
            currentLevelText.text = string.Format("{0}", PlayData.instance.currentLevel);

            // Padding added on each side of the measured text.
            var adjustDistance = 45f; // The distance you want to adjust.
            var textLength = StringExtensions.CalculateTextLength(currentLevelText.text, currentLevelText.font, currentLevelText.fontSize, currentLevelText.fontStyle);
            var backgroundSize = lvBackground.rectTransform.sizeDelta;
            var progressLeftImagePosition = progressLeftImage.rectTransform.anchoredPosition;

            // Example: text 60 wide gives a background 150 wide. If the background was 200 wide,
            // the left progress image moves by (150-200)/2 = -25 in x, which is half the width
            // change.
            var newBackgroudWidth = textLength + adjustDistance * 2;
            progressLeftImagePosition.x = progressLeftImagePosition.x + (newBackgroudWidth - backgroundSize.x) / 2.0f;

            progressLeftImage.rectTransform.anchoredPosition = progressLeftImagePosition;

            backgroundSize.x = newBackgroudWidth;
            lvBackground.rectTransform.sizeDelta = backgroundSize;
        }
    }
}
