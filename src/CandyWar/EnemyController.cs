/*
 * Holds an enemy's size and its parts, and keeps its value canvas readable. Start picks a value
 * background that contrasts with the current theme. ApplySize rescales the enemy, then moves,
 * unscales and un-rotates the canvas. The scale correction keeps state between calls in
 * _canvasScaleCancelled.
 */
using UnityEngine;

namespace CandyWar {
    public class EnemyController : MonoBehaviour
    {
        public bool isNormal = true;
        public int size;
        public EnemyValue value;
        public EnemySkin skin;
        public EnemyMovement movement;

        [SerializeField] private Transform _canvasTransform;
        [SerializeField] private GameObject _whileValueBg;
        [SerializeField] private GameObject _blackValueBg;
        [SerializeField] private PingPongRotateRectTransformAnimation rotateCanvasAnim;
        private float _canvasScaleCancelled = 1f;

        private void Start()
        {
            // With no theme, both backgrounds keep the state set in the prefab.
            if (Theme.current != null)
            {
                _whileValueBg.SetActive(false);
                _blackValueBg.SetActive(false);

                // A light theme shows the black background; any other theme shows the white one.
                if(Theme.current.IsThemeStyleLight())
                {
                    _blackValueBg.SetActive(true);
                } else {
                    _whileValueBg.SetActive(true);
                }
            }
        }

        public void ApplySize(int size)
        {
            this.size = size;
            // Scaling comes first, because the canvas fix reads the transform's new scale.
            EnemyUtil.ApplySize(transform, size);
            FixCanvasTransform();
        }

        public void ShakeCanvas()
        {
            if (rotateCanvasAnim == null)
            {
                return;
            }
            // Turning it off and on makes Unity run its OnDisable and OnEnable again.
            rotateCanvasAnim.enabled = false;
            rotateCanvasAnim.enabled = true;
        }

        private void FixCanvasTransform()
        {
            if (_canvasTransform == null)
            {
                return;
            }

            FixLocalPosition();
            FixCanvasLocalScale();
            FixCanvasLocalEulerAngles();
        }

        private void FixLocalPosition()
        {
            Vector3 localPosition = _canvasTransform.localPosition;
            // Size must be at least 1 and within the per-size table.
            localPosition.y = Gameplay.current.enemyCanvasPositionY[size - 1];
            _canvasTransform.localPosition = localPosition;
        }

        private void FixCanvasLocalEulerAngles()
        {
            // flip canvas
            float y = -transform.localEulerAngles.y;

            // Setting the canvas yaw to minus the enemy's yaw cancels it; an enemy turned 180 gets
            // a canvas at -180.
            Vector3 localEulerAngles = _canvasTransform.localEulerAngles;
            localEulerAngles.y = y;
            _canvasTransform.localEulerAngles = localEulerAngles;
        }

        private void FixCanvasLocalScale()
        {
            // cancel scale, undoing the one cancelled by an earlier call
            _canvasTransform.localScale = _canvasTransform.localScale * _canvasScaleCancelled / transform.localScale.x;
            // Example: canvas scale 1 with enemy scale 2 gives 0.5 and stores 2; a later enemy
            // scale of 3 gives 0.5 × 2 / 3 ≈ 0.333. The canvas's world size stays the same, and
            // only x is read, so scaling is assumed to be uniform.
            _canvasScaleCancelled = transform.localScale.x;
        }
    }

}
