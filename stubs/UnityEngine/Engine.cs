// Stand-in for the Unity engine: the host's side, Unity's player loop and scene list, which a
// console host or a test calls to build a scene's objects and run its frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
    public static class Engine {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static string[] scenes = new string[0];
        internal static int activeScene;
        internal static string pendingScene;
        static int frame;
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        class Routine {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
            public int lastFrame;
        }

        /// <summary>Starts the game as a launch does: the build's scene list, its first scene active and empty, time at zero.</summary>
        public static void Launch(params string[] sceneNames) {
            Unload();
            scenes = sceneNames;
            activeScene = 0;
            pendingScene = null;
            frame = 0;
            Time.time = Time.deltaTime = 0;
        }

        /// <summary>Runs one frame in Unity's order: pending scene change, Start, FixedUpdate, body moves, Update, coroutines.</summary>
        public static void Step(float seconds) {
            if (pendingScene != null) {
                Unload();
                activeScene = Array.IndexOf(scenes, pendingScene);
                pendingScene = null;
            }
            frame++;
            Time.deltaTime = seconds;
            Time.time += seconds;
            foreach (var b in Running().Where(b => !b.started)) {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in Running().Where(b => b.started)) Call(b, "FixedUpdate");
            foreach (var body in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody2D>()).ToList()) {
                body.transform.position += (Vector3)body.velocity * seconds;
                body.transform.Rotate(0, 0, body.angularVelocity * seconds);
            }
            foreach (var b in Running().Where(b => b.started)) Call(b, "Update");
            foreach (var r in routines.ToList())
                if (routines.Contains(r) && r.lastFrame < frame && Time.time >= r.resumeAt) Advance(r);
        }

        /// <summary>Sets a component's serialized field by name, as a scene file does; private and base-class fields too.</summary>
        public static void Set(Component component, string field, object value) {
            for (var t = component.GetType(); t != null; t = t.BaseType) {
                var f = t.GetField(field, Declared);
                if (f != null) {
                    f.SetValue(component, value);
                    return;
                }
            }
            throw new MissingFieldException(component.GetType().Name, field);
        }

        /// <summary>A contact with another object, as the physics engine reports it.</summary>
        public static Collision2D Collision(GameObject other, params Vector2[] points) {
            return new Collision2D { gameObject = other, contacts = points.Select(p => new ContactPoint2D { point = p }).ToArray() };
        }

        // The enabled scripts of active objects, checked again as each one is reached.
        static IEnumerable<MonoBehaviour> Running() {
            return objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList()
                .Where(b => b.enabled && b.gameObject.activeInHierarchy);
        }

        static void Unload() {
            foreach (var o in objects.ToList())
                if (o.transform.parent == null && o.activeInHierarchy) o.Activate(false);
            objects.Clear();
            routines.Clear();
        }

        // Calls a message by name, private ones and those of base classes included, as Unity does.
        internal static void Call(MonoBehaviour target, string name, object arg = null) {
            var key = (target.GetType(), name);
            if (!messages.TryGetValue(key, out var method)) {
                for (var t = key.Item1; t != typeof(MonoBehaviour) && method == null; t = t.BaseType)
                    method = t.GetMethods(Declared).FirstOrDefault(m => m.Name == name);
                messages[key] = method;
            }
            if (method == null) return;
            try {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { arg });
            } catch (TargetInvocationException e) {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static void Wake(MonoBehaviour b) {
            if (!b.awoken) {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled) Call(b, "OnEnable");
        }

        // A scene gives null serialized arrays, lists and [Serializable] classes empty instances.
        internal static void Deserialize(MonoBehaviour b) {
            for (var t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(Declared)) {
                    var type = f.FieldType;
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(b) != null) continue;
                    if (type.IsArray) f.SetValue(b, Array.CreateInstance(type.GetElementType(), 0));
                    else if (type.IsDefined(typeof(SerializableAttribute), false) && type.IsClass && type != typeof(string) && !typeof(Object).IsAssignableFrom(type))
                        f.SetValue(b, Activator.CreateInstance(type));
                }
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body) {
            if (!owner.gameObject.activeInHierarchy) return;
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Advance(r);
        }

        internal static void StopRoutines(MonoBehaviour owner) {
            routines.RemoveAll(r => r.owner == owner);
        }

        static void Advance(Routine r) {
            if (!r.body.MoveNext()) {
                routines.Remove(r);
                return;
            }
            r.lastFrame = frame;
            r.resumeAt = r.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }
    }
}
