// Scene 2, the prefabs of the play field: characters and bullets, themes with the enemy, skins and
// bosses, gems, power-ups and pets. Blank art: a Renderer or a ParticleSystem stands for it.
using UnityEngine;
using UnityEngine.UI;
using static CandyWar.Host.SceneKit;

namespace CandyWar.Host
{
    public static partial class GameScene
    {
        /// <summary>The prefabs on the database entries that BuildData made.</summary>
        static void DressDatabases()
        {
            var light = BulletPrefab("LightBullet");
            var dark = BulletPrefab("DarkBullet");
            var characters = (CharacterDefinition[])Get(Object.FindObjectOfType<CharacterDatabase>(), "characterDefinitions");
            for (int i = 0; i < characters.Length; i++)
            {
                characters[i].prefab = Art("Character" + characters[i].id);
                characters[i].brotherPrefab = Art("Brother" + characters[i].id);
                characters[i].lightBulletPrefab = light;
                characters[i].darkBulletPrefab = dark;
                characters[i].bulletPadding = 0.5f;
            }
            var enemy = EnemyPrefab();
            var boss = BossPrefab();
            var skins = new System.Collections.Generic.List<GameObject> { Art("Candy"), Art("Donut"), Art("Jelly") };
            var box = PowerUpBoxPrefab();
            var hit = Add<HitEnemyVFX>(Vfx("HitVfx")).gameObject;
            var die = Add<EnemyDieVFX>(Vfx("DieVfx")).gameObject;
            var themes = (ThemeDefinition[])Get(Object.FindObjectOfType<ThemeDatabase>(), "themeDefinitions");
            for (int i = 0; i < themes.Length; i++)
            {
                var theme = Prefab("Theme" + themes[i].id);
                Add<CandyWar.Theme>(theme).Set("_themeStyle", themes[i].id == "2" ? CandyWar.Theme.ThemeStyle.Dark : CandyWar.Theme.ThemeStyle.Light)
                    .Set("_enemyPrefab", enemy).Set("_enemySkins", skins).Set("_powerUpContainerSkin", box).Set("_bossPrefab", boss)
                    .Set("_hitEnemyVFXPrefab", hit).Set("_enemyDieVFXPrefab", die);
                themes[i].prefab = theme;
            }
            var pets = (PetDefinition[])Get(Object.FindObjectOfType<PetDatabase>(), "_petDefinitions");
            for (int i = 0; i < pets.Length; i++) pets[i].prefab = PetPrefab(pets[i]);
        }

        static GameObject Art(string name, Transform parent = null)
        {
            var go = parent == null ? Prefab(name) : Obj(name, parent);
            Add<Renderer>(go);
            return go;
        }

        static GameObject Vfx(string name, Transform parent = null, bool active = true)
        {
            var go = parent == null ? Prefab(name) : Obj(name, parent, active);
            Add<ParticleSystem>(go);
            return go;
        }

        static GameObject BulletPrefab(string name)
        {
            var go = Art(name);
            Body(go, true);
            Box(go, 0.2f, 0.4f, true);
            Add<Bullet>(go);
            return go;
        }

        /// <summary>A ball as EnemyManager and BlackHole use it: the body on the root, the collider on
        /// a child, the value on a canvas.</summary>
        static GameObject EnemyPrefab()
        {
            var go = Prefab("Enemy");
            Body(go, false);
            var enemy = Add<EnemyController>(go);
            enemy.value = Add<EnemyValue>(go);
            enemy.skin = Add<EnemySkin>(go);
            enemy.movement = Add<EnemyMovement>(go);
            EnemyShape(go, 0.5f);
            ValueCanvas(enemy);
            return go;
        }

        static void EnemyShape(GameObject enemy, float radius)
        {
            var shape = Obj("Collider", enemy.transform);
            shape.layer = Layers.Enemy;
            Circle(shape, radius, false);
            Add<EnemyCollider>(shape);
        }

        static void ValueCanvas(EnemyController enemy)
        {
            var canvas = UI("Canvas", enemy.transform);
            Add<Canvas>(canvas);
            var white = UI("WhiteValueBg", canvas.transform);
            var black = UI("BlackValueBg", canvas.transform);
            Add<Image>(white);
            Add<Image>(black);
            var wobble = Add<PingPongRotateRectTransformAnimation>(canvas).Set("_target", canvas.transform);
            wobble.enabled = false;
            enemy.Set("_canvasTransform", canvas.transform).Set("_whileValueBg", white).Set("_blackValueBg", black).Set("rotateCanvasAnim", wobble);
            enemy.value.Set("_canvas", canvas).Set("_valueText", Label("Value", canvas.transform))
                .Set("_blackValueBgTrans", black.transform).Set("_whileValueBgTrans", white.transform)
                .Set("_color1", Color.white).Set("_color2", Color.yellow);
        }

        static GameObject PowerUpBoxPrefab()
        {
            var go = Prefab("PowerUpBox");
            var renderer = Add<Renderer>(go);
            renderer.sharedMaterials = new[] { new Material(), new Material(), new Material() };
            Add<PowerUpContainer>(go).Set("backgroundRenderer", renderer)
                .Set("backgroundTextures", new[] { new Texture2D { name = "Box1" }, new Texture2D { name = "Box2" }, new Texture2D { name = "Box3" } });
            return go;
        }

        /// <summary>The boss: a kinematic body so its laser, a child collider on the enemy layer,
        /// meets the player.</summary>
        static GameObject BossPrefab()
        {
            var go = Prefab("Boss");
            var boss = Add<BossController>(go);
            Boss(go, boss);
            Art("Body", go.transform);
            var laser = Laser(go, "Laser");
            Add<BossLaser>(go).Set("_movement", boss.movement).Set("_laser", laser);
            return go;
        }

