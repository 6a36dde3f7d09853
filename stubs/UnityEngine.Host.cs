// Stand-in for the Unity engine: the host's side (scenes, frames, input, contacts, focus) and the static
// services the scripts call (Time, Input, Application, Debug, SceneManager).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    /// <summary>
    /// What the Unity player does around the scripts: it builds registered scenes, runs frames, feeds
    /// input and reports contacts. There is no rendering and no physics simulation.
    /// </summary>
    public static class Host {
        public static Action<string> Output = Console.WriteLine;
        public static readonly List<Exception> errors = new List<Exception>();
        public static bool quitRequested;
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static (AsyncOperation op, int index)? pendingLoad;

        /// <summary>Ends everything the engine holds, for a fresh start in the same process.</summary>
        public static void Reset() {
            foreach (GameObject go in Engine.roots.ToList()) Engine.Destroy(go);
            Engine.components.Clear();
            Engine.coroutines.Clear();
            scenes.Clear();
            errors.Clear();
            pendingLoad = null;
            quitRequested = false;
            Time.Reset();
            Input.EndFrame();
            Input.held.Clear();
            AudioListener.volume = 1;
            Random.InitState(0);
        }

        public static void RegisterScene(int index, Action build) => scenes[index] = build;

        /// <summary>Removes the old scene's objects, builds the new one, then wakes its objects in build order.</summary>
        public static void LoadScene(int index) {
            foreach (GameObject go in Engine.roots.Where(g => !g.keep).ToList()) Engine.Destroy(go);
            Engine.building = true;
            try {
                scenes[index]();
            } finally {
                Engine.building = false;
            }
            foreach (MonoBehaviour b in Engine.components.OfType<MonoBehaviour>().ToList()) Engine.SyncBehaviour(b);
        }

        internal static AsyncOperation LoadAsync(int index) {
            AsyncOperation op = new AsyncOperation();
            pendingLoad = (op, index);
            return op;
        }

        /// <summary>A prefab: kept out of the scene, never woken, only cloned.</summary>
        public static GameObject MakePrefab(GameObject go) {
            Engine.RemoveRoot(go);
            go.asset = true;
            return go;
        }

        public static void Frame(float dt = 1f / 60) {
            Time.Advance(dt);
            Engine.Frame();
            if (pendingLoad is (AsyncOperation op, int index)) {
                if (op.progress < 0.9f) {
                    op.progress = 0.9f;
                } else {
                    pendingLoad = null;
                    LoadScene(index);
                    op.progress = 1;
                    op.isDone = true;
                }
            }
            Input.EndFrame();
        }

        public static void Run(float seconds) {
            for (int i = 0; i < Mathf.RoundToInt(seconds * 60) && !quitRequested; i++) Frame();
        }

        public static IEnumerable<GameObject> Objects => Engine.Live();

        /// <summary>A live object by name, or by a path of names joined by "/".</summary>
        public static GameObject Find(string path) {
            string[] parts = path.Split(new[] { '/' }, 2);
            foreach (GameObject go in Engine.Live().Where(g => g.name == parts[0])) {
                Transform t = parts.Length == 1 ? go.transform : go.transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        /// <summary>Invokes a button's onClick, as a tap would, only while it is shown and interactable.</summary>
        public static bool Click(GameObject go) {
            UI.Button b = go.GetComponent<UI.Button>();
            if (b == null || !b.isActiveAndEnabled || !b.interactable || b.transform.lossyScale.x == 0 || b.transform.lossyScale.y == 0) return false;
            b.onClick.Invoke();
            return true;
        }

        /// <summary>Two objects touch: triggers if either collider is one, else a collision, on both sides.</summary>
        public static void Contact(GameObject a, GameObject b) {
            if (!a.activeInHierarchy || !b.activeInHierarchy) return;
            Collider2D ca = a.GetComponent<Collider2D>(), cb = b.GetComponent<Collider2D>();
            bool trigger = (ca != null && ca.isTrigger) || (cb != null && cb.isTrigger);
            Send(a, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? (object) cb : new Collision2D(cb, b));
            Send(b, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? (object) ca : new Collision2D(ca, a));
        }

        static void Send(GameObject go, string message, object arg) {
            foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToList())
                if (go.activeInHierarchy) Engine.Call(m, message, arg);
        }

        public static void Focus(bool hasFocus) => Engine.Broadcast("OnApplicationFocus", hasFocus);
        public static void Pause(bool paused) => Engine.Broadcast("OnApplicationPause", paused);
    }

    public static class Time {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float timeScale = 1;
        public static int frameCount { get; private set; }
        internal static void Advance(float dt) {
            deltaTime = dt * timeScale;
            time += deltaTime;
            frameCount++;
        }
        internal static void Reset() {
            deltaTime = time = 0;
            frameCount = 0;
            timeScale = 1;
        }
    }

    public enum KeyCode {
        None, Backspace, Tab, Return, Escape, Space, LeftArrow, RightArrow, UpArrow, DownArrow, Mouse0,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>The host sets the keys, touches, mouse position and acceleration for each frame.</summary>
    public static class Input {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();
        static readonly List<Touch> touches = new List<Touch>();
        public static Vector3 mousePosition;
        public static Vector3 acceleration;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(KeyCode key) => held.Contains(key) || down.Contains(key);
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];

        /// <summary>Host side: a key goes down in the next frame.</summary>
        public static void PressKey(KeyCode key) => down.Add(key);
        public static void HoldKey(KeyCode key, bool isHeld) { if (isHeld) held.Add(key); else held.Remove(key); }
        public static void AddTouch(Touch touch) => touches.Add(touch);
        internal static void EndFrame() {
            down.Clear();
            touches.Clear();
        }
    }

    public enum SystemLanguage { English, ChineseSimplified, ChineseTraditional, Unknown }

    public static class Application {
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static string persistentDataPath = "";
        public static void OpenURL(string url) => Host.Output("OpenURL " + url);
        public static void Quit() {
            Host.Output("Application.Quit");
            Host.quitRequested = true;
        }
    }

    public static class Debug {
        public static void Log(object message) => Host.Output(message?.ToString());
        public static void LogError(object message) => Host.Output("Error: " + message);
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Host.LoadAsync(sceneBuildIndex);
    }
}

namespace UnityEngine {
    public class AsyncOperation : YieldInstruction {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}
