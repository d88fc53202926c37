// Stand-in for the Unity engine's object model: Object, GameObject, Component, MonoBehaviour,
// Transform. Only the members that src/ and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Dead(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public override bool Equals(object o) { return o is Object && this == (Object)o; }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>Builds a fresh copy of a prefab that Resources.Load gave; its Awakes run before this returns.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be copied here. A component throws an InvalidCastException,
            // where Unity clones its object and returns the copy's component. A scene object that
            // has no make throws ArgumentException, where Unity clones it.
            var prefab = (GameObject)original;
            if (Dead(prefab) || prefab.make == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            return Engine.Build(() =>
            {
                GameObject g = prefab.make();
                g.transform.position = position;
                g.transform.rotation = rotation;
                return g;
            });
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            var g = obj as GameObject;
            // A component, or anything else that is not a GameObject, is ignored here without a
            // word, unlike Unity, which removes the component from its object.
            if (Dead(g)) return;
            if (t > 0f) Engine.After(t, () => Destroy(g));
            else Engine.doomed.Add(g);
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            // Only components are searched, so asking for GameObject gives an empty array, unlike
            // Unity, which returns the active game objects.
            return Engine.Cached(type, () => Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c)).ToArray());
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal Func<GameObject> make;   // set on the templates that Resources.Load gives
        bool active = true;
        public string tag = "Untagged";
        public Transform transform;

        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool inWorld)
        {
            this.name = name;
            transform = new Transform { gameObject = this, name = name };
            components.Add(transform);
            if (inWorld) Engine.objects.Add(this);
            Engine.version++;
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.version++;
            Engine.Print(path + (value ? " shown" : " hidden"));
            // Showing an object only sends Awake to components not yet woken, and hiding it sends
            // nothing. Unity also calls OnEnable and OnDisable when an object is shown or hidden.
            if (value) foreach (Component c in GetComponentsInChildren<Component>()) c.Wake();
        }

        public string path { get { return transform.parent == null ? name : transform.parent.gameObject.path + "/" + name; } }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            c.gameObject = this;
            // The name is copied once, so renaming the object later leaves the component's name
            // unchanged, unlike Unity, where a component's name is always its object's name.
            c.name = name;
            components.Add(c);
            Engine.version++;
            if (Engine.pending != null) Engine.pending.Add(c);
            else c.Wake();
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        /// <summary>This object and its active children, depth first.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Walk(this, g => found.AddRange(g.components.OfType<T>()));
            return found.ToArray();
        }
        static void Walk(GameObject g, Action<GameObject> act)
        {
            if (!g.activeInHierarchy) return;
            act(g);
            foreach (Transform c in g.transform.children.ToArray()) Walk(c.gameObject, act);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, new object[0]); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, new[] { value }); }
        internal void SendMessage(string methodName, object[] args)
        {
            if (!Engine.Send(this, methodName, args, false))
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>"A/B/C" walks down from a root named A; a plain name finds the first active object so named, roots first.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            var level = Engine.Live().Where(g => g.transform.parent == null).ToList();
            if (parts.Length > 1)
            {
                GameObject g = level.FirstOrDefault(r => r.name == parts[0] && r.activeInHierarchy);
                for (int i = 1; i < parts.Length && g != null; i++)
                    g = g.transform.children.Select(t => t.gameObject).FirstOrDefault(c => c.name == parts[i] && c.activeInHierarchy);
                return g;
            }
            while (level.Count > 0)
            {
                GameObject g = level.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
                if (g != null) return g;
                level = level.SelectMany(o => o.transform.children.Select(t => t.gameObject)).ToList();
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public bool enabled = true;
        internal bool awoken, started;

        public Transform transform { get { return gameObject.transform; } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }

        internal void Wake()
        {
            if (awoken || !gameObject.activeInHierarchy) return;
            awoken = true;
            Engine.Call(this, "Awake");
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
        public void StopCoroutine(IEnumerator routine) { Engine.routines.RemoveAll(r => r.it == routine); }
        public void Invoke(string methodName, float time)
        {
            Engine.After(time, () =>
            {
                if (!destroyed && !Engine.Call(this, methodName))
                    Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
            });
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal List<Transform> children = new List<Transform>();
        Transform _parent;

        /// <summary>Setting the parent keeps the world pose.</summary>
        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                if (_parent != null) _parent.children.Remove(this);
                _parent = value;
                Engine.version++;
                if (value != null) value.children.Add(this);
                position = p;
                rotation = r;
                localScale = value == null ? s : Vector3.Scale(s, Vector3.Inverse(value.lossyScale));
            }
        }

        public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 InverseTransformPoint(Vector3 p) { return Vector3.Scale(Vector3.Inverse(lossyScale), Quaternion.Inverse(rotation) * (p - position)); }
        public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
    }
}
