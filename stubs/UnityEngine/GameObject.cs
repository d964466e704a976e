// Stand-in for UnityEngine.GameObject: not Unity's code. A game object holds its components; the
// host (EngineHost) runs their lifecycle. An object made while the host builds a prefab is an
// asset: outside the scene, never woken, only cloned.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the object's components in a list with its Transform first, and hands component
    /// creation, messages and activation changes to EngineHost, while Find and the tag searches
    /// scan EngineHost.SceneObjects and skip objects inactive in the hierarchy. Unlike Unity, which
    /// rejects tags not defined in its tag manager, setting a tag or searching by one accepts any
    /// string. CreatePrimitive always adds a SphereCollider, where Unity picks the collider by
    /// primitive type, for example a BoxCollider for a cube.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_isAsset;
        internal bool m_persistent;
        string m_tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            m_isAsset = EngineHost.BuildingAsset;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            EngineHost.Register(this);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        public string tag { get { return m_tag; } set { m_tag = value; } }
        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                Transform p = m_transform.parent;
                return m_activeSelf && (p == null || p.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            if (was != activeInHierarchy) EngineHost.ActivationChanged(this, !was);
        }

        public bool CompareTag(string tag) { return m_tag == tag; }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
                if (c is T && !c.m_destroyed) return (T)(object)c;
            return default(T);
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)EngineHost.AddComponent(this, typeof(T));
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            EngineHost.SendMessage(this, methodName, value, options);
        }

        /// A name with '/' is a path down the hierarchy; a leading '/' starts at a root.
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if (go.name != parts[0] || !go.activeInHierarchy) continue;
                if (name.StartsWith("/") && go.transform.parent != null) continue;
                Transform t = go.transform;
                for (int i = 1; i < parts.Length && t != null; i++) t = t.FindChild(parts[i]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] found = FindGameObjectsWithTag(tag);
            return found.Length > 0 ? found[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var found = new List<GameObject>();
            foreach (GameObject go in EngineHost.SceneObjects())
                if (go.m_tag == tag && go.activeInHierarchy) found.Add(go);
            return found.ToArray();
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            go.AddComponent<SphereCollider>();
            return go;
        }
    }
}
