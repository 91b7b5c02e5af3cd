// Stand-in for the engine API: the object model (objects, components, transforms, cloning),
// written for this project's scripts. Nothing is rendered or played.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    public class Object
    {
        private static int nextId;
        private readonly int id = ++nextId;
        internal bool destroyed;

        public string name { get; set; } = "";

        public int GetInstanceID()
        {
            return id;
        }

        // Like the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = x is null || x.destroyed;
            bool yNull = y is null || y.destroyed;
            if (xNull || yNull)
                return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return id;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Cloning.Instantiate(original, null, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Cloning.Instantiate(original, parent, position, rotation);
        }

        public static void Destroy(Object obj)
        {
            Runtime.QueueDestroy(obj);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken;
        internal bool started;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public bool CompareTag(string tag)
        {
            return owner.tag == tag;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting this only stores the flag in this stub; in Unity, turning a script off or on
        /// while its object is active also calls its OnDisable or OnEnable.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(System.Collections.IEnumerator routine)
        {
            return Runtime.StartCoroutine(this, routine);
        }

        public void StopCoroutine(System.Collections.IEnumerator routine)
        {
            Runtime.StopCoroutine(this, routine);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal int sceneIndex;
        private Transform ownTransform;

        public GameObject(string name) : this(name, typeof(Transform))
        {
        }

        internal GameObject(string name, Type transformType)
        {
            this.name = name;
            sceneIndex = Runtime.CurrentScene;
            Runtime.Register(this);
            ownTransform = (Transform)Cloning.Create(this, transformType);
        }

        public string tag { get; set; } = "Untagged";

        public Transform transform
        {
            get { return ownTransform; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = ownTransform; !(t is null); t = t.parentTransform)
                {
                    if (!t.owner.active)
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Only the flag is set here; Unity also runs OnEnable or OnDisable on the object's active
        /// scripts at once.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component
        {
            if (typeof(Transform).IsAssignableFrom(typeof(T)))
            {
                ownTransform = ownTransform.ReplaceWith(typeof(T));
                return (T)(Component)ownTransform;
            }
            Component c = Cloning.Create(this, typeof(T));
            Cloning.FillSerializedFields(c);
            return (T)c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                    return t;
            }
            return default;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                    found.Add(t);
            }
            return found.ToArray();
        }

        /// <summary>
        /// A tag that was never defined gives null in this stub, unlike Unity, which throws; an
        /// inactive object is skipped in both.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Runtime.Objects)
            {
                if (go.tag == tag && go.activeInHierarchy)
                    return go;
            }
            return null;
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        /// <summary>
        /// Stored as given, never combined with the parent's, and it turns nothing; in Unity this
        /// is the world rotation, made from the parent's and the local one.
        /// </summary>
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>
        /// Only the parent's position is added; Unity also applies the parent's rotation and scale,
        /// so under a parent scaled by 2 a local (1, 0, 0) lies 2 units off, not 1 as here.
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Transform parent
        {
            get { return parentTransform; }
        }

        /// <summary>
        /// Only direct children match, by exact name; Unity also takes a path such as "Arm/Hand"
        /// and follows it down.
        /// </summary>
        public Transform Find(string name)
        {
            foreach (Transform child in children)
            {
                if (child.owner.name == name)
                    return child;
            }
            return null;
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            if (!(parentTransform is null))
                parentTransform.children.Remove(this);
            parentTransform = parent;
            if (!(parent is null))
                parent.children.Add(this);
            if (worldPositionStays)
                position = world;
        }

        /// <summary>
        /// Adds the offset without turning it by the rotation; Unity's default moves along the
        /// object's own local axes.
        /// </summary>
        public void Translate(Vector3 translation)
        {
            localPosition = localPosition + translation;
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z));
        }

        internal Transform ReplaceWith(Type type)
        {
            Transform t = (Transform)Activator.CreateInstance(type, true);
            t.owner = owner;
            t.localPosition = localPosition;
            t.rotation = rotation;
            t.localScale = localScale;
            t.parentTransform = parentTransform;
            t.children = children;
            foreach (Transform child in children)
                child.parentTransform = t;
            if (!(parentTransform is null))
                parentTransform.children[parentTransform.children.IndexOf(this)] = t;
            owner.components[owner.components.IndexOf(this)] = t;
            destroyed = true;
            return t;
        }
    }

    public class RectTransform : Transform
    {
    }

    // What the engine's serializer does for the scripts: fill empty serialized fields and clone trees.
    internal static class Cloning
    {
        private static readonly Dictionary<Type, FieldInfo[]> serializedFields = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, FieldInfo[]> copiedFields = new Dictionary<Type, FieldInfo[]>();

        internal static Component Create(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = go;
            go.components.Add(c);
            return c;
        }

        // Plain classes marked [System.Serializable] outside the stand-in and the base library.
        internal static bool IsSerializableClass(Type t)
        {
            return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false)
                && t.Assembly != typeof(object).Assembly && t.Assembly != typeof(Cloning).Assembly;
        }

        // Serialized fields of a script or plain class, base class first; stand-in classes are left out.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (serializedFields.TryGetValue(type, out FieldInfo[] found))
                return found;
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t.Assembly != typeof(Cloning).Assembly; t = t.BaseType)
                chain.Insert(0, t);
            List<FieldInfo> fields = new List<FieldInfo>();
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        fields.Add(f);
                }
            }
            found = fields.ToArray();
            serializedFields[type] = found;
            return found;
        }

        // What a clone gets from its original: every field of stand-in components (below Component),
        // the serialized fields of scripts.
        private static FieldInfo[] CopiedFields(Type type)
        {
            if (copiedFields.TryGetValue(type, out FieldInfo[] found))
                return found;
            List<FieldInfo> fields = new List<FieldInfo>(SerializedFields(type));
            for (Type t = type; t != typeof(Component); t = t.BaseType)
            {
                if (t.Assembly != typeof(Cloning).Assembly)
                    continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly)
                        fields.Add(f);
                }
            }
            found = fields.ToArray();
            copiedFields[type] = found;
            return found;
        }

        internal static void FillSerializedFields(object target)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) == null)
                {
                    object value = NewEmpty(f.FieldType);
                    if (value != null)
                        f.SetValue(target, value);
                }
            }
        }

        private static object NewEmpty(Type type)
        {
            if (type == typeof(string))
                return "";
            if (type.IsArray)
                return Array.CreateInstance(type.GetElementType(), 0);
            if (typeof(UnityEvent).IsAssignableFrom(type))
                return Activator.CreateInstance(type);
            if (IsSerializableClass(type))
            {
                object value = Activator.CreateInstance(type, true);
                FillSerializedFields(value);
                return value;
            }
            return null;
        }

        internal static T Instantiate<T>(T original, Transform parent, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject root = original is Component component ? component.owner : (GameObject)(Object)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> originals = new List<Component>();
            GameObject copy = CloneTree(root, map, originals);
            foreach (Component from in originals)
            {
                Component to = (Component)map[from];
                foreach (FieldInfo f in CopiedFields(from.GetType()))
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
            copy.name = root.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject from, Dictionary<Object, Object> map, List<Component> originals)
        {
            GameObject to = new GameObject(from.name, from.transform.GetType());
            to.tag = from.tag;
            to.active = from.active;
            map[from] = to;
            map[from.transform] = to.transform;
            to.transform.localPosition = from.transform.localPosition;
            to.transform.rotation = from.transform.rotation;
            to.transform.localScale = from.transform.localScale;
            foreach (Component c in from.components)
            {
                if (c is Transform)
                    continue;
                map[c] = Create(to, c.GetType());
                originals.Add(c);
            }
            foreach (Transform child in from.transform.children)
            {
                GameObject childCopy = CloneTree(child.owner, map, originals);
                childCopy.transform.parentTransform = to.transform;
                to.transform.children.Add(childCopy.transform);
            }
            return to;
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null)
                return null;
            if (value is Object obj)
                return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
            if (value is UnityEvent unityEvent)
                return unityEvent.Copy();
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            Type type = value.GetType();
            if (IsSerializableClass(type))
            {
                object copy = Activator.CreateInstance(type, true);
                foreach (FieldInfo f in SerializedFields(type))
                    f.SetValue(copy, CopyValue(f.GetValue(value), map));
                return copy;
            }
            return value;
        }
    }
}
