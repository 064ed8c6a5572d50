// Stand-in for the Unity engine: the frame loop, coroutines, 2D triggers, scene loading and the
// services the scripts call (time, input, logging, saved values, quitting).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    /// <summary>
    /// The host's handle on the engine: it hands in the Build Settings and runs the frames.
    /// </summary>
    public static class Engine {
        public const float frameTime = 1f / 60;

        /// <summary>
        /// The scenes in build order, each with the code that builds it.
        /// </summary>
        public static (string name, Action build)[] buildSettings = { };

        /// <summary>
        /// Set by Application.Quit; the host ends its loop.
        /// </summary>
        public static bool quit;

        /// <summary>
        /// True from a scene load until that scene's Start calls have run.
        /// </summary>
        public static bool fresh;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroying = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static Scene scene;
        internal static int sceneToLoad = -1;
        internal static int frame;
        internal static double clock;
        static float fixedClock;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static List<GameObject> Active() => objects.Where(o => o.activeInHierarchy).ToList();

        static List<Behaviour> Behaviours() => Active().SelectMany(o => o.components.OfType<Behaviour>()).ToList();

        public static void Frame() {
            frame++;
            // Every frame advances a fixed 1/60 s times timeScale, unlike Unity, where deltaTime
            // follows the real time the frame took. With timeScale 0, the clock and the fixed
            // steps stand still.
            Time.deltaTime = frameTime * Time.timeScale;
            clock += Time.deltaTime;
            foreach (Behaviour b in Behaviours().Where(b => !b.awake)) {
                b.awake = true;
                Send(b, "Awake");
                if (b.enabled) {
                    Send(b, "OnEnable");
                }
            }
            foreach (Behaviour b in Behaviours().Where(b => !b.started)) {
                if (b.enabled && b.gameObject.activeInHierarchy) {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            fresh = false;
            for (fixedClock += Time.deltaTime; fixedClock >= Time.fixedDeltaTime; fixedClock -= Time.fixedDeltaTime) {
                Call("FixedUpdate");
                Physics();
            }
            Call("Update");
            foreach (Coroutine c in coroutines.ToList()) {
                if (!c.done && c.frame != frame && clock >= c.resumeAt - 1e-4) {
                    c.Run();
                }
            }
            coroutines.RemoveAll(c => c.done);
            destroying.ToList().ForEach(Remove);
            destroying.Clear();
            if (sceneToLoad >= 0) {
                Load();
            }
            Input.down.Clear();
        }

        static void Call(string message) {
            foreach (Behaviour b in Behaviours()) {
                if (b.started && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) {
                    Send(b, message);
                }
            }
        }

        /// <summary>
        /// Calls a script's message by name; an exception is logged and the frame goes on.
        /// </summary>
        internal static void Send(Behaviour b, string message, params object[] args) {
            Type type = b.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method)) {
                method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                messages[(type, message)] = method;
            }
            try {
                method?.Invoke(b, args);
            }
            catch (TargetInvocationException e) {
                Log(e.InnerException, type.Name + "." + message);
            }
        }

        internal static void Log(Exception e, string where) {
            Console.Error.WriteLine($"{e.GetType().Name} in {where}: {e.Message}");
        }

        /// <summary>
        /// An object's active state in the hierarchy changed: OnEnable or OnDisable down its
        /// children, and coroutines stop on deactivation.
        /// </summary>
        internal static void Switch(GameObject o, bool on) {
            foreach (Behaviour b in o.components.OfType<Behaviour>().ToList()) {
                if (b.awake && b.enabled) {
                    Send(b, on ? "OnEnable" : "OnDisable");
                }
            }
            if (!on) {
                coroutines.FindAll(c => c.owner.gameObject == o).ForEach(c => c.done = true);
            }
            foreach (Transform child in o.transform.children.ToList()) {
                if (child.gameObject.activeSelf) {
                    Switch(child.gameObject, on);
                }
            }
        }

        /// <summary>
        /// No OnDestroy message is sent on removal, unlike Unity, which calls OnDestroy on the
        /// scripts of a destroyed object. Scripts here get at most OnDisable.
        /// </summary>
        static void Remove(GameObject o) {
            if (o.destroyed) {
                return;
            }
            if (o.activeInHierarchy) {
                Switch(o, false);
            }
            o.transform.parent?.children.Remove(o.transform);
            Forget(o);
        }

        static void Forget(GameObject o) {
            o.destroyed = o.transform.destroyed = true;
            objects.Remove(o);
            o.components.ForEach(c => c.destroyed = true);
            o.transform.children.ForEach(child => Forget(child.gameObject));
        }

        static void Load() {
            objects.Where(o => o.transform.parent is null).ToList().ForEach(Remove);
            coroutines.Clear();
            touching.Clear();
            scene = new Scene { name = buildSettings[sceneToLoad].name, buildIndex = sceneToLoad };
            sceneToLoad = -1;
            fresh = true;
            buildSettings[scene.buildIndex].build();
        }

        /// <summary>
        /// After each fixed step: trigger enter for pairs of circles that began to overlap, exit
        /// for pairs that stopped or lost a side, told to each side that is still active.
        /// </summary>
        static void Physics() {
            // Any two enabled circle colliders that overlap report triggers here, with no
            // Rigidbody2D or trigger setting needed. Unity also requires a Rigidbody2D on one side
            // and a trigger collider. Other collider types count as radius 0.
            List<Collider2D> all = Active().SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++) {
                for (int j = i + 1; j < all.Count; j++) {
                    if (((Vector2)(all[i].transform.position - all[j].transform.position)).magnitude < Radius(all[i]) + Radius(all[j])) {
                        now.Add((all[i], all[j]));
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in now.Except(touching).ToList()) {
                Tell(a, "OnTriggerEnter2D", b);
                Tell(b, "OnTriggerEnter2D", a);
            }
            foreach ((Collider2D a, Collider2D b) in touching.Except(now).ToList()) {
                Tell(a, "OnTriggerExit2D", b);
                Tell(b, "OnTriggerExit2D", a);
            }
            touching = now;
        }

        static float Radius(Collider2D c) => (c as CircleCollider2D)?.radius ?? 0;

        static void Tell(Collider2D to, string message, Collider2D other) {
            if (!to.destroyed && to.gameObject.activeInHierarchy) {
                to.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => Send(m, message, other));
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
            Coroutine c = new Coroutine { owner = owner, root = routine };
            c.stack.Push(routine);
            coroutines.Add(c);
            c.Run();
            return c;
        }
    }

    public class Coroutine {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal double resumeAt;
        internal int frame;
        internal bool done;

        /// <summary>
        /// Runs to the next yield: null waits a frame, WaitForSeconds waits scaled time and a
        /// yielded IEnumerator runs to its end first.
        /// </summary>
        internal void Run() {
            frame = Engine.frame;
            try {
                while (stack.Count > 0 && !done) {
                    IEnumerator top = stack.Peek();
                    if (!top.MoveNext()) {
                        stack.Pop();
                    }
                    else if (top.Current is IEnumerator nested) {
                        stack.Push(nested);
                    }
                    else {
                        resumeAt = Engine.clock + ((top.Current as WaitForSeconds)?.seconds ?? 0);
                        return;
                    }
                }
            }
            catch (Exception e) {
                Engine.Log(e, owner.GetType().Name + " coroutine");
            }
            done = true;
        }
    }

    public class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time {
        public static float timeScale = 1f;
        public static float deltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float time => (float)Engine.clock;
    }

    /// <summary>
    /// Only these keys exist here, while Unity's KeyCode has many more, so the host rejects any
    /// other key name.
    /// </summary>
    public enum KeyCode { A, D, S, W, J, K, L, Escape, LeftArrow, RightArrow, UpArrow, DownArrow }

    public static class Input {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>
        /// The host's part: a key down for the next frame only.
        /// </summary>
        public static void Press(KeyCode key) => down.Add(key);

        public static void Hold(KeyCode key) {
            held.Add(key);
            down.Add(key);
        }

        public static void Release(KeyCode key) => held.Remove(key);

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        static int Key(KeyCode key, KeyCode other) => held.Contains(key) || held.Contains(other) || down.Contains(key) || down.Contains(other) ? 1 : 0;

        public static float GetAxisRaw(string axisName) {
            // Any axis name other than Horizontal reads as the vertical keys, unlike Unity, which
            // throws for an axis missing from its input settings.
            return axisName == "Horizontal"
                ? Key(KeyCode.D, KeyCode.RightArrow) - Key(KeyCode.A, KeyCode.LeftArrow)
                : Key(KeyCode.W, KeyCode.UpArrow) - Key(KeyCode.S, KeyCode.DownArrow);
        }
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class PlayerPrefs {
        /// <summary>
        /// The file that keeps the values between runs, a line "key=value" each.
        /// </summary>
        public static string path = "PlayerPrefs.txt";

        /// <summary>
        /// Values live in a text file at a path relative to the working directory, rather than in
        /// Unity's per-platform store, and only ints are kept.
        /// </summary>
        static Dictionary<string, int> Read() {
            return File.Exists(path)
                ? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                : new Dictionary<string, int>();
        }

        public static int GetInt(string key) => Read().TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value) {
            Dictionary<string, int> all = Read();
            all[key] = value;
            File.WriteAllLines(path, all.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll() => File.Delete(path);
    }

    public static class Application {
        public static void Quit() => Engine.quit = true;
    }
}

namespace UnityEngine.SceneManagement {
    public struct Scene {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager {
        public static Scene GetActiveScene() => Engine.scene;

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Load(sceneBuildIndex, "#" + sceneBuildIndex);

        public static void LoadScene(string sceneName) {
            Load(Array.FindIndex(Engine.buildSettings, s => s.name == sceneName), "'" + sceneName + "'");
        }

        static void Load(int index, string scene) {
            if (index < 0 || index >= Engine.buildSettings.Length) {
                Debug.LogError($"Scene {scene} couldn't be loaded: it is not in the Build Settings");
                return;
            }
            Engine.sceneToLoad = index;
        }
    }
}
