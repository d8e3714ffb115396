/*
 * Holds tuned balance numbers in a ScriptableObject asset: fire rate and power, gems, power-ups,
 * pets, enemy counts and values, and upgrade prices. Choose puts one asset into the static
 * current, which PriceUtil and Theme read directly. LevelStats and SessionStats are instead handed
 * a Gameplay when a level or game resets. The serialized fields let the asset override the
 * defaults shown, and every value is exposed read-only except timeFrozenSpeedMultipler.
 */
using UnityEngine;

namespace CandyWar {
	public class Gameplay : ScriptableObject {

		/// <summary>
		/// Must be set through Choose before pricing or enemy coloring runs, since both read it
		/// without checking.
		/// </summary>
		public static Gameplay current { get; private set; }

		public static void Choose (Gameplay gameplay) {
			current = gameplay;
		}

		//=== Player

		[Header ("Player")]
		[SerializeField] int _baseBulletsPerSecond = 3;
		/// <summary>
		/// LevelStats adds WeaponProfile.fireRateLevel to this; at level 0 the result is 3 bullets
		/// per second, a gap of one third of a second.
		/// </summary>
		public int baseBulletsPerSecond {
			get { return _baseBulletsPerSecond; }
		}
		public const int MinBulletCount = 3;

		[SerializeField] int _maxFireRateLevel = 197;
		public int maxFireRateLevel {
			get { return _maxFireRateLevel; }
		}

		/// <summary>
		/// This is the floor on the gap between shots; with base 3 the gap reaches 0.05 at fire
		/// rate level 17, which is 20 bullets per second, and shrinks no further.
		/// </summary>
		[SerializeField] float _minFireTimer = 0.05f;
		public float minFireTimer {
			get { return _minFireTimer; }
		}

		[SerializeField] float _baseFirePower = 1;
		public float baseFirePower {
			get { return _baseFirePower; }
		}

		/// <summary>
		/// Fire power is base + firePowerLevel × this, so level 5 gives 1 + 0.5 = 1.5.
		/// </summary>
		[SerializeField] float _additionalFirePowerPerLevel = 0.1f;
		public float additionalFirePowerPerLevel {
			get { return _additionalFirePowerPerLevel; }
		}

		[SerializeField] float _bulletSpeed = 10f;
		public float bulletSpeed {
			get { return _bulletSpeed; }
		}

		//=== Gem
		[Header ("Gems")]
		[SerializeField] bool _gemsEnabled = true;
		public bool gemsEnabled {
			get { return _gemsEnabled; }
		}

		[SerializeField] float _baseGemSpeed = 1;
		public float baseGemSpeed {
			get { return _baseGemSpeed; }
		}

		/// <summary>
		/// SessionStats sets gem speed to base + gem level × this, so gem level 10 gives 2.
		/// </summary>
		[SerializeField] float _additionalGemSpeedPerLevel = 0.1f;
		public float additionalGemSpeedPerLevel {
			get { return _additionalGemSpeedPerLevel; }
		}

		/// <summary>
		/// This value and the timer below are copied into SessionStats at the start of each game.
		/// </summary>
		[SerializeField] float _defaultGemMultiplier = 1f;
		public float defaultGemMultiplier {
			get { return _defaultGemMultiplier; }
		}

		[SerializeField] float _defaultGemMultiplierTimer = 12f;
		public float defaultGemMultiplierTimer {
			get { return _defaultGemMultiplierTimer; }
		}

		[SerializeField] float _gemMoveSpeed = -5f;
		public float gemMoveSpeed {
			get { return _gemMoveSpeed; }
		}

		[SerializeField] float _gemSurvivalTime = 4f;
		public float gemSurvivalTime {
			get { return _gemSurvivalTime; }
		}

		[SerializeField] float _gemFlashTime = 3f;
		public float gemFlashTime {
			get { return _gemFlashTime; }
		}

		[SerializeField] float _maxOfflinePayoutMinutes = 180f;
		public float maxOfflinePayoutMinutes {
			get { return _maxOfflinePayoutMinutes; }
		}

		[SerializeField] float _baseGemsPerHour = 175f;
		public float baseGemsPerHour {
			get { return _baseGemsPerHour; }
		}

		//=== Power Up
		[Header ("PowerUp")]
	    [SerializeField] float _timeFrozenSpeedMultipler = 0.5f;
		/// <summary>
		/// This is the one setter in the class, so code can change the value on the shared asset
		/// while the game runs.
		/// </summary>
		public float timeFrozenSpeedMultipler { 
			get { return _timeFrozenSpeedMultipler; } 
			set { _timeFrozenSpeedMultipler = value; }
		}

		[Header ("Pets")]
		[SerializeField] float _petMaxLevelFirePowerMultiplier = 2.0f;
	    public float petMaxLevelFirePowerMultiplier { 
			get { return _petMaxLevelFirePowerMultiplier; } 
		}

