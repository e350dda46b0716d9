// Stand-in for the Unity engine's player loop: the scene's roots, the MonoBehaviour messages,
// coroutines, invokes, scene loading and Resources, plus the click, drag, frame-step and show calls
// that the console player and the tests share. It is not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invoke { public MonoBehaviour owner; public string method; public float next, rate; }

        /// <summary>What each scene holds: the player's to say.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        /// <summary>Every error logged, exceptions from scripts included.</summary>
        public static readonly List<string> Errors = new List<string>();

        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invoke> invokes = new List<Invoke>();
        internal static readonly List<DG.Tweening.Tweener> tweens = new List<DG.Tweening.Tweener>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        static readonly List<(float at, Action action)> timers = new List<(float, Action)>();
        static (AsyncOperation op, string scene) loading;
        static int frame;
        internal static float unscaledTime;

        /// <summary>Starts anew, as a new run of the game would: no objects, timers or ad listeners.</summary>
        public static void Reset()
        {
            DestroyScene();
            destroyQueue.Clear();
            tweens.Clear();
            timers.Clear();
            loading = default;
            Errors.Clear();
            Time.timeScale = 1f;
            ChartboostSDK.Chartboost.Reset();
            Vungle.Reset();
        }

        /// <summary>Destroys the current scene and builds the named one.</summary>
        public static void LoadScene(string scene)
        {
            DestroyScene();
            Scenes[scene]();
        }

        static void DestroyScene()
        {
            foreach (Transform root in roots.ToList()) DestroyNow(root.gameObject);
        }

        /// <summary>Runs frames in real time for the given seconds.</summary>
        public static void Wait(double seconds)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            double last = 0;
            while (clock.Elapsed.TotalSeconds < seconds)
            {
                System.Threading.Thread.Sleep(15);
                double now = clock.Elapsed.TotalSeconds;
                Step((float)Math.Min(now - last, 0.333));
                last = now;
            }
        }

        /// <summary>One frame of dt seconds.</summary>
        public static void Step(float dt)
        {
            frame++;
            unscaledTime += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (!b.on || b.started || !b.enabled) continue;
                b.started = true;
                if (Call(b, "Start") is IEnumerator routine) StartCoroutine(b, routine);
            }
            // Only Update is sent each frame; the FixedUpdate and LateUpdate messages that Unity
            // also sends are never called here.
            foreach (MonoBehaviour b in behaviours.ToList())
                if (b.on && b.started && b.enabled) Call(b, "Update");
            foreach (Invoke i in invokes.ToList())
            {
                if (!invokes.Contains(i) || Time.time < i.next) continue;
                i.next += i.rate;
                Call(i.owner, i.method);
            }
            foreach (Coroutine c in coroutines.ToList())
                if (coroutines.Contains(c) && Ready(c)) Advance(c);
            foreach (DG.Tweening.Tweener t in tweens.ToList())
                Run(() => t.Update(t.unscaled ? dt : Time.deltaTime));
            tweens.RemoveAll(t => t.killed);
            foreach (var timer in timers.Where(t => t.at <= unscaledTime).ToList())
            {
                timers.Remove(timer);
                Run(timer.action);
            }
            if (loading.op != null)
            {
                AsyncOperation op = loading.op;
                // Progress climbs 0.3 a frame up to 0.9, so it reaches 0.9 after three frames
                // whatever the scene holds, unlike Unity, where it follows the real loading work.
                if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.3f);
                else if (op.allowSceneActivation)
                {
                    loading.op = null;
                    LoadScene(loading.scene);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
            EndOfFrame();
        }

        internal static AsyncOperation LoadAsync(string scene)
        {
            loading = (new AsyncOperation(), scene);
            return loading.op;
        }

        /// <summary>Runs an action on a later frame, on unscaled time.</summary>
        internal static void After(float seconds, Action action) => timers.Add((unscaledTime + Math.Max(seconds, 0.001f), action));

        static void EndOfFrame()
        {
            foreach (GameObject go in destroyQueue.ToList()) DestroyNow(go);
            destroyQueue.Clear();
        }

        static void DestroyNow(GameObject go)
        {
            go.SetActive(false);
            foreach (Transform t in Subtree(go.transform)) t.gameObject.destroyed = true;
            go.transform.SetParent(null, false);
            roots.Remove(go.transform);
            behaviours.RemoveAll(b => b.gameObject.destroyed);
        }

        internal static void AddRoot(GameObject go)
        {
            roots.Add(go.transform);
            SetLive(go, true);
            Refresh(go);
        }

        internal static void SetLive(GameObject go, bool live)
        {
            foreach (Transform t in Subtree(go.transform)) t.gameObject.live = live;
        }

        static IEnumerable<Transform> Subtree(Transform t) => new[] { t }.Concat(t.children.ToList().SelectMany(Subtree));

        internal static IEnumerable<Transform> AllActive() =>
            roots.ToList().SelectMany(Subtree).Where(t => t.gameObject.activeInHierarchy);

        /// <summary>Sends Awake, OnEnable and OnDisable where activation under go has changed.</summary>
        internal static void Refresh(GameObject go)
        {
            if (!go.live) return;
            foreach (MonoBehaviour b in Subtree(go.transform).SelectMany(t => t.gameObject.components).OfType<MonoBehaviour>().ToList())
            {
                bool active = b.gameObject.activeInHierarchy;
                if (active && !b.awoken)
                {
                    b.awoken = true;
                    behaviours.Add(b);
                    Call(b, "Awake");
                }
                bool on = active && b.enabled;
                if (on == b.on) continue;
                b.on = on;
                if (on) Call(b, "OnEnable");
                else
                {
                    coroutines.RemoveAll(c => c.owner == b);
                    invokes.RemoveAll(i => i.owner == b);
                    Call(b, "OnDisable");
                }
            }
        }

        static object Call(MonoBehaviour b, string method)
        {
            for (Type t = b.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                object result = null;
                Run(() => result = m.Invoke(b, null));
                return result;
            }
            return null;
        }

        /// <summary>An exception is logged and the frame goes on, as in the engine.</summary>
        static void Run(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogError((e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).ToString()); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static bool Ready(Coroutine c)
        {
            if (c.frame >= frame) return false;
            if (c.wait is WaitForSeconds) return Time.time >= c.until;
            if (c.wait is AsyncOperation op) return op.isDone;
            // Any other yielded value, a nested Coroutine or WaitForEndOfFrame included, resumes
            // on the next frame, whereas Unity waits for a nested coroutine to finish.
            return true;
        }

        static void Advance(Coroutine c)
        {
            bool more = false;
            Run(() => more = c.routine.MoveNext());
            if (!more) { coroutines.Remove(c); return; }
            c.wait = c.routine.Current;
            c.frame = frame;
            if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
        }

        /// <summary>Taps an active object: the nearest enabled Button on it or above it gets the click.</summary>
        public static bool Click(string path)
        {
            // Unlike Unity's event system, no raycast picks the target and only a Button counts,
            // so objects covering the path never block the tap and other click handlers below the
            // Button are passed over.
            Button button = Handler<Button>(Found(path)) as Button;
            if (button != null) Run(button.onClick.Invoke);
            EndOfFrame();
            return button != null;
        }

        /// <summary>Drags from one active object onto another, through the drag handlers above the first.</summary>
        public static bool Drag(string from, string onto)
        {
            GameObject a = Found(from), b = Found(onto);
            Component begin = Handler<IBeginDragHandler>(a), drag = Handler<IDragHandler>(a), end = Handler<IEndDragHandler>(a);
            // The three drag callbacks run back to back in this one call with no frame between,
            // where Unity spreads them over pointer-move frames; OnDrag is sent once, already over
            // the drop target.
            if (begin is IBeginDragHandler h1) Run(() => h1.OnBeginDrag(new PointerEventData { pointerEnter = a, position = ScreenPoint(a) }));
            if (drag is IDragHandler h2) Run(() => h2.OnDrag(new PointerEventData { pointerEnter = b, position = ScreenPoint(b) }));
            if (end is IEndDragHandler h3) Run(() => h3.OnEndDrag(new PointerEventData { pointerEnter = b, position = ScreenPoint(b) }));
            EndOfFrame();
            return begin != null;
        }

        static GameObject Found(string path) => GameObject.Find(path) ?? throw new ArgumentException("no active object " + path);

        static Component Handler<T>(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                foreach (Component c in t.gameObject.components)
                    if (c is T && (!(c is Behaviour b) || b.enabled)) return c;
            return null;
        }

        internal static Vector2 ScreenPoint(GameObject go)
        {
            Vector3 w = go.transform.WorldPosition();
            return new Vector2(w.x + Screen.width / 2f, w.y + Screen.height / 2f);
        }

        /// <summary>The active objects under a path (all roots without one), with their texts, pictures and sounds.</summary>
        public static string Show(string path = null)
        {
            var text = new StringBuilder();
            void Write(Transform t, int depth)
            {
                if (!t.gameObject.activeInHierarchy) return;
                text.Append(new string(' ', depth * 2)).Append(t.name);
                if (t.localPosition != Vector3.zero) text.Append($" pos={t.localPosition}");
                if (t.localScale != Vector3.one) text.Append($" scale={t.localScale}");
                if (t.localRotation.eulerAngles != Vector3.zero) text.Append($" rot={t.localRotation.eulerAngles}");
                foreach (Component c in t.gameObject.components)
                {
                    string off = c is Behaviour b && !b.enabled ? "(off)" : "";
                    if (c is Image i) text.Append($" Image{off}" + (i.sprite != null ? $"[{i.sprite.name}]" : "") + (i.fillAmount > 0 ? $" fill={i.fillAmount:0.##}" : ""));
                    if (c is Text x) text.Append($" Text\"{x.text}\"");
                    if (c is Button) text.Append($" Button{off}");
                    if (c is Slider s) text.Append($" Slider={s.value:0.##}");
                    if (c is AudioSource a && a.clip != null) text.Append($" Audio[{a.clip.name}]" + (a.isPlaying ? " playing" : "") + (a.mute ? " muted" : ""));
                }
                text.AppendLine();
                foreach (Transform child in t.children.ToList()) Write(child, depth + 1);
            }
            if (path == null) foreach (Transform root in roots.ToList()) Write(root, 0);
            else Write(Found(path).transform, 0);
            return text.ToString();
        }

        /// <summary>
        /// Reads a layout: one object a line, two spaces of indent a level, the name then its
        /// components by type name; a leading '-' makes the object inactive, a trailing '~' on a
        /// component makes it disabled.
        /// </summary>
        internal static GameObject ReadLayout(string file)
        {
            var stack = new List<GameObject>();
            foreach (string line in File.ReadAllLines(file).Where(l => l.Trim().Length > 0))
            {
                int depth = (line.Length - line.TrimStart(' ').Length) / 2;
                string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                var go = new GameObject(words[0].TrimStart('-'), false);
                go.SetActive(!words[0].StartsWith("-"));
                foreach (string word in words.Skip(1))
                {
                    Component c = go.AddComponent(ComponentType(word.TrimEnd('~')));
                    if (word.EndsWith("~")) ((Behaviour)c).enabled = false;
                }
                if (depth > 0) go.transform.SetParent(stack[depth - 1].transform, false);
                stack.RemoveRange(depth, stack.Count - depth);
                stack.Add(go);
            }
            return stack[0];
        }

        static Type ComponentType(string name) =>
            AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t))
            ?? throw new ArgumentException("no component type " + name);
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>
        /// A prefab from the layout file Resources/&lt;path&gt;.txt (null where there is none); any
        /// other asset is a blank placeholder named by its path.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T).Name + ":" + path;
            if (loaded.TryGetValue(key, out Object found)) return (T)found;
            Object asset;
            if (typeof(T) == typeof(GameObject))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
                if (!File.Exists(file)) return null;
                asset = Engine.ReadLayout(file);
            }
            else asset = (Object)Activator.CreateInstance(typeof(T));
            asset.name = asset.name ?? path;
            return (T)(loaded[key] = asset);
        }
    }
}
