// The host's part of the engine stand-in (not a Unity type, not Unity's code): what the Unity player
// does for the game. It resets the world, builds what a scene or a prefab would hold, steps frames
// (starts, fixed steps with physics, Update, invokes, coroutines, LateUpdate, deferred destroys,
// level loads), registers Resources and sets input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class EngineHost
    {
        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_pendingStart = new List<MonoBehaviour>();
        static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<Object> s_toDestroy = new List<Object>();
        static readonly Dictionary<string, Object> s_resources = new Dictionary<string, Object>();
        static readonly Dictionary<Type, Messages> s_messages = new Dictionary<Type, Messages>();
        static int s_buildDepth;
        static int s_assetDepth;
        static double s_fixedAccumulator;
        static string s_pendingLevel;

        /// Scene builders by level name: Application.LoadLevel runs the one registered, if any.
        public static readonly Dictionary<string, Action> Levels = new Dictionary<string, Action>();
        /// Every level loaded since the reset, in order.
        public static readonly List<string> LoadedLevels = new List<string>();
        /// Errors logged and exceptions thrown by the game's callbacks (which the host logs and survives).
        public static readonly List<string> Errors = new List<string>();
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested { get; private set; }
        public static int FrameCount { get; private set; }

        public static string LoadedLevel { get { return LoadedLevels.Count > 0 ? LoadedLevels[LoadedLevels.Count - 1] : null; } }

        internal static bool BuildingAsset { get { return s_assetDepth > 0; } }

        public static void Reset()
        {
            foreach (GameObject go in s_objects) MarkDestroyed(go);
            s_objects.Clear();
            s_behaviours.Clear();
            s_pendingStart.Clear();
            s_invokes.Clear();
            s_coroutines.Clear();
            s_toDestroy.Clear();
            s_resources.Clear();
            Levels.Clear();
            LoadedLevels.Clear();
            Errors.Clear();
            OpenedUrls.Clear();
            s_buildDepth = s_assetDepth = 0;
            s_fixedAccumulator = 0;
            s_pendingLevel = null;
            QuitRequested = false;
            FrameCount = 0;
            Time.Reset();
            Input.Reset();
            Physics.Reset();
            Application.Reset();
            PlayerPrefs.Reset();
            AudioListener.volume = 1;
            Random.Seed(0);
        }

        public static void Seed(int seed) { Random.Seed(seed); }

        public static string PersistentDataPath { set { Application.s_persistentDataPath = value; } }
        public static string StreamingAssetsPath { set { Application.s_streamingAssetsPath = value; } }
        public static RuntimePlatform Platform { set { Application.s_platform = value; } }

        /// Builds a scene's objects: their Awake and OnEnable wait until the whole build is done.
        public static void Build(Action build)
        {
            int first = s_objects.Count;
            s_buildDepth++;
            try
            {
                build();
            }
            finally
            {
                s_buildDepth--;
            }
            if (s_buildDepth > 0) return;
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (!mb.m_awoken && !mb.m_destroyed && mb.gameObject.activeInHierarchy) Wake(mb);
            foreach (GameObject go in s_objects.GetRange(first, s_objects.Count - first))
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_components) PlayOnAwake(c);
        }

        /// Builds a prefab: an asset outside the scene that is never woken and only cloned.
        public static GameObject Prefab(string name, Action<GameObject> fill)
        {
            s_assetDepth++;
            try
            {
                var go = new GameObject(name);
                if (fill != null) fill(go);
                return go;
            }
            finally
            {
                s_assetDepth--;
            }
        }

        public static void RegisterResource(string path, Object asset) { s_resources[path] = asset; }

        /// Sets a field as the inspector would, private [SerializeField] ones too; returns the target.
        public static T SetField<T>(this T target, string field, object value)
        {
            FieldOf(target.GetType(), field).SetValue(target, value);
            return target;
        }

        /// Reads a field, private ones too.
        public static TValue GetField<TValue>(this object target, string field)
        {
            return (TValue)FieldOf(target.GetType(), field).GetValue(target);
        }

        static FieldInfo FieldOf(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            throw new MissingFieldException(type.Name, name);
        }

        internal static Object LoadResource(string path, Type type)
        {
            Object asset;
            // A path never registered gives a new blank asset here, where Unity's Resources.Load
            // gives null for a path with no asset.
            if (!s_resources.TryGetValue(path, out asset))
            {
                // Missing art: a blank placeholder of the asked type, kept for the next load.
                if (typeof(Component).IsAssignableFrom(type) || type == typeof(Object) || type == typeof(GameObject))
                {
                    asset = Prefab(path.Substring(path.LastIndexOf('/') + 1), null);
                }
                else
                {
                    asset = (Object)Activator.CreateInstance(type, true);
                    asset.name = path;
                }
                s_resources[path] = asset;
            }
            var go = asset as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(type))
            {
                // A prefab that lacks the asked component gets one added here, where Unity's
                // Resources.Load with a component type gives null.
                return go.GetComponent(type) ?? AddComponent(go, type);
            }
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        /// The key is down during the next frame only.
        public static void PressKey(KeyCode key) { Input.s_keysDown.Add(key); }

        /// The touches seen from the next frame on, until they are set again.
        public static void SetTouches(params Touch[] touches) { Input.s_touches = touches; }

        public static Touch Touch(Vector2 position, TouchPhase phase) { return new Touch(position, phase); }

        public static void Run(float seconds, float dt = 0.02f)
        {
            int frames = (int)Math.Round(seconds / dt);
            for (int i = 0; i < frames; i++) Step(dt);
        }

        public static void Step(float dt = 0.02f)
        {
            FrameCount++;
            Time.s_realtime += dt;
            double scaled = (double)dt * Time.timeScale;
            Time.s_time += scaled;
            RunStarts();
            s_fixedAccumulator += scaled;
            // This loop has no upper bound: one long dt runs as many fixed steps as fit into it.
            // Unity caps the catch-up with Time.maximumDeltaTime.
            while (s_fixedAccumulator >= Time.fixedDeltaTime - 1e-7)
            {
                s_fixedAccumulator -= Time.fixedDeltaTime;
                Time.s_deltaTime = Time.fixedDeltaTime;
                foreach (MonoBehaviour mb in s_behaviours.ToArray())
                    if (Running(mb)) Call(mb, Of(mb).FixedUpdate);
                Physics.Simulate(Time.fixedDeltaTime);
                RunStarts();
            }
            Time.s_deltaTime = (float)scaled;
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (Running(mb)) Call(mb, Of(mb).Update);
            RunInvokes();
            RunCoroutines();
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (Running(mb)) Call(mb, Of(mb).LateUpdate);
            ProcessDestroys();
            Input.s_keysDown.Clear();
            if (s_pendingLevel != null) LoadPendingLevel();
        }

        static bool Running(MonoBehaviour mb) { return mb.m_started && !mb.m_destroyed && mb.isActiveAndEnabled; }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in s_pendingStart.ToArray())
            {
                if (mb.m_destroyed) { s_pendingStart.Remove(mb); continue; }
                if (!mb.isActiveAndEnabled || mb.m_started) continue;
                s_pendingStart.Remove(mb);
                mb.m_started = true;
                var routine = Call(mb, Of(mb).Start) as IEnumerator;
                if (routine != null) StartCoroutine(mb, routine);
            }
        }

        // ---- objects and components ----

        internal static void Register(GameObject go)
        {
            if (!go.m_isAsset) s_objects.Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in s_objects.ToArray())
                if (!go.m_destroyed) yield return go;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (go.GetComponent(req.m_Type0) == null) AddComponent(go, req.m_Type0);
            if (type == typeof(Transform)) return go.transform;
            if (type == typeof(RectTransform)) return MakeRectTransform(go);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = go;
            go.m_components.Add(c);
            var mb = c as MonoBehaviour;
            if (mb != null && !go.m_isAsset) s_behaviours.Add(mb);
            if (s_buildDepth == 0 && !go.m_isAsset && go.activeInHierarchy)
            {
                if (mb != null) Wake(mb);
                else PlayOnAwake(c);
            }
            return c;
        }

        static RectTransform MakeRectTransform(GameObject go)
        {
            var rt = go.transform as RectTransform;
            if (rt != null) return rt;
            Transform old = go.transform;
            rt = new RectTransform();
            rt.m_gameObject = go;
            rt.localPosition = old.localPosition;
            rt.localRotation = old.localRotation;
            rt.localScale = old.localScale;
            rt.m_parent = old.m_parent;
            if (old.m_parent != null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = rt;
            foreach (Transform child in old.m_children)
            {
                child.m_parent = rt;
                rt.m_children.Add(child);
            }
            go.m_transform = rt;
            go.m_components[0] = rt;
            old.m_destroyed = true;
            return rt;
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                s_pendingStart.Add(mb);
                Call(mb, Of(mb).Awake);
            }
            if (mb.m_enabled && !mb.m_onEnableCalled && !mb.m_destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.m_onEnableCalled = true;
                Call(mb, Of(mb).OnEnable);
            }
        }

        /// A sound or particle system that plays when its object comes on.
        static void PlayOnAwake(Component c)
        {
            var source = c as AudioSource;
            if (source != null) source.Activated();
            var particles = c as ParticleSystem;
            if (particles != null) particles.Activated();
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.m_onEnableCalled) return;
            mb.m_onEnableCalled = false;
            Call(mb, Of(mb).OnDisable);
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (go.m_isAsset || go.m_destroyed) return;
            foreach (Component c in go.m_components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (active && s_buildDepth == 0 && go.activeInHierarchy) PlayOnAwake(c);
                if (mb == null || mb.m_destroyed) continue;
                if (!active)
                {
                    Disable(mb);
                    foreach (Coroutine co in s_coroutines)
                        if (co.m_owner == mb) co.m_done = true;
                }
                else if (s_buildDepth == 0 && go.activeInHierarchy)
                {
                    Wake(mb);
                }
            }
            foreach (Transform child in go.transform.m_children.ToArray())
                if (child.gameObject.m_activeSelf) ActivationChanged(child.gameObject, active);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            var mb = b as MonoBehaviour;
            if (mb == null || !mb.m_awoken || mb.m_destroyed || !mb.gameObject.activeInHierarchy) return;
            if (mb.m_enabled) Wake(mb);
            else Disable(mb);
        }

        // ---- destroy ----

        internal static void Destroy(Object obj, bool immediate)
        {
            if (obj == null) return;
            if (immediate) DestroyNow(obj);
            else if (!s_toDestroy.Contains(obj)) s_toDestroy.Add(obj);
        }

        static void ProcessDestroys()
        {
            while (s_toDestroy.Count > 0)
            {
                Object[] batch = s_toDestroy.ToArray();
                s_toDestroy.Clear();
                foreach (Object obj in batch) DestroyNow(obj);
            }
            s_objects.RemoveAll(go => go.m_destroyed);
            s_behaviours.RemoveAll(mb => mb.m_destroyed);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            var go = obj as GameObject;
            var c = obj as Component;
            if (go != null)
            {
                DestroyTree(go);
                if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
                go.transform.m_parent = null;
            }
            else if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (c != null)
            {
                DestroyComponent(c);
                c.m_gameObject.m_components.Remove(c);
            }
            else
            {
                obj.m_destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            // A parent's scripts get OnDestroy before its children go, and its transform last: a child
            // it detaches there stays.
            foreach (Component c in go.m_components.ToArray()) if (!(c is Transform)) DestroyComponent(c);
            foreach (Transform child in go.transform.m_children.ToArray()) DestroyTree(child.gameObject);
            DestroyComponent(go.transform);
            go.m_destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null && !mb.m_destroyed)
            {
                Disable(mb);
                if (mb.m_awoken) Call(mb, Of(mb).OnDestroy);
            }
            c.m_destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Component c in go.m_components) c.m_destroyed = true;
            go.m_destroyed = true;
        }

        // ---- levels and quit ----

        internal static void LoadLevel(string name) { s_pendingLevel = name; }

        static void LoadPendingLevel()
        {
            string level = s_pendingLevel;
            s_pendingLevel = null;
            foreach (GameObject go in s_objects.ToArray())
                if (!go.m_destroyed && go.transform.m_parent == null && !go.m_persistent) DestroyNow(go);
            ProcessDestroys();
            LoadedLevels.Add(level);
            Action build;
            if (Levels.TryGetValue(level, out build)) Build(build);
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (mb.m_awoken && !mb.m_destroyed && mb.isActiveAndEnabled) Call(mb, Of(mb).OnLevelWasLoaded);
        }

        internal static void Quit()
        {
            QuitRequested = true;
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (mb.m_awoken && !mb.m_destroyed) Call(mb, Of(mb).OnApplicationQuit);
        }

        // ---- clone ----

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            var go = original as GameObject;
            var comp = original as Component;
            if (go == null && comp == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<object, object>(), typeof(Object));
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = go ?? comp.gameObject;
            var map = new Dictionary<object, object>();
            var pairs = new List<Component[]>();
            GameObject clone = CloneTree(source, map, pairs);
            clone.name = source.name + "(Clone)";
            foreach (Component[] pair in pairs) CopyComponent(pair[0], pair[1], map);
            clone.transform.position = position ?? source.transform.position;
            clone.transform.rotation = rotation ?? source.transform.rotation;
            clone.transform.localScale = source.transform.lossyScale;
            if (!clone.m_isAsset)
            {
                foreach (Component[] pair in pairs)
                {
                    var mb = pair[1] as MonoBehaviour;
                    if (mb != null) s_behaviours.Add(mb);
                }
                if (s_buildDepth == 0)
                {
                    foreach (Component[] pair in pairs)
                    {
                        var mb = pair[1] as MonoBehaviour;
                        if (pair[1].m_destroyed || !pair[1].gameObject.activeInHierarchy) continue;
                        if (mb != null) Wake(mb);
                        else PlayOnAwake(pair[1]);
                    }
                }
            }
            return go != null ? clone : (Object)map[comp];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<Component[]> pairs)
        {
            var clone = new GameObject(source.name);
            map[source] = clone;
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.m_activeSelf = source.m_activeSelf;
            if (source.transform is RectTransform) MakeRectTransform(clone);
            map[source.transform] = clone.transform;
            pairs.Add(new Component[] { source.transform, clone.transform });
            foreach (Component c in source.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_gameObject = clone;
                clone.m_components.Add(copy);
                map[c] = copy;
                pairs.Add(new Component[] { c, copy });
            }
            foreach (Transform child in source.transform.m_children)
            {
                GameObject childClone = CloneTree(child.gameObject, map, pairs);
                childClone.transform.m_parent = clone.transform;
                clone.transform.m_children.Add(childClone.transform);
            }
            return clone;
        }

        static void CopyComponent(Component source, Component copy, Dictionary<object, object> map)
        {
            var t = source as Transform;
            if (t != null)
            {
                var ct = (Transform)copy;
                ct.localPosition = t.localPosition;
                ct.localRotation = t.localRotation;
                ct.localScale = t.localScale;
                var rt = t as RectTransform;
                if (rt != null) ((RectTransform)ct).sizeDelta = rt.sizeDelta;
                return;
            }
            var b = source as Behaviour;
            if (b != null) ((Behaviour)copy).m_enabled = b.m_enabled;
            CopyFields(source, copy, map, typeof(Behaviour));
        }

        /// Copies what Unity serializes: public fields and [SerializeField] ones, of serializable types,
        /// with references into the cloned hierarchy pointed at their clones.
        static void CopyFields(object source, object copy, Dictionary<object, object> map, Type stopAt)
        {
            for (Type t = source.GetType(); t != null && t != stopAt && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour) || t == typeof(Behaviour)) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (!Serializable(f.FieldType)) continue;
                    f.SetValue(copy, CopyValue(f.GetValue(source), map));
                }
            }
        }

        static bool Serializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
            // Arrays of arrays and lists of lists count as serializable here and are copied. Unity
            // does not serialize nested arrays or lists.
            if (type.IsArray) return Serializable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(type.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(type) || type.Assembly == typeof(object).Assembly || type.IsGenericType) return false;
            return type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            object mapped;
            if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
            var array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            var list = value as IList;
            if (list != null)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            object obj = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, obj, map, typeof(object));
            return obj;
        }

        // ---- messages ----

        internal sealed class Messages
        {
            public MethodInfo Awake, Start, Update, FixedUpdate, LateUpdate, OnEnable, OnDisable, OnDestroy;
            public MethodInfo OnLevelWasLoaded, OnApplicationQuit;
            public MethodInfo OnTriggerEnter, OnTriggerStay, OnTriggerExit;
            public MethodInfo OnCollisionEnter, OnCollisionStay, OnCollisionExit;
        }

        internal static Messages Of(MonoBehaviour mb)
        {
            if (mb.m_messages != null) return mb.m_messages;
            Type type = mb.GetType();
            Messages m;
            if (!s_messages.TryGetValue(type, out m))
            {
                m = new Messages();
                foreach (FieldInfo f in typeof(Messages).GetFields())
                {
                    // OnLevelWasLoaded is only found here if it has no parameters, though Unity's
                    // takes an int level. Collision and trigger messages are only found with one
                    // parameter, though Unity also calls OnCollisionEnter declared without one.
                    Type arg = f.Name.StartsWith("OnTrigger") ? typeof(Collider) : f.Name.StartsWith("OnCollision") ? typeof(Collision) : null;
                    f.SetValue(m, FindMethod(type, f.Name, arg));
                }
                s_messages[type] = m;
            }
            return mb.m_messages = m;
        }

        static MethodInfo FindMethod(Type type, string name, Type arg)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (arg == null ? ps.Length == 0 : ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(arg)) return m;
                }
            }
            return null;
        }

        /// Calls an engine message; what it throws is logged and the frame goes on, as in Unity.
        internal static object Call(MonoBehaviour mb, MethodInfo method, params object[] args)
        {
            if (method == null) return null;
            try
            {
                return method.Invoke(mb, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e.ToString());
            System.Console.Error.WriteLine(e);
        }

        /// Calls a method by name on one behaviour, as Invoke and StartCoroutine(string) do; what it
        /// throws reaches the caller.
        internal static object CallMethod(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, null);
            if (m == null)
            {
                Debug.LogError("Trying to call method " + mb.GetType().Name + "." + name + " but it does not exist");
                return null;
            }
            return Rethrow(m, mb, null);
        }

        static object Rethrow(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            if (go.activeInHierarchy)
            {
                foreach (Component c in go.m_components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb == null || mb.m_destroyed) continue;
                    MethodInfo m = FindReceiver(mb.GetType(), name, value);
                    if (m == null) continue;
                    received = true;
                    ParameterInfo[] ps = m.GetParameters();
                    object arg = value;
                    if (ps.Length == 1 && arg == null && ps[0].ParameterType.IsValueType) arg = Activator.CreateInstance(ps[0].ParameterType);
                    Rethrow(m, mb, ps.Length == 0 ? null : new object[] { arg });
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        static MethodInfo FindReceiver(Type type, string name, object value)
        {
            MethodInfo none = null, one = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 && none == null) none = m;
                    if (ps.Length == 1 && one == null && (value == null || ps[0].ParameterType.IsInstanceOfType(value))) one = m;
                }
            }
            return value != null ? one ?? none : none ?? one;
        }

        // ---- invokes ----

        sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public double Due;
            public float Rate;
            public bool Cancelled;
        }

        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
        {
            s_invokes.Add(new InvokeEntry { Owner = mb, Method = name, Due = Time.s_time + time, Rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            foreach (InvokeEntry e in s_invokes)
                if (e.Owner == mb && (name == null || e.Method == name)) e.Cancelled = true;
            s_invokes.RemoveAll(e => e.Cancelled);
        }

        internal static bool IsInvoking(MonoBehaviour mb, string name)
        {
            foreach (InvokeEntry e in s_invokes)
                if (!e.Cancelled && e.Owner == mb && (name == null || e.Method == name)) return true;
            return false;
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_invokes.ToArray())
            {
                if (e.Cancelled || e.Due > Time.s_time + 1e-6) continue;
                if (e.Owner.m_destroyed) { e.Cancelled = true; continue; }
                if (e.Rate < 0) e.Cancelled = true;
                else e.Due = Math.Max(e.Due + e.Rate, Time.s_time - 1e-6);
                try
                {
                    CallMethod(e.Owner, e.Method);
                }
                catch (Exception ex)
                {
                    Report(ex);
                }
            }
            s_invokes.RemoveAll(e => e.Cancelled);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_owner = mb, m_routine = routine };
            Advance(co);
            if (!co.m_done) s_coroutines.Add(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            foreach (Coroutine co in s_coroutines)
                if (co.m_owner == mb && co.m_routine == routine) co.m_done = true;
        }

        static void Advance(Coroutine co)
        {
            try
            {
                if (!co.m_routine.MoveNext())
                {
                    co.m_done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Report(e);
                co.m_done = true;
                return;
            }
            co.m_current = co.m_routine.Current;
            co.m_frame = FrameCount;
            var wait = co.m_current as WaitForSeconds;
            if (wait != null) co.m_resumeAt = (float)Time.s_time + wait.m_seconds;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (co.m_done) continue;
                if (co.m_owner.m_destroyed || !co.m_owner.gameObject.activeInHierarchy) { co.m_done = true; continue; }
                var inner = co.m_current as Coroutine;
                // Any yielded value that is neither WaitForSeconds nor a Coroutine waits one frame
                // and resumes after Update. So WaitForEndOfFrame and WaitForFixedUpdate act as a
                // plain one-frame wait here, unlike in Unity.
                if (co.m_current is WaitForSeconds ? Time.s_time < co.m_resumeAt - 1e-6 : inner != null ? !inner.m_done : co.m_frame == FrameCount) continue;
                Advance(co);
            }
            s_coroutines.RemoveAll(co => co.m_done);
        }
    }
}
