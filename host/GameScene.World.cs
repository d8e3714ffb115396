// Scene 2, the play field: camera, walls, the player with the pet, the enemy manager with the gem
// and power-up spawners, the theme, and the game manager's events.
using UnityEngine;
using UnityEngine.Events;
using static CandyWar.Host.SceneKit;

namespace CandyWar.Host
{
    public static partial class GameScene
    {
        /// <summary>
        /// These fields are shared across the partial files. The two lists are handed to the
        /// spawners and timers, and player, enemyManager and themeController are read by WireGame.
        /// </summary>
        static EnemyList aliveEnemies;
        static PowerUpList activePowerUps;
        static PlayerController player;
        static EnemyManager enemyManager;
        static ThemeController themeController;

        /// <summary>
        /// Order matters here. The game manager exists before anything is wired to it, the player
        /// before the pet controller, and the spawners before the enemy manager that holds them.
        /// BuildLevelPanels runs before WireGame, which uses levelInfo.
        /// </summary>
        static void BuildWorld()
        {
            // Both lists are ScriptableObject instances created in memory. Each one is passed by
            // reference to more than one component: the power-up list to the spawner and the timer
            // controller.
            aliveEnemies = ScriptableObject.CreateInstance<EnemyList>();
            activePowerUps = ScriptableObject.CreateInstance<PowerUpList>();
            gameManager = Add<GameManager>(Obj("GameManager"));
            Listen(restartEvent, gameManager, "Reset");
            Listen(secondChanceEvent, gameManager, "StartSecondChance");
            BuildField();
            DressDatabases();

            // The player stands at (0, -6.5), one unit above Bottom at y = -7.5, and has a 1 by 1
            // trigger box.
            var playerGo = At(Obj("Player"), 0, -6.5f);
            Box(playerGo, 1, 1, true);
            player = Add<PlayerController>(playerGo).Set("_gameManager", gameManager);
            petController = Add<PetController>(Obj("PetController")).Set("_player", player);

            var gems = Add<GemSpawner>(Obj("GemSpawner")).Set("_gemPrefab", GemPrefab()).Set("_gemDummyPrefab", GemDummyPrefab());
            var powerUps = Add<PowerUpItemSpawner>(Obj("PowerUpItemSpawner")).Set("_activePowerUps", activePowerUps).Set("_powerUpPrefabs", PowerUpPrefabs());
            var enemies = Obj("EnemyManager");
            enemyManager = Add<EnemyManager>(enemies).Set("gemSpawner", gems).Set("powerUpItemSpawner", powerUps)
                .Set("aliveEnemies", aliveEnemies).Set("_secretBossPrefab", SecretBossPrefab());
            On(enemyManager, "onAllEnemiesKilled", gameManager, "OnAllEnemiesKilled");
            Add<EnemyShooting>(enemies);
            themeController = Add<ThemeController>(Obj("ThemeController"));

            BuildLevelPanels();
            WireGame();
        }

        /// <summary>Camera, walls, Bottom, the safe zone's top and the recycle zone above the field.</summary>
        static void BuildField()
        {
            var cam = Obj("Main Camera");
            // The camera sits at z = -10, so objects at z = 0 are in front of it. The MainCamera
            // tag is what Camera.main looks for. An orthographic size of 8 shows y from -8 to 8
            // before any size adaptation.
            cam.transform.localPosition = new Vector3(0, 0, -10);
            cam.tag = "MainCamera";
            Add<Camera>(cam).orthographicSize = 8;
            Add<CameraSizeAdapter>(cam);
            Add<ShakeCamera>(cam);
            // The side walls stand at x = -3 and x = 3 and are 30 tall. Bottom spans 10 units at y
            // = -7.5. The recycle zone at y = 9.5 lies above the view's top edge of 8. None of
            // these boxes is a trigger.
            Wall("WallLeft", -3, 0, 1, 30, Layers.Wall);
            Wall("WallRight", 3, 0, 1, 30, Layers.Wall);
            Wall("Bottom", 0, -7.5f, 10, 1, Layers.Wall);
            Wall("Recycle", 0, 9.5f, 10, 1, Layers.Recycle);
            // Top is a child of SafeZone at y = 7, one unit below the view's top edge.
            At(Obj("Top", Obj("SafeZone").transform), 0, 7);
            // Enemies pass through each other because collisions between the Enemy layer and
            // itself are ignored.
            Physics2D.IgnoreLayerCollision(Layers.Enemy, Layers.Enemy);
        }

