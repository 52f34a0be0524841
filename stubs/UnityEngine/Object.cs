// Stand-in for the Unity engine: the scene graph of objects and their components, with Unity's
// activation order of Awake, OnEnable and OnDisable.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Object {
        public string name;

        /// <summary>
        /// Only a GameObject can be copied here: a component original makes o null and throws a
        /// NullReferenceException, while Unity copies that component's whole object and returns the
        /// matching component of the copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object {
            var o = original as GameObject;
            return Place(o, o.transform.position, o.transform.rotation, null) as T;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object {
            return Place(original as GameObject, position, rotation, parent) as T;
        }

        public static T FindObjectOfType<T>() where T : Object {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
        }

        static GameObject Place(GameObject original, Vector3 position, Quaternion rotation, Transform parent) {
            var copy = Copy(original, null);
            copy.name = original.name + "(Clone)";
            copy.transform.parent = parent;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.SetActive(original.activeSelf);
            return copy;
        }

        // Copies an object, its components with their field values and its children; the copy's root starts inactive.
        static GameObject Copy(GameObject original, Transform parent) {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.activeSelf = parent != null && original.activeSelf;
            copy.transform.Attach(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (var c in original.components.Where(c => !(c is Transform))) {
                var clone = c.Copy();
                clone.gameObject = copy;
                if (clone is MonoBehaviour b) b.awoken = b.started = false;
                copy.components.Add(clone);
            }
            foreach (var child in original.transform.children) Copy(child.gameObject, copy.transform);
            return copy;
        }
    }

    public class GameObject : Object {
        public string tag = "Untagged";
        public int layer;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) {
            if (value == activeSelf) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Activate(value);
        }

        internal void Activate(bool on) {
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) {
                if (on) {
                    Engine.Wake(b);
                } else {
                    if (b.enabled) Engine.Call(b, "OnDisable");
                    Engine.StopRoutines(b);
                }
            }
            foreach (var child in transform.children.ToList())
                if (child.gameObject.activeSelf) child.gameObject.Activate(on);
        }

        public T AddComponent<T>() where T : Component, new() {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour b) {
                Engine.Deserialize(b);
                if (activeInHierarchy) Engine.Wake(b);
            }
            return c;
        }

        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>() {
            return components.OfType<T>().ToArray();
        }

        /// <summary>Calls the named method on every script of an active object, as messages and physics contacts arrive.</summary>
        public void SendMessage(string methodName, object value) {
            if (!activeInHierarchy) return;
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, methodName, value);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>() {
            return gameObject.GetComponents<T>();
        }

        /// <summary>Searches this object, then its active children.</summary>
        public T GetComponentInChildren<T>() {
            var found = GetComponent<T>();
            if (found != null) return found;
            foreach (var child in transform.children.Where(c => c.gameObject.activeSelf)) {
                found = child.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        /// <summary>Searches this object, then its parents.</summary>
        public T GetComponentInParent<T>() {
            var found = GetComponent<T>();
            return found != null || transform.parent == null ? found : transform.parent.GetComponentInParent<T>();
        }

        /// <summary>
        /// This shallow copy takes every field, private ones too, so arrays, lists and references
        /// to the original's own objects stay shared; Unity copies serialized fields only and
        /// points references within the copied objects at the copies.
        /// </summary>
        internal Component Copy() {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component {
        /// <summary>
        /// A plain field here: setting it calls neither OnEnable nor OnDisable, as Unity's enabled
        /// property does on an active object.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, started;

        /// <summary>
        /// On an inactive object this quietly does nothing, while Unity logs an error.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) {
            Engine.StartRoutine(this, routine);
        }

        public void StopAllCoroutines() {
            Engine.StopRoutines(this);
        }
    }

    public class WaitForSeconds {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }
}
