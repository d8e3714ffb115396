/*
 * Moves an enemy through its Rigidbody2D. At spawn it launches at a start speed and, during the
 * appear phase, eases toward a cap of |_speed * multiplier|; after that, LimitVelocity holds speed
 * under the cap each frame. InitSpeed must come first, because it caches the rigidbody and _speed
 * that InitForSplit and InitForBossLevel read. Boss children instead fly a gravity arc and are not
 * capped until it ends. Each frame the enemy freezes or resumes to follow
 * SessionStats.instance.enemyPaused.
 */
using System;
using UnityEngine;

namespace CandyWar
{
  public class EnemyMovement : MonoBehaviour
  {
    public static Action<GameObject> onEnemyMovementAwake;
    [SerializeField] private int maxAngle = 45;
    [SerializeField] private float _startSpeed = 0.5f;
    [SerializeField] private float _appearDuration = 3.0f;
    [SerializeField] private float _furySpeedMultipler = 1.3f;
    protected Rigidbody2D _rigidbody;
    protected float _velocityMultipler = 1.0f;
    private Vector3 _velocityBeforeSleep;
    private float _speed;
    private bool _isSleeping;
    private float _runTime;
    private bool _isSpawnByBoss;
    private bool _moveUp;
    private bool _appearFinished;
    private bool _enterFury;

    public void InitSpeed(float speed)
    {
      if (onEnemyMovementAwake != null)
        onEnemyMovementAwake(gameObject);
      _rigidbody = GetComponent<Rigidbody2D>();
      _startSpeed = Mathf.Max(_startSpeed, 0.5f);
      InitVelocity(_rigidbody, RandomAngle(), _startSpeed * GetVelocityMultipler());
      _appearDuration = Mathf.Max(1, _appearDuration);
      _speed = speed;
      // _runTime starts in proportion to start speed over target speed: start 0.5, speed 2 and
      // duration 3 give 0.75, so the ramp begins a quarter of the way in.
      _runTime = Mathf.Abs(_startSpeed / speed) * _appearDuration;
    }

    public void InitForSplit(float angle, Vector2 velocity)
    {
      // A negative start speed makes CalcVelocity flip both components, so the child launches with
      // y upward, mirrored from a normal spawn, at a speed of at least 0.5.
      _startSpeed = -velocity.magnitude;
      _startSpeed = Mathf.Sign(_startSpeed) * Mathf.Max(Mathf.Abs(_startSpeed), 0.5f);
      InitVelocity(_rigidbody, angle, _startSpeed * GetVelocityMultipler());
      _runTime = Mathf.Abs(_startSpeed / _speed) * _appearDuration;
    }

    public void InitForBossLevel(Vector3 moveDirection, bool fury)
    {
      _isSpawnByBoss = true;
      _moveUp = true;
      InitVelocity(_rigidbody, 10, _speed);
      var velocity = _rigidbody.velocity;
      // The launch is at 10 degrees with full speed. Then x is doubled and pointed against the
      // boss's horizontal direction, and y is flipped upward; AccelerateForBossLevel pulls it back
      // down.
      var dirMult = moveDirection.x >= 0 ? -1 : 1;
      velocity.x *= 2 * dirMult;
      velocity.y *= -1;
      _rigidbody.velocity = velocity;
      if (fury)
        StartFury();
    }

    protected virtual void Update()
    {
      CheckPauseAndResume();
      AccelerateWhenAppear();
      LimitVelocity();
    }

    public void Stop()
    {
      if (!_isSleeping)
      {
        _isSleeping = true;
        _velocityBeforeSleep = (Vector3)_rigidbody.velocity;
        // The stored velocity has the multiplier removed; resume applies the multiplier of that time.
        _velocityBeforeSleep /= GetVelocityMultipler();
        _rigidbody.Sleep();
        _rigidbody.isKinematic = true;
      }
    }

    public void Resume()
    {
      if (_isSleeping)
      {
        _isSleeping = false;
        _rigidbody.isKinematic = false;
        _rigidbody.WakeUp();
        _rigidbody.velocity = _velocityBeforeSleep * GetVelocityMultipler();
      }
    }

