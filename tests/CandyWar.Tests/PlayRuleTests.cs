/*
 * Checks in-game rules by loading the game scene in-process on fresh data with Unity's random
 * seeded, then reaching into GameManager and EnemyManager. Call invokes non-public instance
 * methods, and SceneKit.Get reads private fields such as the live enemy list. Start begins a level
 * with spawning paused unless asked, Ball spawns a ball through the manager's own method and steps
 * it once, and Units sums what the alive balls contain in smallest-ball units. Facts step the
 * engine frame by frame or run it for spans, then assert values, scores, results and saved
 * counters.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using CandyWar.Host;
using Fancy.Ads;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace CandyWar.Tests
{
    /// <summary>The rules under play: the game scene loaded in-process, its classes called directly.</summary>
    public class PlayRuleTests : InProcess
    {
        /// <summary>
        /// One frame at 60 per second, the step size passed to Engine.Step.
        /// </summary>
        const float Frame = 1f / 60f;
        readonly GameManager _game;
        readonly EnemyManager _enemies;
        readonly EnemyList _alive;

        public PlayRuleTests()
        {
            // Deleting then loading all data, and seeding with 1, makes each fact start from the
            // same state and the same random rolls.
            UserDataBundle.instance.DeleteAll();
            UserDataBundle.instance.LoadAll(1);
            UnityEngine.Random.InitState(1);
            AdsCenter.Init();
            Scenes.Register();
            Engine.LoadScene(2);
            Engine.Run(0.5f);
            _game = Object.FindObjectOfType<GameManager>();
            _enemies = Object.FindObjectOfType<EnemyManager>();
            // The list is read once, so the facts rely on it being the same object the manager
            // keeps updating.
            _alive = (EnemyList)SceneKit.Get(_enemies, "aliveEnemies");
        }

        static LevelStats Level { get { return SessionStats.instance.currentLevel; } }

        static object Call(object target, string method, params object[] args)
        {
            // The method is looked up by each argument's runtime type, so a long parameter needs a
            // long argument and null cannot be passed. Only non-public instance methods are found.
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(target, args);
        }

        /// <summary>A new game at that level; the enemy manager stays paused unless asked to run.</summary>
        void Start(int level, bool spawning = false)
        {
            PlayData.instance.currentLevel = level;
            _game.StartNewGame();
            // Pausing right after StartNewGame keeps the manager from adding balls of its own to
            // what a fact spawns.
            if (!spawning) _enemies.Pause();
        }

        /// <summary>A ball as the enemy manager spawns it, after its first frame.</summary>
        EnemyController Ball(long value, int size, float x, float y)
        {
            // The ball uses the current theme's first enemy skin. One frame lets it settle before
            // the caller reads its scale or position.
            var ball = (EnemyController)Call(_enemies, "SpawnEnemy", value, size, new Vector3(x, y, 0), CandyWar.Theme.current.enemySkins[0]);
            Engine.Step(Frame);
            return ball;
        }

        /// <summary>
        /// Each alive ball counts as many units as EnemyUtil says its size contains.
        /// </summary>
        int Units() { return _alive.Items.Sum(e => EnemyUtil.CalcContainedEnemiesForSize(e.size)); }

        [Fact]
        public void KilledBallSplitsInHalvesAndOnlyNormalSmallestDeathsCountTowardThePass()
        {
            Start(1);
            // enemyPaused keeps the spawned balls from moving during the checks.
            SessionStats.instance.enemyPaused = true;
            Level.smallEnemiesNeededCount = 2;
            var ball = Ball(7, 2, 1.8f, 0);
            Assert.Equal(1.5f, ball.transform.localScale.x);
            float x = ball.transform.position.x;
            ball.value.OnHit(5);
            ball.value.OnHit(9);
            // The two hits total 14, but the score only counts 7, the ball's value.
            Assert.Equal(7, SessionStats.instance.GetScore());
            var halves = _alive.Items.ToArray();
            Assert.Equal(new[] { 1, 1 }, halves.Select(e => e.size));
            // Each half gets 3, half of 7 in integer division.
            Assert.Equal(new long[] { 3, 3 }, halves.Select(e => e.value.originalValue));
            // The left half sits 0.5 left of the parent. The right half is expected at 2 rather
            // than 2.3 (x + 0.5).
            Assert.Equal(new[] { x - 0.5f, 2f }, halves.Select(e => e.transform.position.x));
            var normal = Ball(1, 1, -1, 0);
            var child = Ball(1, 1, -2, 0);
            // The child is marked not normal, which keeps its death from counting.
            child.isNormal = false;
            Engine.Step(Frame);
            long killed = PlayData.instance.enemyKilledTotal;
            foreach (var e in halves) e.value.OnHit(3);
            Assert.Equal(2, Level.smallEnemiesKilledCount);
            // The quota of 2 is met, yet the result stays Unknown while the normal ball lives.
            // Killing it wins, moves currentLevel to 2 and adds 3 kills. The non-normal child is
            // cleared from the list uncounted and is destroyed a frame later.
            Assert.Equal(LevelResult.Unknown, Level.GetLevelResult());
            normal.value.OnHit(1);
            Assert.Equal(LevelResult.Won, Level.GetLevelResult());
            Assert.Equal(2, PlayData.instance.currentLevel);
            Assert.Equal(killed + 3, PlayData.instance.enemyKilledTotal);
            Assert.Empty(_alive.Items);
            Engine.Step(Frame);
            Assert.True(child == null);
        }

        [Fact]
        public void SpawningWaitsHalfASecondStartsWithASize2BallOfTheLevelNumberAndKeepsTheLimits()
        {
            Start(4, true);
            SessionStats.instance.enemyPaused = true;
            Level.smallEnemiesNeededCount = 5;
            // Nothing spawns in the first 0.45 s, and the first ball is in by 0.65 s.
            Engine.Run(0.45f);
            Assert.Empty(_alive.Items);
            Engine.Run(0.2f);
            var first = _alive.Items.Single();
            Assert.Equal(2, first.size);
            // The first ball has size 2 and takes its value from the level number, 4.
            Assert.Equal(4, first.value.originalValue);
            for (int i = 0; i < 40 * 60; i++)
            {
                int before = Units();
                Engine.Step(Frame);
                // A frame may add units only while the count is below maxNumberOfEnemies.
                if (Units() > before) Assert.True(before < Level.maxNumberOfEnemies);
            }
            // Paused balls never die, so after 40 s the spawned units stop at the level's quota of
            // 5.
            Assert.Equal(5, Units());
        }

        [Fact]
        public void GemBurstsPayTheAccumulatedValueInAtMostThreeGemsAndTheBossBurstAtLeastAHundred()
        {
            Start(1);
            var spawner = GemSpawner.instance;
            SessionStats.instance.gemSpeed = 19;
            Func<int[]> gems = () => Object.FindObjectsOfType<Gem>().Select(g => g.value).OrderBy(v => v).ToArray();
            // With gemSpeed 19, the first two bursts come as three gems each, worth 17 and then
            // 21. CleanUp between bursts leaves only the latest gems for the count.
            spawner.TrySpawnGems(Vector3.zero);
            Assert.Equal(new[] { 2, 5, 10 }, gems());
            spawner.CleanUp();
            spawner.TrySpawnGems(Vector3.zero);
            Assert.Equal(new[] { 1, 10, 10 }, gems());
            spawner.CleanUp();
            spawner.SpawnPowerUpGems(Vector3.zero, false);
            // The power-up burst is a single gem of 100.
            Assert.Equal(new[] { 100 }, gems());
        }

        [Fact]
        public void AbilityValuesGrowLinearlyToTheirEndAndATrialPetPlaysAtMaxLevel()
        {
            var pet = new PetDefinition { id = "5", abilityStartValue1 = 50, abilityEndValue1 = 200, ability1maxLevel = 10, abilityStartValue2 = 2, abilityEndValue2 = 5, ability2maxLevel = 10 };
            var info = new PetInfo { id = "5", abilityUpgradeValue1 = 4, abilityUpgradeValue2 = 10 };
            // Value 1 is 50 + (200 - 50) * 4 / 10 = 110. Value 2 at level 10 of 10 is its end, 5.
            Assert.Equal(110f, PetAbility.CalculatePetAbilityValue1(info, pet), 3);
            Assert.Equal(5f, PetAbility.CalculatePetAbilityValue2(info, pet), 3);
            // Max level needs both abilities at their top: ability 2 is at 10, but ability 1 is
            // only at 4.
            Assert.False(PetAbility.IsMaxLevel(info, pet));
            info.abilityUpgradeValue1 = 10;
            Assert.True(PetAbility.IsMaxLevel(info, pet));

            var trial = new PetInfo { id = "5" };
            Level.trialPetId = "5";
            // A pet on trial uses the end values whatever its upgrade levels.
            Assert.Equal(200f, PetAbility.CalculatePetAbilityValue1(trial, pet), 3);
            Assert.Equal(5f, PetAbility.CalculatePetAbilityValue2(trial, pet), 3);
            PetProfile.instance.activePetId = "1";
            // A trial pet counts as max only while it is also the active pet. Pet 1, which is not
            // on trial, is not max.
            Assert.False(PetAbility.IsMaxLevel(trial, pet));
            PetProfile.instance.activePetId = "5";
            Assert.True(PetAbility.IsMaxLevel(trial, pet));
            Assert.False(PetAbility.IsMaxLevel(new PetInfo { id = "1" }, pet));
            Level.ResetPetTrial();
            // After ResetPetTrial the pet falls back to its own level 0, the start value 50.
            Assert.Equal(50f, PetAbility.CalculatePetAbilityValue1(trial, pet), 3);
        }

        [Fact]
        public void APassedLevelEndsAPlayingPetAbilityAndEmptiesItsBar()
        {
            PetProfile.instance.MakePetUnlocked("5");
            PetProfile.instance.activePetId = "5";
            var pets = Object.FindObjectOfType<PetController>();
            Start(1);
            // After 10.5 s of play the pet's stick ability is active, so its collider is on.
            Engine.Run(10.5f);
            var stick = Object.FindObjectOfType<Stick>();
            Assert.True(stick.GetComponent<Collider2D>().enabled);
            ((UnityEngine.Events.UnityEvent)SceneKit.Get(_game, "onLevelPassed")).Invoke();
            Assert.Equal(0f, pets.GetCoolDownProgress());
            Assert.False(stick.enabled);
            Assert.False(stick.GetComponent<Collider2D>().enabled);
        }

        [Fact]
        public void SlowDebuffsStackAndEndOnTimeAndABurnHitsOnceThenTicksEachSecond()
        {
            Start(1);
            SessionStats.instance.enemyPaused = true;
            var ball = Ball(100, 1, 0, 3);
            var buffs = UnitySingleton<BuffHelper>.instance;
            buffs.Attach<EnemySpeedDebuff>(ball.gameObject, new EnemySpeedDebuffParameter { multipler = 0.5f, duration = 1 });
            buffs.Attach<EnemySpeedDebuff>(ball.gameObject, new EnemySpeedDebuffParameter { multipler = 0.5f, duration = 2 });
            // The two slows multiply: 0.5 * 0.5 = 0.25. The 1 s slow ends first, leaving 0.5, and
            // after 2.1 s neither is left.
            Assert.Equal(0.25f, ball.movement.GetVelocityMultipler());
            Engine.Run(1.1f);
            Assert.Equal(0.5f, ball.movement.GetVelocityMultipler());
            Engine.Run(1f);
            Assert.Equal(1f, ball.movement.GetVelocityMultipler());

            var gun = Object.Instantiate(PetDatabase.instance.GetPetDefinitionById("2").prefab).GetComponent<FireGun>().Set("_firePower", 20f);
            gun.OnEnemyTriggerEnter(ball);
            gun.OnEnemyTriggerEnter(ball);
            // Two trigger entries with fire power 20 take only 20 from 100, so the burn hits once.
            Assert.Equal(80, ball.value.currentValue);
            Engine.Run(0.05f);
            foreach (var left in new[] { 78, 76, 74 })
            {
                Engine.Run(1f);
                // The burn then takes 2 per second for three seconds and stops at 74.
                Assert.Equal(left, ball.value.currentValue);
            }
            Engine.Run(1f);
            Assert.Equal(74, ball.value.currentValue);
        }

        [Fact]
        public void APausedBallHoldsItsEntryAndResumesAtItsFurySpeed()
        {
            Start(1);
            var ball = Ball(10, 1, 0, 3);
            var body = ball.GetComponent<Rigidbody2D>();
            SessionStats.instance.enemyPaused = true;
            Engine.Run(4f);
            SessionStats.instance.enemyPaused = false;
            Engine.Step(Frame);
            // Four paused seconds do not advance the entry, so it is still unfinished once play
            // resumes.
            Assert.False(ball.movement.IsAppearFinish());

            Engine.Run(3.5f);
            ball.movement.StartFury();
            Engine.Step(Frame);
            float speed = body.velocity.magnitude;
            SessionStats.instance.enemyPaused = true;
            Engine.Step(Frame);
            SessionStats.instance.enemyPaused = false;
            Engine.Step(Frame);
            // A one-frame pause during fury does not change the speed the ball resumes at.
            Assert.Equal(speed, body.velocity.magnitude, 3);
            Assert.Equal(LevelResult.Unknown, Level.GetLevelResult());
        }

        [Fact]
        public void BossValueFollowsTheLevelItsChildrenComeInTimeUpToTheCapAndItTurnsFuriousBelowAThird()
        {
            PlayData.instance.currentLevelAttempts = 2;
            Start(5, true);
            // The shield is on for the rest of the boss fight.
            SessionStats.instance.shield = true;
            BossController boss = null;
            while (boss == null)
            {
                Engine.Step(Frame);
                boss = _alive.Items.OfType<BossController>().FirstOrDefault();
            }
            Engine.Step(Frame);
            // Value is 3 * Lerp(15, 45, 5/150) = 3 * 16 = 48, so a third is 16.
            Assert.Equal((long)(3 * Mathf.Lerp(15, 45, 5 / 150f)), boss.value.originalValue);
            boss.value.OnHit(30);
            // The first child comes between 2.85 s and 2.95 s after the hit, with value 3 and not
            // marked normal. Six more seconds add no second child.
            Engine.Run(2.85f);
            Assert.Single(_alive.Items);
            Engine.Run(0.1f);
            var child = _alive.Items.Single(e => e != boss);
            Assert.Equal(3, child.value.originalValue);
            Assert.False(child.isNormal);
            Engine.Run(6f);
            Assert.Equal(2, _alive.Items.Count);
            boss.value.OnHit(4);
            Engine.Step(Frame);
            // The hit of 30 leaves 18, above 16. The hit of 4 leaves 14, below a third, which
            // makes the boss furious: its child speeds up to 1.3 and the laser's minimum interval
            // becomes 2.
            Assert.Equal(1.3f, child.movement.GetVelocityMultipler());
            Assert.Equal(2, (int)SceneKit.Get(boss.GetComponent<BossLaser>(), "_minInterval"));
            long bosses = PlayData.instance.bossKilledTotal;
            boss.value.OnHit(14);
            // The final 14 kills the boss. That wins the level, adds one to bossKilledTotal and
            // clears the child as well.
            Assert.Equal(LevelResult.Won, Level.GetLevelResult());
            Assert.Equal(bosses + 1, PlayData.instance.bossKilledTotal);
            Assert.Empty(_alive.Items);
        }

        /// <summary>How many power-up containers the given number of spawn checks bring.</summary>
        int Containers(int level, int attempts, int checks, bool quotaUsed = false)
        {
            PlayData.instance.currentLevelAttempts = attempts;
            Start(level);
            int count = 0;
            for (int i = 0; i < checks; i++)
            {
                // Forces a power-up check on every pass. quotaUsed sets the spawned count to the
                // level's quota.
                _enemies.Set("_checkPowerUpSpawn", true).Set("_spawnedSmallEnemiesTotalCount", quotaUsed ? Level.smallEnemiesNeededCount : 0);
                Call(_enemies, "UpdatePowerUpSpawn", 0);
                var container = (EnemyController)SceneKit.Get(_enemies, "_powerUpContainer");
                if (container == null) continue;
                count++;
                _enemies.Set("_powerUpContainer", null);
                _alive.Items.Clear();
                // The container is cleared after each check, so the next check can make a fresh
                // one.
                Object.DestroyImmediate(container.gameObject);
            }
            return count;
        }

        [Fact]
        public void PowerUpContainerChanceIsTwelvePercentPlusAttemptsUpToTwentyAfterLevelTwoOffBossLevels()
        {
            // At level 3 with 0 attempts, about 12% of 3000 checks give a container, near 360.
            Assert.InRange(Containers(3, 0, 3000), 300, 420);
            // With 30 attempts the chance would pass the cap, so the window centres on 20% of
            // 3000, which is 600.
            Assert.InRange(Containers(3, 30, 3000), 540, 660);
            Assert.Equal(0, Containers(2, 30, 500));
            Assert.Equal(0, Containers(5, 30, 500));
            // Level 2, boss level 5 and a used quota give no containers at all.
            Assert.Equal(0, Containers(3, 30, 500, true));
        }

        [Fact]
        public void BallsShakeTheGroundAndEndTheRunOnThePlayer()
        {
            Start(1);
            var player = Object.FindObjectOfType<PlayerController>().transform;
            player.position = new Vector3(-2.2f, -6.5f, 0);
            var ball = Ball(50, 2, 1.5f, -4);
            var camera = Camera.main.transform;
            ball.movement.enabled = false;
            // Movement is switched off and a downward velocity is set, so the ball falls straight
            // onto the ground.
            ball.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -6);
            bool shook = false;
            for (int i = 0; i < 30; i++)
            {
                Engine.Step(Frame);
                // Any move of the camera away from its rest position counts as a shake.
                shook |= camera.localPosition != new Vector3(0, 0, -10);
            }
            Assert.True(shook);
            Assert.Equal(LevelResult.Unknown, Level.GetLevelResult());
            ball.transform.position = player.position;
            Engine.Step(Frame);
            // A ball on the player loses the level and raises currentLevelAttempts from 0 to 1.
            Assert.Equal(LevelResult.Lost, Level.GetLevelResult());
            Assert.Equal(1, PlayData.instance.currentLevelAttempts);
        }
    }
}
