// Stand-in only (not a Unity class): the part of the Unity engine that runs the game. It keeps the
// objects of the scene, sends Unity's messages in Unity's order, steps frames on simulated time,
// runs coroutines and Invoke, destroys at the end of the frame and loads the scenes that the host
// registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<Invocation> s_invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<int, Action> s_scenes = new Dictionary<int, Action>();
        static readonly Dictionary<int, string> s_sceneNames = new Dictionary<int, string>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        static int s_building;
        static int s_pendingScene = -1;

        /// <summary>Called once a frame after the behaviours' Update, e.g. by the tween library.</summary>
        public static event Action onFrame;
        /// <summary>The physics step, called once a frame before Update.</summary>
        internal static Action<float> physicsStep;
        /// <summary>Static state of other stand-ins to clear on Reset.</summary>
        public static event Action onReset;

        /// <summary>Exceptions thrown by the game's messages; Unity logs them and goes on.</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public int frame;
        }

        public static void RegisterScene(int index, string name, Action builder)
        {
            s_scenes[index] = builder;
            s_sceneNames[index] = name;
        }

        /// <summary>Clears every object and all static engine state; the registered scenes stay.</summary>
        public static void Reset()
        {
            foreach (var go in s_objects.ToArray())
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            s_objects.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_destroys.Clear();
            s_pendingScene = -1;
            s_building = 0;
            exceptions.Clear();
            Time.ResetClock();
            Application.quitRequested = false;
            PlayerPrefs.Unload();
            Input.Reset();
            if (onReset != null) onReset();
        }

        internal static void Register(GameObject go) { s_objects.Add(go); }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return s_objects.Where(go => !go.destroyed && !go.transform.root.gameObject.isPrefab).ToArray();
        }

        /// <summary>All objects of the scene, active or not, in creation order.</summary>
        public static GameObject[] AllObjects() { return SceneObjects().ToArray(); }

        /// <summary>Makes the object a prefab: outside the scene, it gets no messages and is not found.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.isPrefab = true;
            return go;
        }

        // ---- scenes

        internal static void RequestScene(int index)
        {
            if (!s_scenes.ContainsKey(index)) throw new ArgumentException("Scene " + index + " is not in the build.");
            s_pendingScene = index;
        }

        /// <summary>Destroys what is not kept and builds the scene; its objects then get Awake and OnEnable.</summary>
        public static void LoadScene(int index)
        {
            s_pendingScene = -1;
            foreach (var go in SceneObjects())
            {
                if (go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
            }
            var before = new HashSet<GameObject>(s_objects);
            Debug.Log("Scene loaded: " + index + " " + s_sceneNames[index]);
            s_building++;
            try
            {
                s_scenes[index]();
            }
            finally
            {
                s_building--;
            }
            var added = s_objects.Where(go => !before.Contains(go)).ToArray();
            foreach (var go in added)
            {
                foreach (var c in go.components) Object.FillSerializedDefaults(c);
            }
            foreach (var go in added) AwakenOne(go);
        }

        // ---- messages

        internal static MethodInfo FindMethod(Type type, string name)
        {
            var key = new KeyValuePair<Type, string>(type, name);
            MethodInfo m;
            if (!s_methods.TryGetValue(key, out m))
            {
                for (var t = type; t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && !x.IsAbstract)
                        .OrderBy(x => x.GetParameters().Length)
                        .FirstOrDefault();
                }
                s_methods[key] = m;
            }
            return m;
        }

        /// <summary>Calls the method by name as Unity does, logging what it throws.</summary>
        internal static object SendMessage(object target, string name, params object[] args)
        {
            var m = FindMethod(target.GetType(), name);
            if (m == null) return null;
            var ps = m.GetParameters();
            var callArgs = ps.Length == 0 ? new object[0] : args.Take(ps.Length).ToArray();
            if (callArgs.Length < ps.Length) return null;
            try
            {
                var result = m.Invoke(target, callArgs);
                var routine = result as IEnumerator;
                var mb = target as MonoBehaviour;
                if (routine != null && mb != null) StartCoroutine(mb, routine);
                return result;
            }
            catch (TargetInvocationException ex)
            {
                exceptions.Add(ex.InnerException);
                Debug.LogException(ex.InnerException);
                return null;
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours(GameObject go, bool onlyActive)
        {
            if (onlyActive && !go.activeSelf) yield break;
            foreach (var c in go.components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb != null) yield return mb;
            }
            foreach (var child in go.transform.children.ToArray())
            {
                foreach (var mb in Behaviours(child.gameObject, onlyActive)) yield return mb;
            }
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.gameObject.live) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                SendMessage(mb, "Awake");
            }
            if (mb.enabled && !mb.enableSent && mb.gameObject.live && !mb.destroyed)
            {
                mb.enableSent = true;
                SendMessage(mb, "OnEnable");
            }
        }

        static void Sleep(MonoBehaviour mb)
        {
            StopCoroutines(mb);
            if (mb.enableSent)
            {
                mb.enableSent = false;
                SendMessage(mb, "OnDisable");
            }
        }

        static void AwakenOne(GameObject go)
        {
            if (go.destroyed || !go.live) return;
            foreach (var c in go.components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb != null) Wake(mb);
            }
        }

        internal static void Awaken(GameObject root)
        {
            if (s_building > 0 || !root.live) return;
            foreach (var mb in Behaviours(root, true).ToArray()) Wake(mb);
        }

        internal static void Activate(GameObject go) { Awaken(go); }

        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb != null) Sleep(mb);
            }
            foreach (var child in go.transform.children.ToArray())
            {
                foreach (var mb in Behaviours(child.gameObject, true).ToArray()) Sleep(mb);
            }
        }

        internal static void ComponentAdded(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null && s_building == 0) Wake(mb);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            var mb = b as MonoBehaviour;
            if (mb == null || !mb.awoken || s_building > 0) return;
            if (mb.enabled) Wake(mb);
            else if (mb.enableSent)
            {
                mb.enableSent = false;
                SendMessage(mb, "OnDisable");
            }
        }

        // ---- destruction

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            var go = obj as GameObject;
            var c = obj as Component;
            if (c is Transform) go = c.gameObject;
            if (go != null)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var comp in go.components.ToArray()) DestroyComponent(comp);
                go.transform.SetParentSilently(null);
                go.destroyed = true;
                s_objects.Remove(go);
            }
            else if (c != null)
            {
                DestroyComponent(c);
                c.gameObject.RemoveComponent(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.enableSent) Sleep(mb);
                StopCoroutines(mb);
                CancelInvoke(mb);
                if (mb.awoken) SendMessage(mb, "OnDestroy");
            }
            if (onComponentDestroyed != null) onComponentDestroyed(c);
            c.destroyed = true;
        }

        internal static event Action<Component> onComponentDestroyed;

        // ---- coroutines and Invoke

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException("routine");
            if (!owner.gameObject.live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            co.lastFrame = Time.frameCount;
            s_coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in s_coroutines)
            {
                if (co.owner == (object)owner) co.stopped = true;
            }
        }

        static void Advance(Coroutine co)
        {
            while (!co.stopped && co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception ex)
                {
                    exceptions.Add(ex);
                    Debug.LogException(ex);
                    co.stopped = true;
                    break;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    continue;
                }
                var value = top.Current;
                if (value is IEnumerator)
                {
                    co.stack.Push((IEnumerator)value);
                    continue;
                }
                // Only WaitForSeconds waits here. Any other yielded value that is not an
                // IEnumerator resumes on the next frame, whereas in Unity WaitForEndOfFrame, for
                // one, resumes at the end of the same frame.
                co.resumeTime = value is WaitForSeconds ? Time.time + ((WaitForSeconds)value).seconds : 0f;
                return;
            }
            co.done = true;
        }

        static void RunCoroutines()
        {
            foreach (var co in s_coroutines.ToArray())
            {
                if (co.stopped || co.done || co.owner.destroyed)
                {
                    co.done = true;
                    s_coroutines.Remove(co);
                    continue;
                }
                if (co.lastFrame == Time.frameCount) continue;
                if (Time.time < co.resumeTime) continue;
                co.lastFrame = Time.frameCount;
                Advance(co);
                if (co.done) s_coroutines.Remove(co);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            s_invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + time, frame = Time.frameCount });
        }

        internal static void CancelInvoke(MonoBehaviour owner)
        {
            s_invokes.RemoveAll(i => i.owner == (object)owner);
        }

        static void RunInvokes()
        {
            foreach (var inv in s_invokes.ToArray())
            {
                if (!s_invokes.Contains(inv)) continue;
                if (inv.owner.destroyed) { s_invokes.Remove(inv); continue; }
                if (inv.frame == Time.frameCount || Time.time < inv.due) continue;
                s_invokes.Remove(inv);
                SendMessage(inv.owner, inv.method);
            }
        }

        // ---- frames

        static List<MonoBehaviour> LiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in s_objects.ToArray())
            {
                if (go.destroyed || !go.live) continue;
                foreach (var c in go.components)
                {
                    var mb = c as MonoBehaviour;
                    if (mb != null && mb.awoken && mb.enabled && !mb.destroyed) list.Add(mb);
                }
            }
            return list;
        }

        /// <summary>Runs one frame of dt seconds of real time, scaled by Time.timeScale.</summary>
        public static void Step(float dt)
        {
            Time.Advance(dt);
            foreach (var mb in LiveBehaviours())
            {
                if (mb.started || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                SendMessage(mb, "Start");
            }
            // Unity runs physics on a fixed timestep, zero or more times a frame. This stub steps
            // it exactly once a frame with the frame's deltaTime, and skips it when that deltaTime
            // is zero.
            if (physicsStep != null && Time.deltaTime > 0) physicsStep(Time.deltaTime);
            foreach (var mb in LiveBehaviours())
            {
                if (mb.started && mb.isActiveAndEnabled) SendMessage(mb, "Update");
            }
            foreach (var go in s_objects.ToArray())
            {
                foreach (var animator in go.components.OfType<Animator>().ToArray()) animator.Tick(Time.deltaTime);
            }
            RunInvokes();
            RunCoroutines();
            if (onFrame != null) onFrame();
            foreach (var mb in LiveBehaviours())
            {
                if (mb.started && mb.isActiveAndEnabled) SendMessage(mb, "LateUpdate");
            }
            foreach (var d in s_destroys.ToArray())
            {
                if (d.Value <= Time.time)
                {
                    s_destroys.Remove(d);
                    DestroyNow(d.Key);
                }
            }
            Input.EndFrame();
            if (s_pendingScene >= 0) LoadScene(s_pendingScene);
        }

        /// <summary>Runs frames of dt seconds until the given seconds have passed or the app quits.</summary>
        public static void Run(float seconds, float dt = 1f / 60f)
        {
            for (float t = 0; t < seconds - 1e-4f && !Application.quitRequested; t += dt) Step(dt);
        }

        /// <summary>Sends a message to every live behaviour, e.g. OnApplicationPause.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (var mb in LiveBehaviours()) SendMessage(mb, message, args);
        }
    }
}
