/*
 * Holds run-wide state through the static instance: total score, the loaded theme and character
 * ids, second-chance use, gem speed and multiplier, the enemy pause, power-up flags, and the
 * current LevelStats. Init must be given the asset before instance is used. ResetForNewGame clears
 * the run flags and derives the gem values from Gameplay and the gem upgrade level.
 */
using System;
using UnityEngine;

namespace CandyWar {
	public class SessionStats : ScriptableObject {

		public static SessionStats instance { get; private set; }

		[SerializeField] LevelStats _currentLevel;

		[Header ("General")]
		[SerializeField] long _score;

		public string loadedCharacterId = null;
		public string loadedThemeId = null;

		public bool secondChanceUsed;

		//=== Gem
		[Header ("Gem")]
		public float gemSpeed;
		public float gemMultiplier;
		public float gemMultiplierTimer;

		//=== Enemy
		[Header ("Enemy")]
		public bool enemyPaused;

		//=== Power Up
		[Header ("Power Up")]
		public bool brother = false;
		public bool fist = false;
		public bool timeSlow = false;
		public bool shield = false;

		public static event Action<long> onScoreChanged;

		public LevelStats currentLevel {
			get { return _currentLevel; }
		}

		public static void Init (SessionStats session) {
			instance = session;

			// instance is assigned even when null, so a null session clears it and only logs.
			if (session == null) {
				Debug.LogError ("SessionStats is null!");
			} else {

				// Clearing the loaded ids makes ThemeController.Reload see a different id for any
				// non-null theme and load it again.
				instance.loadedThemeId = null;
				instance.loadedCharacterId = null;

				if (instance.currentLevel != null) {
					instance.currentLevel.Init ();
				}
			}
		}

		public long GetScore () {
			return _score;
		}

		/// <summary>
		/// Adds to both the run total and the current level's score, then reports the new run
		/// total.
		/// </summary>
		public void IncreaseScore (long incease) {
			_score += incease;
			_currentLevel.scoreInLevel += incease;
			onScoreChanged?.Invoke (_score);
		}

		public void ResetScore () {
			_score = 0;
			onScoreChanged?.Invoke (_score);
		}

		public void ResetForNewGame (Gameplay gameplay) {
			ResetScore ();

			secondChanceUsed = false;
			enemyPaused = false;

			brother = false;
			shield = false;
			fist = false;
			timeSlow = false;

			gemSpeed = gameplay.baseGemSpeed + IncomeProfile.instance.gemLevel * gameplay.additionalGemSpeedPerLevel;
			gemMultiplier = gameplay.defaultGemMultiplier;
			gemMultiplierTimer = gameplay.defaultGemMultiplierTimer;
		}

		public bool IsSecondChanceAvailable () {
			return !secondChanceUsed;
		}

		/// <summary>
		/// A level stays ongoing until its result is set to anything other than Unknown.
		/// </summary>
		public bool IsLevelOngoing () {
			return _currentLevel.GetLevelResult () == LevelResult.Unknown;
		}

		public void Tick () {
			_currentLevel.Tick ();
		}
	}
}