    private void CheckPauseAndResume()
    {
      if (SessionStats.instance.enemyPaused)
      {
        Stop();
      }
      else
      {
        Resume();
      }
    }

    private void AccelerateWhenAppear()
    {
      if (_appearFinished || _isSleeping)
        return;
      if (!_isSpawnByBoss)
      {
        AccelerateForNormalLevel();
      }
      else
      {
        AccelerateForBossLevel();
      }
    }

    private void AccelerateForNormalLevel()
    {
      if (_runTime > _appearDuration)
      {
        _appearFinished = true;
        return;
      }
      _runTime += Time.deltaTime;
      var process = _runTime / _appearDuration;
      var endSpeed = GetMaxSpeed();
      // Speed eases from the start speed to the cap along a sine curve while keeping the current
      // direction, and a negative Lerp result reverses that direction. The end check runs before
      // the increment, so the last frame can pass a fraction just above 1, which Lerp clamps.
      _rigidbody.velocity = _rigidbody.velocity.normalized * Mathf.Lerp(_startSpeed, endSpeed, process) * Mathf.Sin(process * Mathf.PI * 0.5f);
    }

    private void AccelerateForBossLevel()
    {
      var velocity = _rigidbody.velocity;
      // Pulls down at 19.6 units per second squared. After the apex, the appear phase ends once
      // speed reaches |_speed|, and only then does LimitVelocity apply.
      var gravityValue = Time.deltaTime * 9.8f * 2;
      velocity.y -= gravityValue;
      if (_moveUp)
      {
        if (velocity.y <= 0)
          _moveUp = false;
      }
      else
      {
        var speed = Mathf.Abs(_speed);
        if (velocity.magnitude >= speed)
          _appearFinished = true;
      }
      _rigidbody.velocity = velocity;
    }

    public float GetVelocityMultipler()
    {
      return _velocityMultipler;
    }

    public void SetVelocityMultipler(float multipler)
    {
      _velocityMultipler = multipler;
    }

    private void LimitVelocity()
    {
      if (_isSpawnByBoss && !_appearFinished)
        return;
      float maxSpeed = GetMaxSpeed();
      var speed = _rigidbody.velocity.magnitude;
      // Scales down only when speed is more than 0.05 over the cap, keeping direction: speed 3
      // with a cap of 2 is divided by 1.5.
      if (speed > float.Epsilon && speed - maxSpeed > 0.05f)
      {
        var scale = speed / maxSpeed;
        _rigidbody.velocity /= scale;
      }
    }

    private void InitVelocity(Rigidbody2D rigidbody, float angle, float speed)
    {
      rigidbody.velocity = CalcVelocity(angle, speed);
    }

    private Vector2 CalcVelocity(float angle, float speed)
    {
      float x = Mathf.Sin(angle * Mathf.Deg2Rad) * speed;
      float y = Mathf.Cos(angle * Mathf.Deg2Rad) * -speed;
      // Normalizing and multiplying by |speed| keeps the magnitude positive, while a negative
      // speed still reverses the direction.
      return new Vector2(x, y).normalized * Mathf.Abs(speed);
    }

    private float RandomAngle()
    {
      // The integer range is -maxAngle to maxAngle - 1. Magnitudes under 10 are raised to 10 and 0
      // becomes +10, so a draw of -3 gives -10 degrees.
      var angle = UnityEngine.Random.Range(-maxAngle, maxAngle);
      var sign = Math.Sign(angle);
      sign = sign == 0 ? 1 : sign;
      return sign * Math.Max(Math.Abs(angle), 10.0f);
    }

    private float GetMaxSpeed()
    {
      return Mathf.Abs(_speed * GetVelocityMultipler());
    }

    public void StartFury()
    {
      if (_enterFury)
        return;
      _enterFury = true;
      _velocityMultipler = _furySpeedMultipler;
      // Before the appear phase ends, the raised cap reaches the velocity through GetMaxSpeed;
      // after it ends, the current velocity is scaled at once.
      if (_appearFinished)
        _rigidbody.velocity *= _velocityMultipler;
    }

    public bool IsSpawnByBoss()
    {
      return _isSpawnByBoss;
    }

    public bool IsAppearFinish()
    {
      return _appearFinished;
    }
  }
}
