// Stand-in for the Unity engine (the host-driven frame loop, lifecycle calls, coroutines, Invoke, Destroy, scene loads,
// visibility messages).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // Built-in components that advance with game time (animations, sounds, particles).
    internal interface ITicking { void Tick(float deltaTime); }

    public static class EngineHost
    {
        public static float FrameTime { get; set; } = 1f / 30f;
        public static string DataPath { get; set; } = Path.Combine(Path.GetTempPath(), "town-data");
        public static event Action<string> SceneLoaded;
        /// <summary>Whether the game runs in the editor (Application.isEditor); a new world is a player run.</summary>
        public static bool IsEditor { get; set; }

        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Behaviour> tickers = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float due, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object obj, float due)> pendingDestroy = new List<(Object, float)>();
        static readonly HashSet<MonoBehaviour> seen = new HashSet<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static (string name, LoadSceneMode mode, AsyncOperation op)? pendingLoad;
        internal static float levelLoadTime;
        static Scene? buildingScene;
        static float fixedTime;
        const float Eps = 1e-4f;

        public static void RegisterScene(string name, Action build)
        {
            int i = scenes.FindIndex(s => s.name == name);
            if (i >= 0) scenes[i] = (name, build); else scenes.Add((name, build));
        }

        public static void Touch(int fingerId, TouchPhase phase, Vector2 screenPosition) => Input.Queue(fingerId, phase, screenPosition);
        /// <summary>Presses (down) or releases a key; the change shows in the next frame.</summary>
        public static void Key(KeyCode key, bool down) => Input.QueueKey(key, down);
        public static void Tap(Vector2 screenPosition)
        {
            Touch(0, TouchPhase.Began, screenPosition);
            Touch(0, TouchPhase.Ended, screenPosition);
        }
        public static void Drag(Vector2 from, Vector2 to, int steps = 10)
        {
            Touch(0, TouchPhase.Began, from);
            for (int i = 1; i <= steps; i++) Touch(0, TouchPhase.Moved, Vector2.Lerp(from, to, (float)i / steps));
            Touch(0, TouchPhase.Ended, to);
        }

        /// <summary>
        /// Game time here moves only when the host calls Advance or Step, by a fixed FrameTime per
        /// frame. In Unity, deltaTime comes from elapsed real time. Advance always runs at least
        /// one frame, even for zero seconds.
        /// </summary>
        public static void Advance(float seconds) => Step(Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - Eps)));

        public static void Step(int frames = 1)
        {
            for (int f = 0; f < frames; f++)
            {
                Time.unscaledDeltaTime = FrameTime;
                Time.deltaTime = FrameTime * Time.timeScale;
                Time.unscaledTime += FrameTime;
                Time.time += Time.deltaTime;
                Time.frameCount++;
                Input.NextFrame();

                for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime - Eps; fixedTime -= Time.fixedDeltaTime)
                    ForEachRunning(b => Call(b, "FixedUpdate"));
                ForEachRunning(b => Call(b, "Update"));
                foreach (Behaviour t in tickers.ToList()) if (t.enabledCalled) ((ITicking)t).Tick(Time.deltaTime);
                ResumeCoroutines(false);
                RunInvokes();
                ForEachRunning(b => Call(b, "LateUpdate"));
                // Rendering draws nothing; the scripts on each enabled camera hear that it rendered.
                foreach (Camera c in Camera.allCameras)
                    foreach (MonoBehaviour b in c.GetComponents<MonoBehaviour>()) if (b.enabledCalled) Call(b, "OnPostRender");
                // A renderer coming into or going out of the cameras' view tells the scripts beside it.
                foreach (MonoBehaviour b in behaviours.ToList())
                {
                    Renderer r;
                    if (b.destroyed || FindMethod(b.GetType(), "OnBecameVisible") == null && FindMethod(b.GetType(), "OnBecameInvisible") == null
                        || (r = b.GetComponent<Renderer>()) == null || r.isVisible == seen.Contains(b)) continue;
                    if (!seen.Add(b)) seen.Remove(b);
                    Call(b, seen.Contains(b) ? "OnBecameVisible" : "OnBecameInvisible");
                }
                ResumeCoroutines(true);

                foreach (var d in pendingDestroy.Where(d => d.due <= Time.time + Eps).ToList())
                {
                    pendingDestroy.Remove(d);
                    DestroyNow(d.obj);
                }
                behaviours.RemoveAll(b => b.destroyed);
                tickers.RemoveAll(b => b.destroyed);
                coroutines.RemoveAll(c => c.done);
                if (pendingLoad.HasValue && pendingLoad.Value.op.allowSceneActivation) LoadPendingScene();
            }
        }

        // Runs a message on every enabled behaviour of an active object, giving each its Start first.
        static void ForEachRunning(Action<MonoBehaviour> message)
        {
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (b.destroyed || !b.enabledCalled) continue;
                if (!b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                    if (b.destroyed || !b.enabledCalled) continue;
                }
                message(b);
            }
        }

        public static void Reset()
        {
            foreach (GameObject g in sceneObjects.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
            sceneObjects.Clear();
            behaviours.Clear();
            tickers.Clear();
            coroutines.Clear();
            invokes.Clear();
            seen.Clear();
            pendingDestroy.Clear();
            scenes.Clear();
            pendingLoad = null;
            SceneManager.Clear();
            Input.Clear();
            IsEditor = false;
            Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = levelLoadTime = fixedTime = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Resources.Clear();
            RemoteSettings.Clear();
            Screen.width = 1920;
            Screen.height = 1080;
            PlayerPrefs.Load();
        }

        internal static void Register(GameObject go)
        {
            if (!go.inScene) { go.inScene = true; sceneObjects.Add(go); go.sceneField = buildingScene ?? SceneManager.GetActiveScene(); }
            foreach (Transform c in go.transform.children) Register(c.gameObject);
        }
        internal static int RootIndex(Transform t) => sceneObjects.Where(g => g.transform.parent == null).ToList().IndexOf(t.gameObject);

        internal static void Awoken(Behaviour b)
        {
            if (b is MonoBehaviour mb && b.go.inScene) behaviours.Add(mb);
            if (b is ITicking && b.go.inScene) tickers.Add(b);
            Call(b, "Awake");
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        /// <summary>The app gains or loses focus (OnApplicationFocus), or is paused and resumed (OnApplicationPause).</summary>
        public static void Focus(bool focus)
        {
            foreach (MonoBehaviour b in behaviours.ToList()) if (!b.destroyed) CallMessage(b, "OnApplicationFocus", focus);
        }
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in behaviours.ToList()) if (!b.destroyed) CallMessage(b, "OnApplicationPause", paused);
        }

        internal static void Call(Object target, string name) => CallMessage(target, name, null);
        internal static void Broadcast(string name)
        {
            foreach (MonoBehaviour b in behaviours.ToList()) if (!b.destroyed) Call(b, name);
        }
        internal static void CallMessage(Object target, string name, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null) return;
            try
            {
                object r = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        // Coroutines: each keeps a stack of nested enumerators and the instruction it waits on.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Run(co);
            return co;
        }

        static void Run(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waiting = y;
                co.frame = Time.frameCount;
                co.waitUntil = y is WaitForSeconds w ? Time.time + w.seconds : 0;
                return;
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done) continue;
                if (co.owner.destroyed) { co.done = true; continue; }
                object w = co.waiting;
                // Yielding null, or any other value not tested here, waits one frame and resumes
                // after Update. Nothing here resumes after FixedUpdate, which Unity does for
                // WaitForFixedUpdate.
                bool ready = endOfFrame ? w is WaitForEndOfFrame
                    : Time.frameCount > co.frame && (w is WaitForSeconds ? Time.time >= co.waitUntil - Eps
                        : w is Coroutine c ? c.done
                        : w is AsyncOperation op ? op.isDone
                        : !(w is WaitForEndOfFrame));
                if (ready) Run(co);
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, object key)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == owner && (co == key || co.routine == key || key is string s && co.routine.GetType().Name.Contains("<" + s + ">")))
                    co.done = true;
        }
        internal static void StopCoroutinesOf(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines) if (co.owner == owner) co.done = true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat) => invokes.Add((owner, method, Time.time + time, repeat));
        internal static void CancelInvoke(MonoBehaviour owner, string method) => invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour owner, string method) => invokes.Any(i => i.owner == owner && (method == null || i.method == method));
        static void RunInvokes()
        {
            foreach (var inv in invokes.ToList())
            {
                if (inv.due > Time.time + Eps || !invokes.Remove(inv)) continue;
                if (inv.owner.destroyed) continue;
                if (inv.repeat > 0) invokes.Add((inv.owner, inv.method, inv.due + inv.repeat, inv.repeat));
                Call(inv.owner, inv.method);
            }
        }

        // Destruction.
        internal static void ScheduleDestroy(Object obj, float delay) => pendingDestroy.Add((obj, Time.time + delay));

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go) DestroyTree(go);
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component.");
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.go.components.Remove(c);
            }
            else
            {
                Call(obj, "OnDisable");
                Call(obj, "OnDestroy");
                obj.destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            if (go.destroyed) return;
            go.transform.parentField?.children.Remove(go.transform);
            go.transform.parentField = null;
            var all = new List<GameObject>();
            Collect(go, all);
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToList()) if (c is Behaviour b && b.enabledCalled) b.SetEnabledState(false);
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToList()) DestroyComponent(c);
            foreach (GameObject g in all)
            {
                g.destroyed = true;
                if (g.inScene) { g.inScene = false; sceneObjects.Remove(g); }
            }
        }
        static void Collect(GameObject g, List<GameObject> all)
        {
            all.Add(g);
            foreach (Transform c in g.transform.children) Collect(c.gameObject, all);
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is Behaviour b)
            {
                if (b.enabledCalled) b.SetEnabledState(false);
                if (b.awoken) Call(b, "OnDestroy");
            }
            c.destroyed = true;
            if (c is MonoBehaviour m) { StopCoroutinesOf(m); CancelInvoke(m, null); }
        }

        // Scene loading: destroys the current scene (except DontDestroyOnLoad roots), then runs the scene's builder.
        static void LoadPendingScene()
        {
            var (name, mode, op) = pendingLoad.Value;
            pendingLoad = null;
            int index = scenes.FindIndex(s => s.name == name);
            if (index < 0)
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (mode == LoadSceneMode.Single)
                foreach (GameObject g in sceneObjects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(g);
            Scene scene = SceneManager.Loaded(name, index, mode);
            levelLoadTime = Time.time;
            buildingScene = scene;
            try { scenes[index].build?.Invoke(); }
            finally { buildingScene = null; }
            Console.WriteLine("[scene] " + name);
            op.Complete();
            SceneManager.FireLoaded(scene, mode);
            SceneLoaded?.Invoke(name);
        }
    }
}
