// Stand-in for UnityEngine's object model (not the real engine): Object with Unity's null rules,
// GameObject, Component, Behaviour, MonoBehaviour and Transform with a real hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;
        int id = nextId++;
        string objectName;
        internal bool destroyed;

        // A component's name is its object's name, as in Unity.
        public string name
        {
            get { Component c = this as Component; return c != null && c.owner != null ? c.owner.name : objectName; }
            set { Component c = this as Component; if (c != null && c.owner != null) c.owner.name = value; else objectName = value; }
        }

        internal Object Copy()
        {
            Object o = (Object)MemberwiseClone();
            o.id = nextId++;
            return o;
        }

        public int GetInstanceID() { return id; }

        public static Object Instantiate(Object original) { return Engine.Instantiate(original); }

        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            if (go != null) { Engine.DestroyObject(go); return; }
            Component c = obj as Component;
            if (c != null && !(c is Transform)) { Engine.DestroyComponent(c); return; }
            // A Transform, and any object that is neither a GameObject nor another component, is
            // just flagged at once and then equals null; Unity refuses to destroy a Transform and
            // logs an error.
            obj.destroyed = true;
        }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && !this; }
        public override int GetHashCode() { return id; }
        /// <summary>
        /// Only the name is returned, while Unity's ToString adds the type in parentheses after it.
        /// </summary>
        public override string ToString() { return name; }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken;

        public Transform transform { get { return owner.transform; } }
        public GameObject gameObject { get { return owner; } }
        public Rigidbody rigidbody { get { return owner.GetComponent<Rigidbody>(); } }
        public Camera camera { get { return owner.GetComponent<Camera>(); } }
        public Light light { get { return owner.GetComponent<Light>(); } }
        public Animation animation { get { return owner.GetComponent<Animation>(); } }
        public Renderer renderer { get { return owner.GetComponent<Renderer>(); } }
        public GUIText guiText { get { return owner.GetComponent<GUIText>(); } }

        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public Component GetComponent(string type) { return owner.GetComponent(type); }
        public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
        public Component GetComponentInChildren(Type type) { return owner.GetComponentInChildren(type); }
        public T GetComponentInChildren<T>() where T : Component { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponents<T>() where T : Component { return owner.GetComponents<T>(); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        /// <summary>
        /// The setter only stores the flag and sends no message itself, whereas Unity calls
        /// OnEnable or OnDisable on the script at once.
        /// </summary>
        public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        readonly Transform ownTransform;
        bool isActive = true;
        int objectLayer;

        public GameObject() : this("New Game Object") { }

        internal void SetActiveQuietly(bool value) { isActive = value; }

        public GameObject(string name)
        {
            this.name = name;
            ownTransform = new Transform();
            ownTransform.owner = this;
            components.Add(ownTransform);
            Engine.Register(this);
        }

        public Transform transform { get { return ownTransform; } }
        public GameObject gameObject { get { return this; } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public bool active
        {
            get { return isActive; }
            set
            {
                isActive = value;
                // Clearing the flag affects this object only: children keep their own flags,
                // unlike Unity, where the children of an inactive object are inactive in the
                // hierarchy too.
                if (value) Engine.AwakeAll(this);
            }
        }

        public int layer { get { return objectLayer; } set { objectLayer = value; } }

        public void SetActive(bool value) { active = value; }

        public void SetActiveRecursively(bool value)
        {
            active = value;
            foreach (Transform child in ownTransform.children.ToArray()) child.gameObject.SetActiveRecursively(value);
        }

        public static GameObject Find(string name) { return Engine.Find(name); }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            c.owner = this;
            components.Add(c);
            if (isActive) Engine.AwakeAll(this);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            Type t = Engine.TypeByName(type);
            return t == null ? null : GetComponent(t);
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Component GetComponentInChildren(Type type)
        {
            Component c = isActive ? GetComponent(type) : null;
            if (c != null) return c;
            // Children are searched even when this object is inactive, whereas Unity skips
            // everything below an inactive object.
            foreach (Transform child in ownTransform.children)
            {
                c = child.gameObject.GetComponentInChildren(type);
                if (c != null) return c;
            }
            return null;
        }

        public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }

        public T[] GetComponents<T>() where T : Component
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
                if (c is T) list.Add((T)c);
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            // Components of inactive objects are included, unlike Unity's GetComponentsInChildren
            // without arguments, which leaves them out.
            List<T> list = new List<T>(GetComponents<T>());
            foreach (Transform child in ownTransform.children)
                list.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return list.ToArray();
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = new Vector3(1, 1, 1);

        internal Transform() { }

        internal void CopyLocal(Transform from, Transform newParent)
        {
            localPos = from.localPos;
            localRot = from.localRot;
            localScl = from.localScl;
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
        }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        Vector3 lossyScale
        {
            get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : parentTransform.rotation.Inverse() * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRot.eulerAngles; }
            set { localRot = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = LookRotation(value, Vector3.up); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            set { rotation = FromTo(Vector3.right, value) ; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = FromTo(Vector3.up, value); }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                // World position and rotation are kept, but the local scale stays as it was,
                // whereas Unity also adjusts the local scale to keep the world scale.
                position = p;
                rotation = r;
            }
        }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        public void Rotate(Vector3 axis, float angle)
        {
            localRot = localRot * Quaternion.AngleAxis(angle, axis);
        }

        public void Rotate(float x, float y, float z) { Rotate(x, y, z, Space.Self); }

        public void Rotate(float x, float y, float z, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(x, y, z);
            if (relativeTo == Space.Self) localRot = localRot * q;
            else rotation = q * rotation;
        }

        public void LookAt(Transform target)
        {
            rotation = LookRotation(target.position - position, Vector3.up);
        }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

        public Vector3 TransformPoint(Vector3 point)
        {
            // Scale is multiplied per axis along the chain and applied before the whole rotation,
            // so points under a rotated parent whose own parent is unevenly scaled can differ from
            // Unity's, which multiplies full matrices.
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 s = lossyScale;
            Vector3 p = rotation.Inverse() * (point - position);
            return new Vector3(s.x == 0 ? 0 : p.x / s.x, s.y == 0 ? 0 : p.y / s.y, s.z == 0 ? 0 : p.z / s.z);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                    if (c.gameObject.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Transform FindChild(string name) { return Find(name); }
        public Transform GetChild(int index) { return children[index]; }
        public int GetChildCount() { return children.Count; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        internal static Quaternion LookRotation(Vector3 forward, Vector3 up)
        {
            if (forward.sqrMagnitude < 1e-10f) return Quaternion.identity;
            forward = forward.normalized;
            float yaw = (float)Math.Atan2(forward.x, forward.z) * Mathf.Rad2Deg;
            float pitch = -(float)Math.Asin(Mathf.Clamp(forward.y, -1, 1)) * Mathf.Rad2Deg;
            return Quaternion.Euler(pitch, yaw, 0);
        }

        static Quaternion FromTo(Vector3 from, Vector3 to)
        {
            Vector3 axis = Vector3.Cross(from, to);
            float angle = Vector3.Angle(from, to);
            if (axis.sqrMagnitude < 1e-10f) axis = Math.Abs(from.x) < 0.9f ? Vector3.Cross(from, Vector3.right) : Vector3.Cross(from, Vector3.up);
            return Quaternion.AngleAxis(angle, axis);
        }
    }
}