		//=== Enemy
		[Header ("Enemy")]
		[SerializeField] bool _bossesEnabled = true;
		public bool bossesEnabled {
			get { return _bossesEnabled; }
		}

		[SerializeField] float _minSpawnEnemyTime = 2.5f;
		public float minSpawnEnemyTime {
			get { return _minSpawnEnemyTime; }
		}

		[SerializeField] float _maxSpawnEnemyTime = 5f;
		public float maxSpawnEnemyTime {
			get { return _maxSpawnEnemyTime; }
		}

		/// <summary>
		/// LevelStats multiplies this by fire power and bullets per second to cap enemy value; at
		/// base stats that is 2.5 × 1 × 3 = 7.5, stored as 7.
		/// </summary>
		[SerializeField] float _maxEnemyValueScale = 2.5f;
		public float maxEnemyValueScale {
			get { return _maxEnemyValueScale; }
		}

		/// <summary>
		/// LevelStats starts its enemy count range at these two values. On each Tick it raises them
		/// by minNumberRise and maxNumberRise per second, up to maxValueOfMinNumber and
		/// maxValueOfMaxNumber. With the defaults, both limits are reached after 75 seconds: 1 to 4
		/// and 2 to 8.
		/// </summary>
		[SerializeField] float _minNumberOfEnemiesOnStart = 1f;
		public float minNumberOfEnemiesOnStart {
			get { return _minNumberOfEnemiesOnStart; }
		}

		[SerializeField] float _maxNumberOfEnemiesOnStart = 2f;
		public float maxNumberOfEnemiesOnStart {
			get { return _maxNumberOfEnemiesOnStart; }
		}

		[SerializeField] float _minNumberRise = 0.04f;
		public float minNumberRise {
			get { return _minNumberRise; }
		}

		[SerializeField] float _maxNumberRise = 0.08f;
		public float maxNumberRise {
			get { return _maxNumberRise; }
		}

		[SerializeField] int _maxValueOfMinNumber = 4;
		/// <summary>
		/// It is stored as an int but read as a float to match the float counts in LevelStats.
		/// </summary>
		public float maxValueOfMinNumber {
			get { return _maxValueOfMinNumber; }
		}

		[SerializeField] int _maxValueOfMaxNumber = 8;
		public float maxValueOfMaxNumber {
			get { return _maxValueOfMaxNumber; }
		}

		[SerializeField] float _enemyPauseTimeOnPlayerDied = 2f;
		public float enemyPauseTimeOnPlayerDied {
			get { return _enemyPauseTimeOnPlayerDied; }
		}

		/// <summary>
		/// Theme divides enemy value by this; values at or above it get the first enemy color, and
		/// lower ones blend down the list.
		/// </summary>
		[SerializeField] int _topColorValue = 1000;
		public int topColorValue {
			get { return _topColorValue; }
		}

		[SerializeField] float[] _enemySpeeds = new [] { 9f, 7f, 5f, 3f };
		public float[] enemySpeeds {
			get { return _enemySpeeds; }
		}

		[SerializeField] float[] _enemyCanvasPositionY = new [] { 0.6f, 0.5f, 0.44f, 0.4f };
		public float[] enemyCanvasPositionY {
			get { return _enemyCanvasPositionY; }
		}

		//=== Price
		[Header("Price")]
		[SerializeField] double _startPrice = 5;
		/// <summary>
		/// PriceUtil multiplies startPrice once per level. The multiplier starts at
		/// priceStartMultiplier, falls by priceMultiplierDecline each level, and stops at
		/// priceEndMultiplier; with the defaults it reaches 1.08 after 12 levels.
		/// </summary>
		public double startPrice {
			get { return _startPrice; }
		}

		[SerializeField] double _priceStartMultiplier = 1.2;
		public double priceStartMultiplier {
			get { return _priceStartMultiplier; }
		}

		[SerializeField] double _priceEndMultiplier = 1.08;
		public double priceEndMultiplier {
			get { return _priceEndMultiplier; }
		}

		[SerializeField] double _priceMultiplierDecline = 0.01;
		public double priceMultiplierDecline {
			get { return _priceMultiplierDecline; }
		}

		//=== Enemy Shuffle
		[Header("Shuffle")]
		[SerializeField] int[] _enemySizeValues = new [] { 1, 2, 3, 4 };
		[SerializeField] int[] _enemySizeCounts = new [] { 2, 4, 4, 2 };
		[SerializeField] float[] _enemyValueMultipliers = new [] { 0.02f, 0.05f, 0.08f, 0.11f };
		[SerializeField] int[] _enemyValueMultiplierCounts = new [] { 10, 4, 2, 1 };

		public int[] enemySizeValues { get { return _enemySizeValues; } }
		public int[] enemySizeCounts { get { return _enemySizeCounts; } }
		public float[] enemyValueMultipliers { get { return _enemyValueMultipliers; } }
		public int[] enemyValueMultiplierCounts { get { return _enemyValueMultiplierCounts; } }

	}
}
