/*
 * Tracks one level: its result, fire stats derived from weapon levels, the enemy count range,
 * enemy speed per size, kill or boss progress, and time, score and gem totals. ResetForNewLevel
 * must run before Tick because it stores the Gameplay that Tick reads. Setting the kill count or
 * boss hit points raises the static onProgressChanged. It sends kill progress or boss damage
 * progress, depending on which value changed.
 */
using System;
using UnityEngine;

namespace CandyWar {
	public class LevelStats : ScriptableObject {

		/// <summary>
		/// The event is static, so subscribers hear from every LevelStats instance.
		/// </summary>
		public static event Action<float> onProgressChanged;

		[SerializeField] LevelResult _levelResult;
		public LevelResult GetLevelResult () {
			return _levelResult;
		}

		public void SetLevelResult (LevelResult result) {
			_levelResult = result;
		}

		[SerializeField] int _levelNumber;
		public int levelNumber {
			get { return _levelNumber; }
		}

		[SerializeField] bool _isBossLevel;
		public bool IsBossLevel () {
			return _isBossLevel;
		}

		//=== Progress
		[Header ("Player")]
		public float bulletsPerSecond; // fire rate
		public float fireTimer; // seconds gap between each fire
		public float firePower;

		[SerializeField] float[] enemySpeeds = new float[4];

		//=== Enemy
		[Header ("Enemy")]
		public int maxEnemyValue;
		public float minNumberOfEnemies;
		public float maxNumberOfEnemies;

		[SerializeField] int _smallEnemiesKilledCount;
		public int smallEnemiesKilledCount {
			get { return _smallEnemiesKilledCount; }
			set {
				_smallEnemiesKilledCount = value;
				if (onProgressChanged != null) {
					onProgressChanged (progress);
				}
			}
		}

		public int smallEnemiesNeededCount;

		//=== Boss
		[Header ("Boss")]
		[SerializeField] int _bossHitPoints;
		public int bossHitPoints {
			get { return _bossHitPoints; }
			set {
				_bossHitPoints = value;
				if (onProgressChanged != null) {
					onProgressChanged (progressBoss);
				}
			}
		}
		public int bossOriginalHitPoints;

		// level stats
		public float timeInLevel;
		public long scoreInLevel;
		public long gemBalance;

		/// <summary>
		/// The original is set first so that progressBoss, raised by the setter, reads 0 against
		/// the new total.
		/// </summary>
		public void InitBossHitPoints (int hp) {
			bossOriginalHitPoints = hp;
			bossHitPoints = hp;
		}

		/// <summary>
		/// This is kills over kills needed, so 15 of 30 gives 0.5.
		/// </summary>
		public float progress {
			get { return _smallEnemiesKilledCount / (float)smallEnemiesNeededCount; }
		}

		/// <summary>
		/// This is the fraction of boss health removed, so 100 original with 25 left gives 0.75.
		/// </summary>
		public float progressBoss {
			get { return (bossOriginalHitPoints - _bossHitPoints) / (float)bossOriginalHitPoints; }
		}

		/// <summary>
		/// Picks boss or kill progress by level type and returns the part still to go.
		/// </summary>
		public float progressLeft {
			get { return 1 - (_isBossLevel ? progressBoss : progress); }
		}

		public string availableTrialPetId;
		public string trialPetId;

		Gameplay gameplay;

		public void Init () {
			ResetPetTrial ();
		}

		public void ResetPetTrial () {
			availableTrialPetId = null;
			trialPetId = null;
		}

		public void ResetForNewLevel (int levelNumber, Gameplay gameplay, WeaponProfile weaponProfile, IncomeProfile incomeProfile) {

			this.gameplay = gameplay;

			_levelNumber = levelNumber;
			_levelResult = LevelResult.Unknown;
			// Every fifth level (5, 10, 15…) is a boss level when bosses are enabled.
			_isBossLevel = IsBossLevel (gameplay, levelNumber);
			timeInLevel = 0;
			scoreInLevel = 0;
			gemBalance = 0;

			bulletsPerSecond = gameplay.baseBulletsPerSecond + weaponProfile.fireRateLevel;
			// For example, base 3 plus fire rate level 2 gives 5 bullets per second, a gap of 0.2
			// seconds, kept no lower than minFireTimer.
			fireTimer = 1f / bulletsPerSecond;
			fireTimer = Mathf.Max (fireTimer, gameplay.minFireTimer);

			firePower = gameplay.baseFirePower + weaponProfile.firePowerLevel * gameplay.additionalFirePowerPerLevel;

			smallEnemiesKilledCount = 0;
			smallEnemiesNeededCount = CalcEnemiesNeededForLevel (levelNumber);

			// Caps enemy value by player damage per second: 2.5 × 1.5 × 5 = 18.75, truncated to
			// 18.
			maxEnemyValue = (int)(gameplay.maxEnemyValueScale * firePower * bulletsPerSecond);
			minNumberOfEnemies = gameplay.minNumberOfEnemiesOnStart;
			maxNumberOfEnemies = gameplay.maxNumberOfEnemiesOnStart;

			// The array is rebuilt if the serialized asset holds the wrong length, because
			// GetEnemySpeed indexes sizes 1 to 4.
			if (enemySpeeds == null || enemySpeeds.Length != 4) {
				enemySpeeds = new float[4];
			}
			for (int i = 0; i < enemySpeeds.Length; i++) {
				enemySpeeds [i] = CalcEnemySpeedForLevel (levelNumber, i + 1);
			}
		}

