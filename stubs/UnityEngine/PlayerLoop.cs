// Stand-in for Unity (UnityEngine), not Unity: the scene, the frame loop, messages, coroutines and
// scene switching. PlayerLoop itself is stand-in only: it runs frames of 1/60 s on request.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wakeAt;
            public bool endOfFrame;
            public int frame;
        }

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static string pendingScene;
        static bool inFrame;

        internal static void AddRoot(GameObject go)
        {
            if (!go.inScene) roots.Add(go);
            go.inScene = true;
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
            go.inScene = false;
        }

        internal static GameObject[] Roots() => roots.ToArray();

        internal static List<GameObject> AllObjects()
        {
            var all = new List<GameObject>();
            void Walk(Transform t)
            {
                all.Add(t.gameObject);
                foreach (var c in t.children) Walk(c);
            }
            foreach (var root in roots.ToList()) Walk(root.transform);
            return all;
        }

        static List<Behaviour> Behaviours() =>
            AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).ToList();

        public static void RegisterScene(string name, Action builder) => builders[name] = builder;

        internal static void LoadScene(string name)
        {
            if (inFrame) pendingScene = name;
            else Switch(name);
        }

        static void Switch(string name)
        {
            foreach (var go in roots.Where(r => !r.keep).ToList()) DestroyNow(go);
            Application.loadedLevelName = name;
            // A name that was never registered throws KeyNotFoundException here, while Unity logs
            // an error for an unknown scene.
            builders[name]();
        }

        static void DestroyNow(GameObject go)
        {
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            else RemoveRoot(go);
            void Mark(Transform t)
            {
                t.gameObject.destroyed = true;
                foreach (var c in t.children) Mark(c);
            }
            Mark(go.transform);
        }

        public static void Run(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds * 60); i < n; i++) Frame();
        }

        /// <summary>
        /// Physics steps once per rendered frame, and FixedUpdate, OnEnable, OnDisable and
        /// OnDestroy are never sent, although Unity sends each of them.
        /// </summary>
        public static void Frame()
        {
            inFrame = true;
            Time.frameCount++;
            List<Behaviour> fresh;
            while ((fresh = Behaviours().Where(b => !b.awoken).ToList()).Count > 0)
                foreach (var b in fresh)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
            foreach (var b in Behaviours().Where(b => b.awoken && !b.started && b.enabled))
            {
                b.started = true;
                Send(b, "Start");
            }
            Physics.Step();
            Broadcast("Update");
            StepRoutines(false);
            Broadcast("LateUpdate");
            StepRoutines(true);
            foreach (var obj in destroyQueue.ToList())
            {
                if (obj is GameObject go) DestroyNow(go);
                else if (obj is Component c) c.gameObject.components.Remove(c);
            }
            destroyQueue.Clear();
            inFrame = false;
            if (pendingScene != null)
            {
                var scene = pendingScene;
                pendingScene = null;
                Switch(scene);
            }
        }

        static void Broadcast(string message)
        {
            foreach (var b in Behaviours())
                if (b.started && b.enabled && b.gameObject.activeInHierarchy) Send(b, message);
        }

        // Messages are found by name on the class or a base class, public or not. An exception ends
        // only that call and is written to the console.
        internal static void Send(Behaviour target, string message, object arg = null)
        {
            var type = target.GetType();
            if (!messages.TryGetValue((type, message), out var method))
            {
                for (var t = type; method == null && t != null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message);
                messages[(type, message)] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }

        internal static void SendToObject(GameObject go, string message, object arg)
        {
            foreach (var b in go.components.OfType<Behaviour>().ToList()) Send(b, message, arg);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            if (Advance(routine)) routines.Add(routine);
        }

        static bool Advance(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return false;
            }
            r.frame = Time.frameCount;
            r.wakeAt = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            r.endOfFrame = r.body.Current is WaitForEndOfFrame;
            return true;
        }

        // Coroutines run while their owner is disabled and stop when its object is inactive or destroyed.
        static void StepRoutines(bool endOfFrame)
        {
            foreach (var r in routines.ToList())
            {
                if (!r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.endOfFrame == endOfFrame && (endOfFrame || r.frame != Time.frameCount)
                    && Time.time + 0.0001f >= r.wakeAt && !Advance(r))
                    routines.Remove(r);
            }
        }
    }

    public static class Time
    {
        public const float deltaTime = 1f / 60;
        internal static int frameCount;
        public static float time => frameCount * deltaTime;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
        public static void LoadLevel(string name) => PlayerLoop.LoadScene(name);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name => Application.loadedLevelName;
        /// <summary>
        /// Objects kept by DontDestroyOnLoad stay in this list, whereas Unity moves them to a
        /// separate scene and leaves them out.
        /// </summary>
        public GameObject[] GetRootGameObjects() => PlayerLoop.Roots();
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene();
    }
}