        static void Wall(string name, float x, float y, float w, float h, int layer)
        {
            var go = At(Obj(name), x, y);
            go.layer = layer;
            Box(go, w, h, false);
        }

        /// <summary>What the game manager's events start, as the scene wired them.</summary>
        static void WireGame()
        {
            // Listeners run in the order they are added, so a stage reload pauses the enemies
            // before cleaning them up, then reloads the theme and the player.
            On(gameManager, "onStageReload", enemyManager, "Pause");
            On(gameManager, "onStageReload", enemyManager, "CleanUp");
            On(gameManager, "onStageReload", themeController, "Reload");
            On(gameManager, "onStageReload", player, "Reload");
            On(gameManager, "onLevelReadyToStart", levelInfo, "ResetForNewLevel");
            On(gameManager, "onLevelReadyToStart", enemyManager, "ResetForNewLevel");
            // A new level and a second chance share the same four calls: resume the enemies,
            // revive the player, enable fire, and play the pet. For a new level, the two resets
            // above run first.
            foreach (var e in new[] { "onLevelReadyToStart", "onSecondChanceStart" })
            {
                On(gameManager, e, enemyManager, "Resume");
                On(gameManager, e, player, "Revive");
                On(gameManager, e, player, "EnableFire");
                On(gameManager, e, petController, "Play");
            }
            // Passing a level and game over both pause the enemies and stop the pet. They differ
            // only in which level info handler they call.
            On(gameManager, "onLevelPassed", enemyManager, "Pause");
            On(gameManager, "onLevelPassed", levelInfo, "OnLevelPassed");
            On(gameManager, "onLevelPassed", petController, "Stop");
            On(gameManager, "onGameOver", enemyManager, "Pause");
            On(gameManager, "onGameOver", levelInfo, "OnGameOver");
            On(gameManager, "onGameOver", petController, "Stop");
            On(levelInfo, "fireEnableEvent", player, "EnableFire");
            On(levelInfo, "fireDisableEvent", player, "DisableFire");
        }

        /// <summary>Wiring from the play field and the level's panels to the menus, which are
        /// built after them.</summary>
        static void WireWorldToMenus()
        {
            // The game-over controller learns of the main menu only here, because mainMenu is
            // assigned in BuildMenus after the level panels exist.
            gameOver.Set("_mainMenuController", mainMenu);
        }

        /// <summary>A persistent call on the UnityEvent in the field of that name.</summary>
        static void On(Object owner, string field, Object target, string method, object argument = null)
        {
            // Reads the field; if it is null, a new UnityEvent is created and stored before the
            // call is added, so wiring also works on events that are not yet initialised. The
            // field must hold a plain UnityEvent for the cast to succeed.
            var e = (UnityEvent)Get(owner, field);
            if (e == null) owner.Set(field, e = new UnityEvent());
            Wire(e, target, method, argument);
        }

        static GameObject At(GameObject go, float x, float y)
        {
            // Sets the local position with z = 0 and returns the same object, so it can wrap an
            // Obj call.
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        static Rigidbody2D Body(GameObject go, bool kinematic)
        {
            var body = Add<Rigidbody2D>(go);
            body.isKinematic = kinematic;
            return body;
        }

        static CircleCollider2D Circle(GameObject go, float radius, bool trigger)
        {
            var c = Add<CircleCollider2D>(go);
            c.radius = radius;
            c.isTrigger = trigger;
            return c;
        }

        static BoxCollider2D Box(GameObject go, float w, float h, bool trigger, float offsetY = 0)
        {
            var c = Add<BoxCollider2D>(go);
            c.size = new Vector2(w, h);
            // The offset moves the box only vertically; the horizontal offset is always 0.
            c.offset = new Vector2(0, offsetY);
            c.isTrigger = trigger;
            return c;
        }

        static AudioClip Clip(string name) { return new AudioClip { name = name }; }
    }
}
