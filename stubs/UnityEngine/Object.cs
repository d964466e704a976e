// Stand-in for UnityEngine.Object, ScriptableObject and the engine's attributes and small enums:
// not Unity's code. A destroyed object compares equal to null and is false as a bool, as in Unity.
using System;
using System.Xml.Serialization;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        readonly int m_id = ++s_nextId;
        string m_name;
        internal bool m_destroyed;

        [XmlIgnore]
        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_name; }
        internal virtual void SetName(string value) { m_name = value; }

        public int GetInstanceID() { return m_id; }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        public override int GetHashCode() { return m_id; }
        public override bool Equals(object other) { return (other == null || other is Object) && this == (Object)other; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static Object Instantiate(Object original) { return EngineHost.Clone(original, null, null); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return EngineHost.Clone(original, position, rotation);
        }

        public static void Destroy(Object obj) { EngineHost.Destroy(obj, false); }
        public static void DestroyImmediate(Object obj) { EngineHost.Destroy(obj, true); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.m_persistent = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] found = FindObjectsOfType(type);
            return found.Length > 0 ? found[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        /// Only objects active in the hierarchy; the array's element type is the asked type.
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new System.Collections.Generic.List<Object>();
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.m_components)
                    if (type.IsInstanceOfType(c) && !c.m_destroyed) found.Add(c);
            }
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
            return (Object[])result;
        }
    }

    /// <summary>
    /// Has no members here; Unity's ScriptableObject also offers CreateInstance.
    /// </summary>
    public class ScriptableObject : Object
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public enum Space
    {
        World = 0,
        Self = 1
    }

    /// <summary>
    /// Only Sphere is defined here; Unity's PrimitiveType also has Capsule, Cylinder, Cube, Plane
    /// and Quad.
    /// </summary>
    public enum PrimitiveType
    {
        Sphere = 0
    }
}
