/*
 * Moves its object in a straight line, at a fixed 0.2 units per second, from where it stood when
 * SetTarget ran toward where the target stood then, and removes itself once the trip ends.
 */
using UnityEngine;

namespace CandyWar
    {
    public class AttractByBlackHole : MonoBehaviour
    {
        float _speed = 0.2f;

        Transform _target;
        float _duration;

        Vector2 _startPosition;
        Vector2 _endPosition;

        float _runTime;

        public void SetTarget(Transform target)
        {
            _target = target;

            _startPosition = transform.position;
            _endPosition = _target.position;

            float distance = Vector2.Distance(_startPosition, _endPosition);

            // The duration is distance over speed, so points 1 unit apart take 5 seconds;
            // SetTarget must run before Update.
            _duration = distance / _speed;
        }

        private void Update()
        {
            _runTime += Time.deltaTime;
            float t = _runTime / _duration;

            if (t > 1)
            {
                // This removes only this component, not the object, and only after the frame, so
                // this frame still moves to the end point because Lerp clamps t at 1.
                Destroy(this);
            }

            // Only x and y follow the path; the current z is kept.
            Vector3 originPos = transform.position;
            Vector2 pos = Vector2.Lerp(_startPosition, _endPosition, t);

            originPos.x = pos.x;
            originPos.y = pos.y;
            transform.position = originPos;
        }
    }
}