        static GameObject SecretBossPrefab()
        {
            var go = Prefab("SecretBoss");
            var boss = Add<SecretBossController>(go);
            Boss(go, boss);
            var renderer = Add<Renderer>(go);
            renderer.sharedMaterials = new[] { new Material(), new Material(), new Material() };
            boss.Set("_furyTexs", new Texture2D { name = "Furious" }).Set("_bossRenderer", renderer);
            Add<SecretBossLaser>(go).Set("_movement", boss.movement).Set("_lasers", new[] { Laser(go, "LaserLeft", -0.6f), Laser(go, "LaserRight", 0.6f) })
                .Set("_animator", Add<Animator>(go)).Set("_attackStartVfx", Vfx("AttackStart", go.transform));
            return go;
        }

        static void Boss(GameObject go, BossController boss)
        {
            Body(go, true);
            boss.value = Add<EnemyValue>(go);
            var move = Add<BossMovement>(go);
            move.gameHeight = 8;
            move.gameWidth = 5;
            move.gameHalfWidth = 2.5f;
            move.bossWidth = 2;
            move.bossHeight = 2;
            move.bossOriginPos = new Vector3(0, 4.5f, 0);
            boss.movement = move;
            boss.Set("aliveEnemies", aliveEnemies).Set("furyVFX", Vfx("Fury", go.transform)).Set("_furyAudioClip", Clip("Fury"))
                .Set("_spawnPositionOffset", new Vector3(0, -1, 0));
            EnemyShape(go, 1);
            ValueCanvas(boss);
        }

        /// <summary>A laser down to the ground, off until it fires.</summary>
        static GameObject Laser(GameObject boss, string name, float x = 0)
        {
            var laser = At(Art(name, boss.transform), x, 0);
            laser.layer = Layers.Enemy;
            Box(laser, 0.4f, 12, true, -6);
            laser.SetActive(false);
            return laser;
        }

        static GameObject GemPrefab()
        {
            var go = Prefab("Gem");
            Body(go, true);
            Circle(go, 0.3f, true);
            var shape = Art("Shape", go.transform);
            var gem = Add<Gem>(go).Set("_renderer", shape.GetComponent<Renderer>());
            var blink = Add<Blink>(go).Set("_graphic", shape);
            blink.enabled = false;
            Add<LifeControl>(go).Set("blink", blink);
            var number = UI("GemNumber", null);
            Engine.MakePrefab(number);
            Label("Number", number.transform);
            Add<GemNumberAnimationController>(go).Set("_gem", gem).Set("_animationPrefab", number);
            return go;
        }

        static GameObject GemDummyPrefab()
        {
            var go = Art("GemDummy");
            Add<GemDummy>(go).Set("_renderer", go.GetComponent<Renderer>());
            return go;
        }

        static PowerUp[] PowerUpPrefabs()
        {
            var types = (PowerUp.PowerUpType[])System.Enum.GetValues(typeof(PowerUp.PowerUpType));
            var prefabs = new PowerUp[types.Length];
            for (int i = 0; i < types.Length; i++)
            {
                var go = Art("PowerUp" + types[i]);
                Body(go, true);
                Circle(go, 0.4f, true);
                prefabs[i] = Add<PowerUp>(go).Set("_type", types[i]).Set("_activePowerUps", activePowerUps).Set("_aliveEnemies", aliveEnemies);
                prefabs[i].icon = Sprite.Blank("PowerUpIcon" + types[i]);
                prefabs[i].spriteName = "PowerUp" + types[i];
            }
            return prefabs;
        }

        /// <summary>A pet beside the player with the pieces its ability looks up.</summary>
        static GameObject PetPrefab(PetDefinition pet)
        {
            var go = At(Prefab(pet.name), 0.8f, 0.3f);
            Art("Body", go.transform);
            PetAbility ability = null;
            switch (pet.abilityType)
            {
                case PetAbilityType.ShootingAddition:
                    ability = Add<ShootingAddition>(go).Set("_playerVfxPrefab", Vfx("PowerVfx"));
                    break;
                case PetAbilityType.Fireball:
                    var fire = Vfx("Fire", go.transform);
                    var column = Obj("FireColumn", go.transform);
                    column.layer = Layers.Spell;
                    Box(column, 0.8f, 1, true, 0.5f);
                    ability = Add<FireGun>(go).Set("_firePrefab", Vfx("Burn")).Set("_fireRoot", fire)
                        .Set("_fireChildren", new[] { Vfx("Flame", fire.transform).GetComponent<ParticleSystem>() }).Set("_colliderGo", column);
                    break;
                case PetAbilityType.BlackHole:
                    ability = Add<BlackHole>(go).Set("_blackHolePrefab", At(Vfx("Hole"), 0, 2)).Set("aliveEnemies", aliveEnemies);
                    break;
                case PetAbilityType.ArrowShooting:
                    var arrow = Art("Arrow");
                    Body(arrow, true);
                    Box(arrow, 0.1f, 0.5f, true);
                    Add<Arrow>(arrow).Set("_tail", Art("Tail", arrow.transform)).Set("_stunVfxPrefab", Vfx("Stun"));
                    ability = Add<ArrowShooting>(go).Set("_arrowPrefab", arrow).Set("_firePoint", At(Obj("FirePoint", go.transform), 0, 0.5f).transform)
                        .Set("_fireVfx", Vfx("ShotVfx", go.transform, false));
                    break;
                case PetAbilityType.Stick:
                    Box(go, 0.6f, 6, true, 3.5f);
                    ability = Add<Stick>(go).Set("_stick", Art("StickVisual", go.transform));
                    break;
            }
            ability.Set("_wakeUpVfx", Vfx("WakeUp", go.transform));
            return go;
        }
    }
}
