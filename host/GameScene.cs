// Scene 2, Game: the data loader with its tuning assets, the databases, localization, and the rest
// of the game that the other GameScene files add.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using static CandyWar.Host.SceneKit;

namespace CandyWar.Host
{
    public static partial class GameScene
    {
        // The objects that more than one part of the scene wires to.
        static GameObject canvas;
        static GameManager gameManager;
        static Fancy.GameEvent restartEvent;
        static Fancy.GameEvent secondChanceEvent;
        static MainMenuController mainMenu;
        static LevelInfoController levelInfo;
        static PetController petController;

        public static void Build()
        {
            BuildData();
            // A screen-space canvas: its children's positions are screen pixels.
            canvas = UI("Canvas", null);
            canvas.AddComponent<Canvas>();
            ((RectTransform)canvas.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
            canvas.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            restartEvent = ScriptableObject.CreateInstance<Fancy.GameEvent>();
            secondChanceEvent = ScriptableObject.CreateInstance<Fancy.GameEvent>();
            BuildWorld();
            BuildMenus();
            WireWorldToMenus();
            Add<Fancy.Android.AndroidQuitApp>(Obj("AndroidQuitApp"));
        }

        /// <summary>A listener that calls target.method when the event is raised.</summary>
        static void Listen(Fancy.GameEvent gameEvent, Object target, string method)
        {
            var listener = Add<Fancy.GameEventListener>(Obj(method + "Listener"));
            listener.Event = gameEvent;
            listener.Response = new UnityEngine.Events.UnityEvent();
            Wire(listener.Response, target, method);
        }

        static void BuildData()
        {
            Add<LocalizationManager>(Obj("LocalizationManager")).languages = new[]
            {
                Language("English", "english", "en"),
                Language("Chinese", "chinese", "zh"),
            };
            Add<UserDataLoader>(Obj("UserDataLoader"))
                .Set("gameplay", ScriptableObject.CreateInstance<Gameplay>())
                .Set("gameSession", ScriptableObject.CreateInstance<SessionStats>().Set("_currentLevel", ScriptableObject.CreateInstance<LevelStats>()))
                .Set("gemSettings", ScriptableObject.CreateInstance<GemSettings>());
            Add<CharacterDatabase>(Obj("CharacterDatabase")).Set("characterDefinitions", new[]
            {
                Character("1", "Candy", "gamePlayed", 0),
                Character("2", "Mint", "gamePlayed", 3),
                Character("3", "Cocoa", "enemyKilledTotal", 300),
                Character("12", "prince", "bossKilledTotal", 2),
            });
            Add<ThemeDatabase>(Obj("ThemeDatabase")).Set("themeDefinitions", new[]
            {
                Theme("1", "Day", "gamePlayed", 0),
                Theme("2", "Night", "passedLevel", 3),
                Theme("3", "Sweet", "consecutiveDays", 3),
            });
            Add<PetDatabase>(Obj("PetDatabase")).Set("_petDefinitions", new[]
            {
                Pet("1", "Bunny", PetAbilityType.ShootingAddition, "gamePlayed", 0, 120f, 120f, 200f, 200f),
                Pet("2", "Dragon", PetAbilityType.Fireball, "passedLevel", 2, 0.3f, 50f, 1f, 200f),
                Pet("3", "Owl", PetAbilityType.BlackHole, "passedLevel", 4, 2f, 2f, 5f, 5f),
                Pet("4", "Fox", PetAbilityType.ArrowShooting, "passedLevel", 6, 50f, 1f, 200f, 3f),
                Pet("5", "Panda", PetAbilityType.Stick, "passedLevel", 8, 50f, 2f, 200f, 5f),
            });
        }

        static CharacterDefinition Character(string id, string name, string stats, int value)
        {
            return new CharacterDefinition { id = id, name = name, unlockStats = stats, unlockValue = value, lockIcon = Sprite.Blank("lock" + id), unlockIcon = Sprite.Blank("character" + id) };
        }

        static ThemeDefinition Theme(string id, string name, string stats, int value)
        {
            return new ThemeDefinition { id = id, name = name, unlockStats = stats, unlockValue = value, lockIcon = Sprite.Blank("lock" + id), unlockIcon = Sprite.Blank("theme" + id) };
        }

        static PetDefinition Pet(string id, string name, PetAbilityType ability, string stats, int value, float start1, float start2, float end1, float end2)
        {
            return new PetDefinition
            {
                id = id, name = name, abilityType = ability, unlockStats = stats, unlockValue = value,
                abilityStartValue1 = start1, abilityStartValue2 = start2, abilityEndValue1 = end1, abilityEndValue2 = end2,
                ability1maxLevel = 10, ability2maxLevel = 10,
                abilityText1 = ability + "Text1", abilityText2 = ability + "Text2",
                abilityLabel1 = ability + "Label1", abilityLabel2 = ability + "Label2",
                customEvent1 = "pet" + id + "_1", customEvent2 = "pet" + id + "_2",
                lockIcon = Sprite.Blank("petLock" + id), unlockIcon = Sprite.Blank("pet" + id), selectedIcon = Sprite.Blank("petSelected" + id),
            };
        }

        /// <summary>A language source with the terms of Languages/NAME.json: a text, or null for a
        /// sprite term.</summary>
        static LanguageSource Language(string file, string name, string code)
        {
            var source = Add<LanguageSource>(Obj(file));
            source.languageName = name;
            source.languageCode = code;
            source.appName = "CandyWar";
            var path = Path.Combine(System.AppContext.BaseDirectory, "Languages", file + ".json");
            foreach (var term in JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)))
            {
                source.termData.Add(term.Value != null
                    ? new TermData { key = term.Key, termType = TermType.Text, text = term.Value }
                    : new TermData { key = term.Key, termType = TermType.Sprite, sprite = Sprite.Blank(term.Key) });
            }
            return source;
        }
    }
}