		public void Tick () {
			// Both bounds grow with frame time, so the growth is per second rather than per frame,
			// and stop at the Gameplay maxima.
			minNumberOfEnemies += gameplay.minNumberRise * Time.deltaTime;
			minNumberOfEnemies = Mathf.Min (minNumberOfEnemies, gameplay.maxValueOfMinNumber);

			maxNumberOfEnemies += gameplay.maxNumberRise * Time.deltaTime;
			maxNumberOfEnemies = Mathf.Min (maxNumberOfEnemies, gameplay.maxValueOfMaxNumber);

			timeInLevel += Time.deltaTime;
		}

		/// <summary>
		/// size is 1-based, so size 1 reads index 0.
		/// </summary>
		public float GetEnemySpeed (int size) {
			return enemySpeeds [size - 1];
		}

		public void OnBossValueChanged (long value) {
			// The value is truncated to int and goes through the setter, so progress is raised.
			bossHitPoints = (int)value;
		}

		public static bool IsBossLevel (Gameplay gameplay, int levelNumber) {
			return gameplay.bossesEnabled && (levelNumber % 5) == 0;
		}

		/// <summary>
		/// Starts at 20 and, for each level past the first, adds a rise that then shrinks by a step
		/// set by the total's current band, down to that band's floor. For example, level 2 adds 2
		/// to make 22 and needs (int)(22 × 1.4) = 30.
		/// </summary>
		static int CalcEnemiesNeededForLevel (int levelNumber) {
			float enemiesNeeded = 20;
			float enemiesNeededRise = 2f;
			for (int i = 0; i < levelNumber - 1; i++) {
				enemiesNeeded += enemiesNeededRise;
				if (enemiesNeeded < 25) {
					enemiesNeededRise -= 0.1f;
					if (enemiesNeededRise < 1.0f)
						enemiesNeededRise = 1.0f;
				} else if (enemiesNeeded < 50) {
					enemiesNeededRise -= 0.1f;
					if (enemiesNeededRise < 0.25f)
						enemiesNeededRise = 0.25f;
				} else if (enemiesNeeded < 75) {
					enemiesNeededRise -= 0.025f;
					if (enemiesNeededRise < 0.1f)
						enemiesNeededRise = 0.1f;
				} else if (enemiesNeeded < 100) {
					enemiesNeededRise -= 0.0125f;
					if (enemiesNeededRise < 0.05f)
						enemiesNeededRise = 0.05f;
				} else {
					enemiesNeededRise -= 0.00625f;
					if (enemiesNeededRise < 0.025f)
						enemiesNeededRise = 0.025f;
				}
			}
			return (int)(enemiesNeeded * 1.4F); // require more kills than shown
		}

		public static float CalcEnemySpeedForLevel (int levelNumber, int enemySize) {
			// Larger sizes are slower: size 1 starts at 5 and size 4 at 2.
			float speed = 6 - enemySize; // start slow but get faster

			if (levelNumber > 0 && levelNumber <= 50) { // speed boost every 5 levels up to level 50
				// The factor is 0.4 for levels 1–5 and rises 0.06 every five levels, to 0.94 for
				// levels 46–50. For example, level 12 at size 1 gives 5 × 0.52 = 2.6. Above level
				// 50 no scaling applies, so the base speed is returned.
				int levelBonus = (levelNumber - 1) / 5;
				speed *= Mathf.Lerp (0.4f, 1.0f, 0.1f * levelBonus);
			}

			// For sizes 1 to 4 the lowest value reached is 2 × 0.4 = 0.8, which stays above this
			// floor.
			speed = Mathf.Max (speed, 0.5f); // min speed
			return speed;
		}
	}
}
