/*
 * On Start, sets the orthographic camera size so the visible world width stays the same whatever
 * the screen shape.
 */
using UnityEngine;

namespace CandyWar
{
    [RequireComponent(typeof(Camera))]
    public class CameraSizeAdapter : MonoBehaviour
    {
        [Tooltip("Correct Size in 16:9 screen")]
        [SerializeField]
        float orthSizeFor16_9 = 8f;

        private void Start()
        {
            AdjustCameraSize();
        }

        private void AdjustCameraSize()
        {
            // Size is base × 9/16 × height/width; with base 8, 1080x1920 gives 8 and 1080x2400
            // gives 10.
            float properOrthSize = orthSizeFor16_9 / 16 * 9 / Screen.width * Screen.height;
            GetComponent<Camera>().orthographicSize = properOrthSize;
        }
    }

}
