// The start: does the engine's part for the game. It registers the scenes (built in code with the
// objects, serialized values and event wiring that the scene files would hold), loads the first,
// runs frames on simulated time and takes typed input, one command a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace CandyWar.Host
{
    public static class Program
    {
        public const float FrameTime = 1f / 60f;

        public static int Main(string[] args)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Scenes.Register();
            Engine.LoadScene(Scenes.First);
            string line;
            while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                if (!Execute(line)) break;
            }
            Engine.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
            return 0;
        }

        static bool Execute(string line)
        {
            var parts = line.Split(new[] { ' ' }, 2);
            var arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "wait":
                    Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture), FrameTime);
                    break;
                case "key":
                    KeyCode key;
                    if (Enum.TryParse(arg, true, out key)) Input.PressKey(key);
                    else Console.WriteLine("Unknown key: " + arg);
                    Engine.Step(FrameTime);
                    break;
                case "click":
                    Click(arg);
                    break;
                case "touch":
                    Input.Touch(new Vector2(float.Parse(arg, CultureInfo.InvariantCulture), Screen.height * 0.2f));
                    Engine.Step(FrameTime);
                    break;
                case "release":
                    Input.Release();
                    Engine.Step(FrameTime);
                    break;
                case "pause":
                case "resume":
                    Engine.Broadcast("OnApplicationPause", parts[0] == "pause");
                    Engine.Step(FrameTime);
                    break;
                case "seed":
                    UnityEngine.Random.InitState(int.Parse(arg));
                    break;
                case "screen":
                    PrintScreen();
                    break;
                case "quit":
                    return false;
                default:
                    Console.WriteLine("Unknown command: " + line);
                    break;
            }
            return true;
        }

        /// <summary>Presses the active Button of that name (or path end), the Nth of that name when
        /// a number follows (e.g. store items, which are clones of one name), then runs a frame.</summary>
        static void Click(string name)
        {
            int index, space = name.LastIndexOf(' ');
            if (space < 0 || !int.TryParse(name.Substring(space + 1), out index)) index = 1;
            else name = name.Substring(0, space);
            var button = Engine.AllObjects()
                .Where(go => go.activeInHierarchy && (go.name == name || PathOf(go.transform).EndsWith("/" + name)))
                .Select(go => go.GetComponent<Button>())
                .Where(b => b != null && b.enabled).Skip(index - 1).FirstOrDefault();
            if (button == null) Console.WriteLine("No active button " + name);
            else if (!button.Press()) Console.WriteLine("Button " + name + " is not interactable");
            Engine.Step(FrameTime);
        }

        static string PathOf(Transform t)
        {
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        /// <summary>Prints every active Text by object path, then the fill of the filled Images, the
        /// Sliders, what is drawn in the world (renderers, particles) with its place, and the Buttons.</summary>
        static void PrintScreen()
        {
            var all = Engine.AllObjects().Where(go => go.activeInHierarchy).ToArray();
            foreach (var text in all.SelectMany(go => go.GetComponents<Text>()))
            {
                if (text.enabled) Console.WriteLine("[text] " + PathOf(text.transform) + ": " + text.text.Replace("\n", "\\n"));
            }
            foreach (var image in all.SelectMany(go => go.GetComponents<Image>()))
            {
                if (image.enabled && image.type == Image.Type.Filled) Console.WriteLine("[fill] " + PathOf(image.transform) + ": " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
            }
            foreach (var slider in all.SelectMany(go => go.GetComponents<Slider>()))
            {
                Console.WriteLine("[slider] " + PathOf(slider.transform) + ": " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
            }
            foreach (var go in all.Where(go => go.GetComponent<ParticleSystem>() != null || go.GetComponents<Renderer>().Any(r => r.enabled)))
            {
                Console.WriteLine("[world] " + PathOf(go.transform) + " at " + go.transform.position.x.ToString("0.0", CultureInfo.InvariantCulture) + "," + go.transform.position.y.ToString("0.0", CultureInfo.InvariantCulture));
            }
            foreach (var button in all.SelectMany(go => go.GetComponents<Button>()))
            {
                if (button.enabled) Console.WriteLine("[button] " + button.name + (button.interactable ? "" : " (not interactable)"));
            }
        }
    }
}
