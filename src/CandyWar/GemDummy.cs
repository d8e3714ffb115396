/*
 * A pooled flying gem that moves from a collected gem's position to the gem bar icon in _duration
 * seconds while spinning. When it arrives it adds its value to LevelGemBar and goes back to the
 * pool. Restart sets it up from a gem and its info. The target is shared by all instances in
 * static fields; the first instance to Start computes it from the icon's screen rectangle, and
 * SetTargetEndPosition writes the same field.
 */
using UnityEngine;
using Fancy;

namespace CandyWar
{
    public class GemDummy : MonoBehaviour
    {
        [SerializeField] private Renderer _renderer;
        [SerializeField] private float _duration = 0.4f;
        [SerializeField] private Vector3 _rotateSpeed = new Vector3(0, 90, 90);
        private int _value;
        private float _timeElapsed;
        private Vector3 _startPosition;
        private Vector3 _angles;
        private static bool s_targetInited = false;
        private static Vector3 s_targetPosition = Vector3.zero;

        public static void SetTargetEndPosition(Vector3 position)
        {
            s_targetPosition = position;
        }

        public void Restart(GemInfo gemInfo, Transform gem)
        {
            _renderer.material = gemInfo.material;
            _value = gemInfo.value;
            // Clearing the elapsed time restarts the flight for a reused object.
            _timeElapsed = 0;
            _startPosition = gem.position;
            _angles = gem.eulerAngles;
            transform.position = _startPosition;
            transform.eulerAngles = _angles;
        }

        public void Finish()
        {
            LevelGemBar.instance.CollectGem(_value);
            ReturnGemDummy(gameObject);
        }

        private void Start()
        {
            if (!s_targetInited)
            {
                var gemIconRect = RectTransformToScreenSpace(LevelGemBar.instance.GetGemIcon().GetComponent<RectTransform>());
                // Done only once; later dummies reuse the static target.
                s_targetPosition = Camera.main.ScreenToWorldPoint(gemIconRect.center);
                s_targetInited = true;
            }
        }

        private void Update()
        {
            _timeElapsed += Time.deltaTime;
            // Once past _duration it finishes instead of drawing a last step.
            if (_timeElapsed > _duration)
            {
                Finish();
            }
            else
            {
                // A straight-line path: 0.1 s into a 0.4 s flight puts it a quarter of the way.
                var t = _timeElapsed / _duration;
                transform.position = Vector3.Lerp(_startPosition, s_targetPosition, t);

                // The angles grow by _rotateSpeed degrees per second.
                _angles = _angles + _rotateSpeed * Time.deltaTime;
                transform.eulerAngles = _angles;
            }
        }

        private static Rect RectTransformToScreenSpace(RectTransform rectTransform)
        {
            // Assumes a centred pivot: position minus half the scaled size is the bottom-left
            // corner.
            Vector2 size = Vector2.Scale(rectTransform.rect.size, rectTransform.lossyScale);
            return new Rect((Vector2)rectTransform.position - (size * 0.5f), size);
        }

        private static SimpleGameObjectPool s_gemDummyPool;

        public static void Init(GameObject gemDummyPrefab)
        {
            // Init must run before GetGemDummy or ReturnGemDummy; GemSpawner.Start calls it.
            s_gemDummyPool = new SimpleGameObjectPool(gemDummyPrefab, 0);
        }

        public static GameObject GetGemDummy()
        {
            return s_gemDummyPool.GetPooledObject();
        }

        public static void ReturnGemDummy(GameObject gemDummy)
        {
            s_gemDummyPool.ReturnObjectToPool(gemDummy);
        }
    }
}
