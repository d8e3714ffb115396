/*
 * Runs enemy spawning and death for one level. Update calls Tick while running, and Tick spawns
 * normal enemies, or one boss at a time, on a random timer while keeping the live unit count
 * between the level's minimum and maximum. An enemy of size n counts as 2^(n-1) size-1 units.
 * Through the static EnemyValue.onValueHitZero event, KillEnemy splits an enemy above size 1 into
 * two of size n-1, and otherwise counts the kill, spawns gems and checks for the end of the level.
 * ResetForNewLevel must run after Start and before Resume, because it reads _gameplay and Tick
 * reads the level state it sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace CandyWar
{
  public class EnemyManager : MonoBehaviour
  {
    [SerializeField] private GemSpawner gemSpawner;
    [SerializeField] private PowerUpItemSpawner powerUpItemSpawner;
    [SerializeField] private float minX = -2.0f;
    [SerializeField] private float maxX = 2.0f;
    [SerializeField] private float startY = 6.0f;
    [SerializeField] private EnemyList aliveEnemies;
    [SerializeField] private GameObject _secretBossPrefab;
    [SerializeField] private UnityEvent onAllEnemiesKilled;
    private bool _running;
    private EnemyLayer _enemyLayer;
    private Gameplay _gameplay;
    private LevelStats _currentLevel;
    private float _spawnTimer;
    private int _spawnedEnemiesTotalCount;
    /// <summary>
    /// Counts spawned size-1 units, not enemies: a size-3 spawn adds 4. Split children are not
    /// added, so the level quota limits only top-level spawns.
    /// </summary>
    private int _spawnedSmallEnemiesTotalCount;
    private ShuffleQueue<int> _shuffleQueueEnemySize;
    private ShuffleQueue<float> _shuffleQueueEnemyValueMultipliers;
    private int _weaponTotalLevel;
    private BossController _boss;
    /// <summary>
    /// Set by each normal spawn and consumed by the next UpdatePowerUpSpawn, so there is at most
    /// one power-up roll per spawned enemy.
    /// </summary>
    private bool _checkPowerUpSpawn;
    private EnemyController _powerUpContainer;

    private void Awake()
    {
      _enemyLayer = new EnemyLayer();
      aliveEnemies.Items.Clear();
    }

    void Start()
    {
      _gameplay = Gameplay.current;
    }

    void OnEnable()
    {
      // The event is static, so this manager hears every EnemyValue that reaches zero. OnDisable
      // removes the handler so a disabled manager does not handle kills.
      EnemyValue.onValueHitZero += KillEnemy;
    }

    void OnDisable()
    {
      EnemyValue.onValueHitZero -= KillEnemy;
    }

    void Update()
    {
      if (_running)
        Tick();
    }

    public void CleanUp()
    {
      CleanUpEnemies();
      gemSpawner.CleanUp();
      powerUpItemSpawner.CleanUp();
    }

    private void CleanUpEnemies()
    {
      var enemies = aliveEnemies.Items;
      for (int i = 0; i < enemies.Count; ++i)
      {
        // Destroyed enemies compare equal to null in Unity, so entries that are already gone are
        // skipped.
        if (enemies[i] != null)
          GameObject.Destroy(enemies[i].gameObject);
      }
      enemies.Clear();
    }

    public void ResetForNewLevel()
    {
      _currentLevel = SessionStats.instance.currentLevel;
      _boss = null;
      _spawnTimer = 0;
      _spawnedEnemiesTotalCount = 0;
      _spawnedSmallEnemiesTotalCount = 0;
      _checkPowerUpSpawn = false;
      _powerUpContainer = null;
      // Read once per level; CalculateNextEnemyValue scales it into the lower bound for enemy
      // values.
      _weaponTotalLevel = WeaponProfile.instance.fireRateLevel + WeaponProfile.instance.firePowerLevel;
      InitShuffleEnemyInfo();
      gemSpawner.Reset();
    }

    public void Resume()
    {
      _running = true;
    }

    public void Pause()
    {
      _running = false;
    }

    private void Tick()
    {
      _spawnTimer -= Time.deltaTime;
      var smallestCount = CalcSmallestEnemyCount();
      // A spawn is tried when the timer runs out, or at once when live units drop below the level
      // minimum, but never at or above the maximum. Example: with min 4 and max 10, 3 live units
      // spawn at once whatever the timer says, and 10 live units spawn nothing. The timer is
      // rerolled after any attempt, even one that SpawnEnemy declines.
      if (_spawnTimer <= 0 || smallestCount < _currentLevel.minNumberOfEnemies)
      {
        if (smallestCount < _currentLevel.maxNumberOfEnemies)
        {
          SpawnEnemy();
          _spawnTimer = UnityEngine.Random.Range(_gameplay.minSpawnEnemyTime, _gameplay.maxSpawnEnemyTime);
        }
      }

      UpdatePowerUpSpawn(smallestCount);
    }

    private int CalcSmallestEnemyCount()
    {
      var allSmallEnemyCount = 0;
      var list = aliveEnemies.Items;
      for (int i = 0; i < list.Count; ++i)
      {
        // Each enemy counts by the units it would split into, so live sizes 3, 1 and 2 give 4 + 1
        // + 2 = 7. The boss, its children and the power-up container are counted too.
        allSmallEnemyCount += EnemyUtil.CalcContainedEnemiesForSize(list[i].size);
      }
      return allSmallEnemyCount;
    }

    private void SpawnEnemy()
    {
      // Nothing spawns in the first half second of a level.
      if (_currentLevel.timeInLevel <= 0.5f)
        return;
      if (_currentLevel.IsBossLevel())
      {
        if (_boss == null)
          SpawnBoss();
      }
      else
      {
        SpawnNormalEnemy();
      }
    }

    private void SpawnNormalEnemy()
    {
      // Stops once spawned units reach the quota, and skips this attempt when all ten depth slots
      // for the chosen size are taken.
      if (_spawnedSmallEnemiesTotalCount >= _currentLevel.smallEnemiesNeededCount)
        return;
      var size = CalcNextEnemySize();
      if (!_enemyLayer.HasEmptyDepth(size))
        return;
      var smallEnemyCount = EnemyUtil.CalcContainedEnemiesForSize(size);
      long enemyHitPoints = CalculateNextEnemyValue(smallEnemyCount);

      GameObject skin = RandomEnemySkin();
      var pos = RandomSpawnPosition();
      var enemy = SpawnEnemy(enemyHitPoints, size, pos, skin);
      _enemyLayer.InsertEnemy(enemy.gameObject, size);
      _spawnedSmallEnemiesTotalCount += smallEnemyCount;
      _spawnedEnemiesTotalCount++;
      _checkPowerUpSpawn = true;
    }

    private GameObject RandomEnemySkin()
    {
      var list = Theme.current.enemySkins;
      return list[UnityEngine.Random.Range(0, list.Count)];
    }

    private int CalcNextEnemySize()
    {
      // The first enemy of a level is size 2, and later ones come from the shuffle queue. The size
      // then shrinks until its units fit what is left: with 10 needed and 8 spawned, a drawn size
      // 3 (4 units) drops to size 2 (2 units). The caller guarantees at least one unit is left, so
      // the loop stops by size 1.
      var size = 2;
      if (_spawnedEnemiesTotalCount != 0)
        size = _shuffleQueueEnemySize.GetNext();
      var smallEnemiesLeft = _currentLevel.smallEnemiesNeededCount - _spawnedSmallEnemiesTotalCount;
      while (true)
      {
        var count = EnemyUtil.CalcContainedEnemiesForSize(size);
        if (count <= smallEnemiesLeft)
          break;
        size--;
      }
      size = Mathf.Max(size, 1);
      return size;
    }

    private int CalculateBossValue()
    {
      // Mathf.Lerp clamps its fraction, so the multiplier runs from 15 at level 0 to 45 at level
      // 150 and stays at 45 above that. Example: level 75 gives 30, so fire power 10 at 5 bullets
      // per second gives 10 * 5 * 30 = 1500.
      float hitPointsMultiplier = Mathf.Lerp(15, 45, _currentLevel.levelNumber / 150.0f);
      _currentLevel.InitBossHitPoints((int)((_currentLevel.firePower * _currentLevel.bulletsPerSecond) * hitPointsMultiplier));
      return _currentLevel.bossHitPoints;
    }

    private int CalculateNextEnemyValue(int smallEnemyCount)
    {
      var minValue = _weaponTotalLevel;
      // The floor ramps from 10% of the weapon levels on the first spawn to 100% from the fifth
      // spawn on, and it never goes below 2.
      minValue = (int)(minValue * Mathf.Lerp(0.1f, 1, _spawnedEnemiesTotalCount / 5.0f));

      minValue = Mathf.Max(2, minValue);

      var minHitPoint = _currentLevel.levelNumber;

      //每次获取一个随机乘数对应当前敌人（主怪/小怪）的数值
      float hpMultiper = _shuffleQueueEnemyValueMultipliers.GetNext();

      long primaryEnemyHitPoint = _currentLevel.scoreInLevel + _currentLevel.levelNumber * 10;

      // Every third spawn (counts 0, 3, 6 ...) is weak: its base is quartered and its multiplier
      // is capped at 0.09.
      if (_spawnedEnemiesTotalCount % 3 == 0)
      {
        primaryEnemyHitPoint = primaryEnemyHitPoint / 4;
        //防止靠近0的情况
        primaryEnemyHitPoint = Math.Max(primaryEnemyHitPoint, minValue + 1);
        hpMultiper = Mathf.Min(hpMultiper, 0.09f);
      }

      // Example: weapon levels 20, first spawn, level 5, score 100 and fire power 4 give a floor
      // of 2. The base of 150 is quartered to 37, and 37 * 0.09 gives 3. Times 4 * 0.88 that
      // becomes 10, so the value is drawn from 5 to 9.
      var maxValue = (int)(primaryEnemyHitPoint * hpMultiper);
      maxValue = Mathf.Max(minValue, maxValue);

      maxValue = (int)(maxValue * _currentLevel.firePower * 0.88f);
      // Random.Range with int bounds excludes the upper one, so this keeps the range non-empty,
      // with the level number as the lowest result.
      if (minHitPoint >= maxValue)
        maxValue = minHitPoint + 1;

      var number = 0;
      if (_currentLevel.timeInLevel <= 1.0F)
      {
        number = minHitPoint;
      }
      else
      {
        // Up to ten draws try to land at or under maxEnemyValue; whatever comes out is then capped
        // at twice that value.
        for (int i = 0; i < 10; ++i)
        {
          number = UnityEngine.Random.Range(minHitPoint, maxValue);
          if (number <= _currentLevel.maxEnemyValue)
            break;
        }
        number = Mathf.Min(number, _currentLevel.maxEnemyValue * 2);
      }
      // The spawn that completes the quota gets a quarter of its value, with a minimum of 1.
      if (_spawnedSmallEnemiesTotalCount + smallEnemyCount >= _currentLevel.smallEnemiesNeededCount)
      {
        number = number / 4;
        number = Mathf.Max(number, 1);
      }
      return number;
    }

    private void InitShuffleEnemyInfo()
    {
      // Both queues are built only once per manager, from Gameplay arrays paired by index (value i
      // is added with count i), and later levels reuse them.
      if (_shuffleQueueEnemySize == null)
      {
        _shuffleQueueEnemySize = new ShuffleQueue<int>();
        for (int i = 0; i < _gameplay.enemySizeValues.Length; ++i)
        {
          _shuffleQueueEnemySize.Add(_gameplay.enemySizeValues[i], _gameplay.enemySizeCounts[i]);
        }
      }
      if (_shuffleQueueEnemyValueMultipliers == null)
      {
        _shuffleQueueEnemyValueMultipliers = new ShuffleQueue<float>();
        for (int i = 0; i < _gameplay.enemyValueMultipliers.Length; ++i)
        {
          _shuffleQueueEnemyValueMultipliers.Add(_gameplay.enemyValueMultipliers[i], _gameplay.enemyValueMultiplierCounts[i]);
        }
      }
    }

    private EnemyController SpawnEnemy(long value, int size, Vector3 pos, GameObject skin)
    {
      var enemyPrefab = Theme.current.enemyPrefab;
      var enemy = Instantiate(enemyPrefab, pos, Quaternion.identity);
      var controller = enemy.GetComponent<EnemyController>();
      controller.ApplySize(size);
      // Values of zero or below become 1, so every enemy starts with something to hit. This method
      // adds the enemy to aliveEnemies but leaves depth placement to the caller.
      controller.value.originalValue = value <= 0 ? 1 : value;
      controller.skin.Init(skin, false);
      enemy.name = skin.name;
      controller.movement.InitSpeed(_currentLevel.GetEnemySpeed(size));
      aliveEnemies.Add(controller);
      return controller;
    }

    private void KillEnemy(GameObject enemyObject)
    {
      var enemy = enemyObject.GetComponent<EnemyController>();
      if (enemy == null)
      {
        Debug.LogError("Failed to get the enemy controller! " + enemyObject.name);
        return;
      }
      var list = aliveEnemies.Items;
      if (!list.Contains(enemy))
      {
        Debug.LogError("Enemy not found in alive enemy list! " + enemyObject.name);
        return;
      }
      // Removed first, so the level-end check and CleanUpBossChildren below no longer see the
      // dying enemy. Split children are added back through SpawnEnemy.
      list.Remove(enemy);
      var posKilled = enemy.transform.position;
      //分裂
      var size = enemy.size;
      // An enemy above size 1 is replaced by two smaller ones and gives no kill count or gems;
      // only size-1 deaths count.
      if (size > 1)
      {
        Split(enemyObject, enemy, size);
      }
      else//尸体
      {
        if (enemy.isNormal)
          _currentLevel.smallEnemiesKilledCount++;
        if (enemy == _boss)
          PlayData.instance.bossKilledTotal += 1;
        else if (enemy != _powerUpContainer)
          PlayData.instance.enemyKilledTotal += 1;
        if (_gameplay.gemsEnabled)
        {
          if (enemy == _boss)
          {
            gemSpawner.SpawnPowerUpGems(posKilled, false);
          }
          else if (enemy != _powerUpContainer)
          {
            gemSpawner.TrySpawnGems(posKilled);
          }
        }
        if (!_currentLevel.IsBossLevel())
        {
          if (_currentLevel.smallEnemiesKilledCount >= _currentLevel.smallEnemiesNeededCount)
          {
            // A normal level ends when enough normal size-1 enemies have died and no normal enemy
            // remains. Any leftovers that are not normal, such as the power-up container, are
            // destroyed before the event fires.
            if (!list.Exists(x => x.isNormal))
            {
              CleanUpEnemies();
              onAllEnemiesKilled.Invoke();
            }
          }
        }
        else if (enemy == _boss)//boss doen't split
        {
          // The boss is already off the list, so CleanUpBossChildren destroys only the enemies
          // that remain.
          _boss.value.onValueChanged -= _currentLevel.OnBossValueChanged;
          CleanUpBossChildren();
          onAllEnemiesKilled.Invoke();
        }
      }

      // The container is size 1, so its death reaches here without a split and drops a power-up
      // where it died.
      if (_powerUpContainer == enemy)
      {
        _powerUpContainer = null;
        powerUpItemSpawner.TrySpawnPowerUp(posKilled);
      }

      PlayDieVFX(posKilled);
      GameObject.Destroy(enemyObject);
    }

    private void PlayDieVFX(Vector3 positionKilled)
    {
      var dieVFX = EnemyDieVFX.GetDieVFX();
      dieVFX.transform.position = positionKilled;
      dieVFX.SetActive(true);
    }

    private void Split(GameObject parent, EnemyController enemy, int size)
    {
      size--;
      var rb = parent.GetComponent<Rigidbody2D>();
      var left = rb.transform.position;
      var right = rb.transform.position;
      // The children are pushed half a unit apart, with x clamped between -2 and 2. Each gets half
      // the parent's original value, at least 1, so a parent with value 7 gives two children with
      // value 3, launched at +15 and -15 degrees with the parent's velocity.
      left.x = System.Math.Max(left.x - 0.5f, -2);
      right.x = System.Math.Min(right.x + 0.5f, 2);
      var subhp = System.Math.Max(enemy.value.originalValue / 2, 1);
      SplitOne(subhp, size, left, enemy.skin.skinPrefab, 15, rb.velocity, enemy.isNormal);
      SplitOne(subhp, size, right, enemy.skin.skinPrefab, -15, rb.velocity, enemy.isNormal);
    }

    private void SplitOne(long value, int size, Vector3 pos, GameObject skin, float angle, Vector2 velocity, bool isNormal)
    {
      // A full depth table only logs a warning. The child still spawns, InsertEnemy returns false,
      // and the child keeps the parent's z from its spawn position.
      if (!_enemyLayer.HasEmptyDepth(size))
        Debug.LogWarning("depth list is full, " + size);
      var controller = SpawnEnemy(value, size, pos, skin);
      controller.isNormal = isNormal;
      _enemyLayer.InsertEnemy(controller.gameObject, size);
      controller.movement.InitForSplit(angle, velocity);
    }

    private void SpawnBoss()
    {
      var prefab = Theme.current.bossPrefab;
      if (CharacterProfile.instance.activeCharacterId == "12")
        prefab = _secretBossPrefab;
      // The boss is size 1 and stays out of the depth table. Its value changes go to the level
      // until KillEnemy unsubscribes.
      var controller = Instantiate(prefab).GetComponent<BossController>();
      controller.InitBoss(_currentLevel, SpawnBossChild);
      controller.ApplySize(1);
      controller.value.originalValue = CalculateBossValue();
      controller.value.onValueChanged += _currentLevel.OnBossValueChanged;
      _boss = controller;
      aliveEnemies.Add(_boss);
    }

    private void SpawnBossChild(int value, int size, bool fury, Vector3 positionOffset)
    {
      if (!_enemyLayer.HasEmptyDepth(size))
        Debug.LogWarning("depth list is full, " + size);
      // Children spawn at an offset from the boss, are marked not normal, and take their launch
      // from the boss movement's direction, which is read as BossMovement.
      var pos = _boss.transform.position + positionOffset;
      var skin = RandomEnemySkin();
      var controller = SpawnEnemy(value, size, pos, skin);
      controller.isNormal = false;
      _enemyLayer.InsertEnemy(controller.gameObject, size);
      var bossMovement = _boss.movement as BossMovement;
      controller.movement.InitForBossLevel(bossMovement.MoveDirection(), fury);
    }

    private void CleanUpBossChildren()
    {
      var list = aliveEnemies.Items;
      for (int i = 0; i < list.Count; ++i)
      {
        var controller = list[i];
        PlayDieVFX(controller.transform.position);
        GameObject.Destroy(controller.gameObject);
      }
      list.Clear();
    }

    private Vector3 RandomSpawnPosition()
    {
      // The bounds are truncated to whole numbers, and the int Random.Range excludes its upper
      // bound, hence max + 1. The defaults -2 and 2 give x of -2, -1, 0, 1 or 2.
      int min = (int)minX;
      int max = (int)maxX;
      return new Vector3(UnityEngine.Random.Range(min, max + 1), startY, 0);
    }

    private void UpdatePowerUpSpawn(int smallestCount)
    {
      if (!_checkPowerUpSpawn)
        return;
      _checkPowerUpSpawn = false;
      // Only non-boss levels above 2 with no live container roll, and not once the spawn quota is
      // filled.
      if (!_currentLevel.IsBossLevel() && _currentLevel.levelNumber > 2 && _powerUpContainer == null)
      {
        // The chance in percent starts at 12, grows by one per attempt at the current level and is
        // capped at 20, so five attempts give 17%.
        var chanceLimit = 12 + PlayData.instance.currentLevelAttempts;
        chanceLimit = Mathf.Min(chanceLimit, 20);
        var hitChance = UnityEngine.Random.Range(0, 100) < chanceLimit;
        if (_spawnedSmallEnemiesTotalCount < _currentLevel.smallEnemiesNeededCount & hitChance)
        {
          SpawnPowerUpContainer();
        }
      }
    }

    private void SpawnPowerUpContainer()
    {
      // The value is twice the fire power per second, at least 5. The container is size 1, kept
      // out of the depth table, and marked not normal, so it neither counts as a kill nor blocks
      // the end of the level.
      int value = (int)(_currentLevel.bulletsPerSecond * _currentLevel.firePower * 2);
      value = Mathf.Max(5, value);
      _powerUpContainer = SpawnEnemy(value, 1, RandomSpawnPosition(), Theme.current.powerUpContainerSkin);
      _powerUpContainer.isNormal = false;
    }
  }
}
