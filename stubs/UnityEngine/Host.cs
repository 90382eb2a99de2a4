// A plain stand-in for the game engine's own part, which can't be had here: the scene, the frame loop and
// what the engine is told from outside (keys, touches, clicks, scenes, assets). It is no engine API.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

    public static class Host {
        public static readonly List<GameObject> scene = new List<GameObject>();
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static readonly List<Touch> touches = new List<Touch>();
        /// <summary>A click in GUI coordinates, for the next frame only.</summary>
        public static Vector2? click;
        /// <summary>The GUI calls of the last frame.</summary>
        public static readonly List<GUI.Call> guiCalls = new List<GUI.Call>();
        public static readonly List<string> sceneNames = new List<string>();
        public static string levelRequested;
        public static string level;
        public static bool quit;

        internal static readonly HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Scenes take build indexes in the order they are added.</summary>
        public static void AddScene(string name, Action build) {
            if (!builders.ContainsKey(name)) sceneNames.Add(name);
            builders[name] = build;
        }

        /// <summary>Registers an asset under a Resources path; a prefab leaves the scene.</summary>
        public static void Register(string path, Object asset) {
            assets[path] = asset;
            if (asset is GameObject go) Unlist(go);
        }

        static void Unlist(GameObject go) {
            scene.Remove(go);
            foreach (Transform child in go.transform.children) Unlist(child.gameObject);
        }

        public static void Open(string name) {
            EmptyScene();
            level = name;
            if (builders.TryGetValue(name, out Action build)) build();
        }

        /// <summary>Empties the scene and forgets the keys, touches, click and requests.</summary>
        public static void Reset() {
            EmptyScene();
            keys.Clear();
            lastKeys.Clear();
            touches.Clear();
            click = null;
            levelRequested = null;
            level = null;
            quit = false;
        }

        static void EmptyScene() {
            foreach (GameObject go in scene.ToArray()) Kill(go);
            scene.Clear();
            destroyQueue.Clear();
            guiCalls.Clear();
            Physics.Reset();
        }

        /// <summary>One frame: Start, FixedUpdate, physics, Update, LateUpdate, OnPreRender, OnGUI, destroys, level.</summary>
        public static void Frame() {
            bool started = true;
            while (started) {
                started = false;
                foreach (MonoBehaviour b in Behaviours()) {
                    if (b.started || !b.enabled) continue;
                    b.started = true;
                    started = true;
                    Call(b, "Start", null, false);
                }
            }
            // FixedUpdate and Physics.Step run exactly once per frame here, whereas Unity runs
            // FixedUpdate zero or more times per frame, depending on the time that has passed.
            Each("FixedUpdate");
            Physics.Step();
            Each("Update");
            Each("LateUpdate");
            foreach (MonoBehaviour b in Behaviours()) {
                if (b.started && b.enabled && b.GetComponent<Camera>() != null) Call(b, "OnPreRender", null, false);
            }
            guiCalls.Clear();
            // OnGUI runs once per frame here, while Unity calls it once per GUI event, several
            // times a frame.
            Each("OnGUI");
            foreach (Object o in destroyQueue.ToArray()) {
                if (o is GameObject go) Kill(go);
                else if (o is Component c && !c.destroyed) {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
            destroyQueue.Clear();
            lastKeys.Clear();
            lastKeys.UnionWith(keys);
            click = null;
            if (levelRequested != null) {
                string name = levelRequested;
                levelRequested = null;
                Open(name);
            }
        }

        static void Each(string method) {
            foreach (MonoBehaviour b in Behaviours()) {
                if (b.started && b.enabled && !b.destroyed) Call(b, method, null, false);
            }
        }

        static List<MonoBehaviour> Behaviours() {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in scene.ToArray()) {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components) if (c is MonoBehaviour b && !b.destroyed) list.Add(b);
            }
            return list;
        }

        static void Kill(GameObject go) {
            if (go.destroyed) return;
            go.destroyed = true;
            foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
            foreach (Component c in go.components) c.destroyed = true;
            go.transform.AttachTo(null);
            scene.Remove(go);
        }

        /// <summary>Calls the method on each script of the object, the overload picked by the argument.</summary>
        internal static void Send(GameObject go, string method, object value, bool hasValue) {
            // A script that lacks the method is skipped without any report; Unity's SendMessage
            // with default options logs an error when no component receives the message.
            foreach (Component c in go.components.ToArray()) {
                if (c is MonoBehaviour b && !b.destroyed) Call(b, method, value, hasValue);
            }
        }

        static void Call(MonoBehaviour b, string method, object value, bool hasValue) {
            MethodInfo m = null;
            if (hasValue) {
                m = Find(b.GetType(), method, 1);
                if (m != null && value != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(value)) m = null;
            }
            object[] args = m != null ? new[] { value } : null;
            if (m == null) m = Find(b.GetType(), method, 0);
            if (m == null) return;
            try {
                m.Invoke(b, args);
            }
            catch (TargetInvocationException e) {
                Console.Error.WriteLine(b.GetType().Name + "." + method + ": " + e.InnerException);
            }
        }

        static MethodInfo Find(Type type, string method, int parameters) {
            if (methods.TryGetValue((type, method, parameters), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType) {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (m.Name == method && m.GetParameters().Length == parameters) found = m;
                }
            }
            methods[(type, method, parameters)] = found;
            return found;
        }
    }
}
