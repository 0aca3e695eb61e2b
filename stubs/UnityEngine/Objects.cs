// Stand-in for the Unity engine: objects, game objects and components. Renders nothing and
// simulates no bodies; it keeps what it is given and runs the scripts' lifecycle (see Host).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name;
        public virtual string name { get { return _name; } set { _name = value; } }

        // The engine's null test: a destroyed object equals null and is false.
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (!a || !b) return !a && !b;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && !this; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static Object Instantiate(Object original)
        {
            return ((GameObject)original).Clone(null);
        }
        public static void Destroy(Object o)
        {
            if (!o) return;
            if (o is GameObject go) go.Kill();
            else { Component c = (Component)o; c.gameObject.comps.Remove(c); c.destroyed = true; }
        }
        public static void DestroyImmediate(Object o) { Destroy(o); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool inScene;
        bool active = true;
        public Transform transform;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            comps.Add(transform);
            inScene = true;
            Host.scene.Add(this);
        }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public void SetActive(bool value) { active = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            return c;
        }
        void Attach(Component c)
        {
            c.gameObject = this;
            comps.Add(c);
            if (c is MonoBehaviour mb) Host.pending.Add(mb);
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in comps) if (c is T t) return t;
            return null;
        }
        public T[] GetComponents<T>() where T : class
        {
            return comps.FindAll(c => c is T).ConvertAll(c => c as T).ToArray();
        }
        public T GetComponentInChildren<T>() where T : class
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : null;
        }
        public T[] GetComponentsInChildren<T>() where T : class
        {
            List<T> found = new List<T>();
            Collect(found);
            return found.ToArray();
        }
        void Collect<T>(List<T> found) where T : class
        {
            foreach (Component c in comps) if (c is T t) found.Add(t);
            foreach (Transform child in transform.children) child.gameObject.Collect(found);
        }

        // Calls the method of that name, private ones too, on each component of this object.
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in comps.ToArray())
            {
                MethodInfo m = Host.Method(c.GetType(), methodName);
                if (m != null && !c.destroyed) m.Invoke(c, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Host.scene) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.scene.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        internal void Kill()
        {
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Kill();
            if (transform.parent != null) transform.parent.children.Remove(transform);
            foreach (Component c in comps) c.destroyed = true;
            destroyed = true;
            Host.scene.Remove(this);
        }

        // Copies the object, its components' fields (arrays copied, references kept) and its children.
        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name);
            copy.tag = tag; copy.layer = layer; copy.active = active;
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component c in comps)
                if (!(c is Transform)) copy.Attach(c.Copy());
            foreach (Transform child in transform.children) child.gameObject.Clone(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }

        internal Component Copy()
        {
            Component c = (Component)MemberwiseClone();
            for (Type t = GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.GetValue(this) is Array a) f.SetValue(c, a.Clone());
            if (c is MonoBehaviour mb) { mb.awoken = false; mb.started = false; }
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class HideInInspector : Attribute { }
}
