// Stand-in for the Unity player loop: life-cycle messages, frames, Invoke, coroutines, scenes, prefabs,
// Instantiate/Destroy, pointer messages and 2D triggers. The host (player/) drives it frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation { public MonoBehaviour target; public string method; public float due; }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        static List<(Object obj, float due)> doomed = new List<(Object, float)>();
        static HashSet<(int, int)> contacts = new HashSet<(int, int)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool loading;
        static float fixedTime;
        static Collider2D pressed;
        internal static AsyncOperation sceneLoad;
        internal static string sceneToLoad;

        /// <summary>The scenes the project's layout builds, by name.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        /// <summary>The project's assets that Resources.Load gives by name.</summary>
        public static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        /// <summary>Where log lines go (Debug, sounds, URLs, ads, analytics).</summary>
        public static Action<string> log = Console.WriteLine;
        public static bool quit;

        internal static IEnumerable<GameObject> Live() => objects.ToArray().Where(g => !g.destroyed && !g.isPrefab);

        /// <summary>Forgets every object and all timers, as a fresh start of the app.</summary>
        public static void Reset()
        {
            foreach (var g in objects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            objects.Clear(); invokes.Clear(); routines.Clear(); doomed.Clear(); contacts.Clear();
            scenes.Clear(); resources.Clear();
            quit = false; pressed = null; sceneLoad = null; fixedTime = 0;
            Time.Reset(); Input.Reset(); PlayerPrefs.Load();
            Holoville.HOTween.HOTween.tweens.Clear();
            GooglePlayGames.PlayGamesPlatform.Reset();
            Advertisements.Advertisement.isInitialized = false;
            Advertisements.Advertisement.result = Advertisements.ShowResult.Finished;
            Microphone.recording = null;
        }

        /// <summary>Marks a built object as a prefab: outside the scene, never updated.</summary>
        public static GameObject Prefab(GameObject go) { go.isPrefab = true; return go; }

        public static void LoadScene(string name)
        {
            foreach (var g in Live().Where(g => g.transform.parent == null && !g.persistent)) Kill(g);
            loading = true;
            try { scenes[name](); }
            finally { loading = false; }
            foreach (var g in Live().Where(g => g.transform.parent == null).ToList()) Wake(g);
        }

        internal static MethodInfo Method(Type type, string name, int args = 0)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name)] = m;
        }

        internal static void Call(Object target, string name, params object[] args)
        {
            var m = target ? Method(target.GetType(), name, args.Length) : null;
            if (m != null) Guard(() => m.Invoke(target, args));
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
        }

        static void Send(GameObject g, string name, params object[] args)
        {
            foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray()) Call(mb, name, args);
        }

        internal static void Wake(GameObject g)
        {
            if (loading || !g.activeInHierarchy) return;
            foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
                if (mb.enabled && !mb.onEnabled && g.activeInHierarchy) Enable(mb, true);
            }
            foreach (var c in g.transform.children.ToArray()) Wake(c.gameObject);
        }

        static void Sleep(GameObject g)
        {
            foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray())
                if (mb.onEnabled) Enable(mb, false);
            routines.RemoveAll(r => r.owner.gameObject == g);
            foreach (var c in g.transform.children.ToArray())
                if (c.gameObject.activeSelf) Sleep(c.gameObject);
        }

        internal static void Enable(MonoBehaviour mb, bool on)
        {
            if (on && !mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.onEnabled == on || loading) return;
            mb.onEnabled = on;
            Call(mb, on ? "OnEnable" : "OnDisable");
        }

        internal static void Changed(GameObject g, bool wasActive)
        {
            if (!wasActive && g.activeInHierarchy) Wake(g);
            else if (wasActive && !g.activeInHierarchy) Sleep(g);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj) doomed.Add((obj, Time.time + t));
        }

        static void Kill(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject g)
            {
                foreach (var c in g.transform.children.ToArray()) Kill(c.gameObject);
                if (g.activeInHierarchy) Sleep(g);
                foreach (var mb in g.components.OfType<MonoBehaviour>().Where(m => m.awoken)) Call(mb, "OnDestroy");
                g.transform.parent?.children.Remove(g.transform);
                foreach (var c in g.components) c.destroyed = true;
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb && mb.onEnabled) Enable(mb, false);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        internal static T Instantiate<T>(T original, Transform parent, Vector3? position, bool stays) where T : Object
        {
            var source = (original as Component)?.gameObject ?? original as GameObject;
            var map = new Dictionary<Object, Object>();
            var clone = CloneTree(source, map);
            foreach (var c in map.Values.OfType<Component>()) Remap(c, map);
            if (parent != null) clone.transform.SetParent(parent, stays);
            if (position.HasValue) { clone.transform.position = position.Value; clone.transform.eulerAngles = Vector3.zero; }
            Wake(clone);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var g = new GameObject(true) { name = source.name, tag = source.tag, activeSelfFlag = source.activeSelfFlag };
            map[source] = g;
            foreach (var c in source.components)
            {
                var copy = (Component)c.Copy();
                if (copy is MonoBehaviour mb) mb.awoken = mb.started = mb.onEnabled = false;
                if (copy is Transform t) { t.children = new List<Transform>(); t.parentTransform = null; }
                g.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children)
            {
                var ct = CloneTree(child.gameObject, map).transform;
                ct.parentTransform = g.transform;
                g.transform.children.Add(ct);
            }
            return g;
        }

        static readonly Type[] engineTypes = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        /// <summary>
        /// Fields of the clones that point into the source tree, whether directly, in an array of
        /// reference type or in a UnityEvent, are pointed at the matching clones. A List field is
        /// left untouched, whereas Unity also remaps references inside serialized lists.
        /// </summary>
        static void Remap(object target, Dictionary<Object, Object> map)
        {
            for (var t = target.GetType(); t != null && !engineTypes.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(target);
                    if (v is Object o && map.TryGetValue(o, out var m)) f.SetValue(target, m);
                    else if (v is Array a && !f.FieldType.GetElementType().IsValueType)
                    {
                        var copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out var me)) copy.SetValue(me, i);
                        f.SetValue(target, copy);
                    }
                    else if (v is UnityEventBase ev) f.SetValue(target, ev.Clone(map));
                }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            routines.Add(co);
            Step(co);
            return co;
        }

        /// <summary>
        /// Among yielded values that are not enumerators, only WaitForSeconds and WaitForEndOfFrame
        /// hold a coroutine back. A yielded Coroutine lets its caller resume on the next frame,
        /// whereas Unity waits for that coroutine to finish.
        /// </summary>
        static bool Waiting(object wait, bool endOfFrame) => wait switch
        {
            WaitForSeconds w => Time.time < w.until,
            WaitForEndOfFrame _ => !endOfFrame,
            _ => false
        };

        static void Step(Coroutine co, bool endOfFrame = false)
        {
            if (!co.owner || !co.owner.gameObject.activeInHierarchy) { routines.Remove(co); return; }
            if (Waiting(co.wait, endOfFrame) || !endOfFrame && co.stepped == Time.frameCount || endOfFrame && !(co.wait is WaitForEndOfFrame)) return;
            while (co.stack.Count > 0)
            {
                var it = co.stack.Peek();
                bool more = false;
                Guard(() => more = it.MoveNext());
                if (!more) { co.stack.Pop(); continue; }
                if (it.Current is IEnumerator inner) { co.stack.Push(inner); continue; }
                co.wait = it.Current;
                co.stepped = Time.frameCount;
                if (co.wait is WaitForSeconds w) w.until = Time.time + w.seconds;
                return;
            }
            routines.Remove(co);
        }

        static IEnumerable<MonoBehaviour> Running() => Object.FindObjectsOfType<MonoBehaviour>().Where(m => m.onEnabled).ToList();

        /// <summary>
        /// The pressed collider is the enabled one whose 2D bounds hold the pointer, with the
        /// smallest transform z chosen first, not the one a camera raycast would hit as in Unity.
        /// </summary>
        static Collider2D ColliderAt(Vector3 p) =>
            Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && c.bounds.Contains2D(p)).OrderBy(c => c.transform.position.z).FirstOrDefault();

        /// <summary>Runs one frame of 1/60 s: scene loading, fixed steps, pointer messages, Start/Update,
        /// Invoke, coroutines, tweens and delayed destruction.</summary>
        public static void Frame()
        {
            Time.Advance(1f / 60f);
            Reap();
            if (sceneLoad != null && !sceneLoad.isDone)
            {
                sceneLoad.progress = Mathf.Min(0.9f, sceneLoad.progress + 0.1f);
                // Every load takes eleven frames whatever the scene holds, unlike Unity, where the
                // time depends on the load. Progress rises by 0.1 a frame up to 0.9, and on the
                // eleventh frame frames passes 10, the scene loads and progress jumps to 1.
                if (++sceneLoad.frames > 10) { LoadScene(sceneToLoad); sceneLoad.progress = 1; sceneLoad.isDone = true; }
            }

            foreach (var mb in Running()) if (!mb.started && mb.onEnabled) { mb.started = true; Call(mb, "Start"); }
            fixedTime += Time.deltaTime;
            float dt = Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (var mb in Running()) if (mb.onEnabled && mb.started) Call(mb, "FixedUpdate");
                Physics();
            }
            Time.deltaTime = dt;

            if (Input.down[0]) { pressed = ColliderAt(Input.World); if (pressed) Send(pressed.gameObject, "OnMouseDown"); }
            if (Input.held[0] && pressed && pressed.gameObject.activeInHierarchy) Send(pressed.gameObject, "OnMouseDrag");
            if (Input.up[0] && pressed) { var p = pressed; pressed = null; Send(p.gameObject, "OnMouseUp"); }

            var running = Running();
            foreach (var mb in running) if (!mb.started && mb.onEnabled) { mb.started = true; Call(mb, "Start"); }
            foreach (var mb in running) if (mb.onEnabled && mb.started) Call(mb, "Update");

            foreach (var i in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(i);
                Call(i.target, i.method);
            }
            foreach (var co in routines.ToList()) Step(co);
            Holoville.HOTween.HOTween.Update();
            foreach (var co in routines.ToList()) Step(co, true);
            Reap();
            Input.EndFrame();
        }

        /// <summary>Destroys what is due; what the host's input destroyed between frames goes first.</summary>
        static void Reap()
        {
            foreach (var d in doomed.Where(d => d.due <= Time.time).ToList()) { doomed.Remove(d); Kill(d.obj); }
        }

        /// <summary>
        /// Bodies only fall by gravity and move by their velocity, and nothing stops them on
        /// contact. Every overlapping pair of enabled colliders on different objects sends
        /// OnTriggerEnter2D to both, even without a trigger or Rigidbody2D, which Unity requires.
        /// OnTriggerStay2D and OnTriggerExit2D are never sent, and a pair enters again only after a
        /// step without overlap.
        /// </summary>
        static void Physics()
        {
            var colliders = Object.FindObjectsOfType<Component>();
            foreach (var body in colliders.OfType<Rigidbody2D>())
            {
                if (!body.isKinematic) body.velocity += Vector2.down * 9.81f * body.gravityScale * Time.fixedDeltaTime;
                body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
            }
            var active = colliders.OfType<Collider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(int, int)>();
            for (int i = 0; i < active.Count; i++)
                for (int j = i + 1; j < active.Count; j++)
                {
                    Collider2D a = active[i], b = active[j];
                    if (a.gameObject == b.gameObject || !a.bounds.Intersects2D(b.bounds)) continue;
                    now.Add((a.id, b.id));
                    if (contacts.Contains((a.id, b.id))) continue;
                    Send(a.gameObject, "OnTriggerEnter2D", b);
                    Send(b.gameObject, "OnTriggerEnter2D", a);
                }
            contacts = now;
        }
    }

    public class YieldInstruction { }
    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int stepped = -1;
    }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds, until;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public class AsyncOperation : CustomYieldInstruction
    {
        internal int frames;
        public float progress;
        public bool isDone;
        public override bool keepWaiting => !isDone;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.sceneToLoad = sceneName;
            return Engine.sceneLoad = new AsyncOperation();
        }
        /// <summary>
        /// Loads at once, inside the caller's frame, whereas Unity's SceneManager.LoadScene
        /// completes the load on the next frame.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
    }
}
