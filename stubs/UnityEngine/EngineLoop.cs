// Stand-in for the Unity engine (UnityEngine): the player loop that Unity runs inside its native code. It keeps
// the scene's root objects, calls the MonoBehaviour messages (Awake, OnEnable, Start, FixedUpdate (once a
// frame), Update, LateUpdate,
// OnDisable, OnDestroy, OnApplicationPause/Quit, OnLevelWasLoaded) by name as Unity does, steps coroutines and
// Invoke calls, destroys objects at frame end, loads scenes through builders and copies object trees for
// Instantiate. Each frame is a fixed 1/60 s of game time. The console player and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 60f;

        static readonly List<Transform> s_roots = new List<Transform>();
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<InvokeCall> s_invokes = new List<InvokeCall>();
        static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        static List<Component> s_deferred;
        static int s_deferDepth;

        public static int FrameCount { get; private set; }
        public static float GameTime { get; private set; }
        public static float RealTime { get; private set; }
        public static bool QuitRequested { get; internal set; }
        public static int ExceptionCount { get; private set; }
        public static Exception LastException { get; private set; }

        class InvokeCall
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public float rate;
        }

        #region roots
        internal static void AddRoot(GameObject go) { if (!go.m_isAsset && !s_roots.Contains(go.transform)) s_roots.Add(go.transform); }
        internal static void RemoveRoot(GameObject go) { s_roots.Remove(go.transform); }
        internal static List<Transform> RootTransforms() { return s_roots; }
        internal static GameObject[] Roots() { return s_roots.Select(t => t.gameObject).ToArray(); }
        #endregion

        #region messages
        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            string key = type.FullName + "." + name + "/" + argc;
            MethodInfo m;
            if (s_methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc && !x.IsGenericMethodDefinition);
            s_methods[key] = m;
            return m;
        }

        internal static object Send(Component c, string name, params object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), name, args.Length);
            if (m == null) return null;
            try { return m.Invoke(c, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            return null;
        }

        public static void Report(Exception e)
        {
            ExceptionCount++;
            LastException = e;
            // Unity logs an exception thrown by a message or a coroutine as an exception
            // (LogType.Exception), but this stub logs its text as an error and also counts it and
            // keeps the last one.
            Debug.LogError(e.ToString());
        }

        static bool Live(MonoBehaviour b) { return !b.m_destroyed && b.m_awoken && b.enabled && b.gameObject.activeInHierarchy; }

        static void Wake(Component c)
        {
            if (c.m_destroyed || c.m_awoken) return;
            c.m_awoken = true;
            if (c is MonoBehaviour mb)
            {
                Send(mb, "Awake");
                if (mb.enabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy) SendEnable(mb);
            }
        }

        static void SendEnable(MonoBehaviour mb)
        {
            if (mb.m_enableSent) return;
            mb.m_enableSent = true;
            Send(mb, "OnEnable");
        }

        static void SendDisable(MonoBehaviour mb)
        {
            if (!mb.m_enableSent) return;
            mb.m_enableSent = false;
            Send(mb, "OnDisable");
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb) s_behaviours.Add(mb);
            if (s_deferDepth > 0) s_deferred.Add(c);
            else if (c.gameObject.activeInHierarchy) Wake(c);
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (s_deferDepth > 0) return;
            foreach (Component c in go.GetComponentsInChildren<Component>(true))
            {
                if (c.gameObject.activeInHierarchy != nowActive) continue;
                if (nowActive)
                {
                    if (!c.m_awoken) Wake(c);
                    else if (c is MonoBehaviour mb && mb.enabled) SendEnable(mb);
                }
                else if (c is MonoBehaviour mb)
                {
                    SendDisable(mb);
                    s_coroutines.RemoveAll(x => x.m_owner == mb);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b, bool value)
        {
            if (!(b is MonoBehaviour mb) || !mb.m_awoken || mb.m_destroyed || !mb.gameObject.activeInHierarchy) return;
            if (value) SendEnable(mb); else SendDisable(mb);
        }

        public static void BeginDeferAwake()
        {
            if (s_deferDepth++ == 0) s_deferred = new List<Component>();
        }

        public static void EndDeferAwake()
        {
            if (--s_deferDepth > 0) return;
            List<Component> list = s_deferred;
            s_deferred = null;
            foreach (Component c in list)
                if (!c.m_destroyed && c.gameObject.activeInHierarchy) Wake(c);
        }

        public static void SendToAll(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (!mb.m_destroyed && mb.m_awoken && mb.gameObject.activeInHierarchy) Send(mb, message, args);
        }
        #endregion

        #region frame
        public static void RunFrames(int count)
        {
            for (int i = 0; i < count && !QuitRequested; i++) RunFrame();
        }

        public static void RunSeconds(float seconds) { RunFrames((int)Math.Ceiling(seconds / FrameTime)); }

        public static void RunFrame()
        {
            FrameCount++;
            GameTime += FrameTime;
            // Real time here moves by the same fixed step as game time and does not follow the
            // wall clock as Unity's real time does, so it does not depend on how fast frames
            // actually run.
            RealTime += FrameTime;

            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (Live(mb) && !mb.m_started)
                {
                    mb.m_started = true;
                    if (Send(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine, "Start");
                }

            foreach (InvokeCall call in s_invokes.ToArray())
            {
                if (call.owner.m_destroyed) { s_invokes.Remove(call); continue; }
                if (GameTime < call.due || !s_invokes.Contains(call)) continue;
                if (call.rate < 0f) s_invokes.Remove(call); else call.due += Math.Max(call.rate, FrameTime);
                Send(call.owner, call.method);
            }

            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (Live(mb) && mb.m_started) Send(mb, "FixedUpdate");

            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (Live(mb) && mb.m_started) Send(mb, "Update");

            StepCoroutines(false);

            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (Live(mb) && mb.m_started) Send(mb, "LateUpdate");

            StepCoroutines(true);

            foreach (var pair in s_destroyQueue.ToArray())
                if (pair.Value <= GameTime)
                {
                    s_destroyQueue.Remove(pair);
                    DestroyNow(pair.Key);
                }

            SceneManagement.SceneManager.LoadPending();
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (c.m_done || !s_coroutines.Contains(c)) continue;
                if (c.m_owner.m_destroyed || !c.m_owner.gameObject.activeInHierarchy) { s_coroutines.Remove(c); continue; }
                if (!c.Ready(endOfFrame)) continue;
                Step(c);
            }
        }

        static void Step(Coroutine c)
        {
            try { c.Step(); }
            catch (Exception e) { c.m_done = true; Report(e); }
            if (c.m_done) s_coroutines.Remove(c);
        }
        #endregion

        #region coroutines and invoke
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.gameObject.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine, methodName);
            s_coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_coroutines.ToArray())
                if (c.m_owner == (object)owner && match(c)) { c.m_done = true; s_coroutines.Remove(c); }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            s_invokes.Add(new InvokeCall { owner = owner, method = method, due = GameTime + time, rate = rate });
        }

        #endregion

        #region destroy
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, GameTime + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.m_children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.m_components.ToArray()) DestroyComponent(c, go.activeInHierarchy);
                go.m_destroyed = true;
                Transform t = go.transform;
                if (t.m_parent != null) t.m_parent.m_children.Remove(t);
                else s_roots.Remove(t);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.m_components.Remove(c);
            }
            else obj.m_destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c is MonoBehaviour mb)
            {
                if (active) SendDisable(mb);
                if (mb.m_awoken) Send(mb, "OnDestroy");
                s_behaviours.Remove(mb);
                s_coroutines.RemoveAll(x => x.m_owner == mb);
                s_invokes.RemoveAll(x => x.owner == mb);
            }
            c.m_destroyed = true;
        }
        #endregion

        #region scenes
        internal static void UnloadScene()
        {
            foreach (Transform root in s_roots.ToArray())
                if (!root.gameObject.m_dontDestroyOnLoad) DestroyNow(root.gameObject);
        }

        public static void Reset()
        {
            foreach (Transform root in s_roots.ToArray()) DestroyNow(root.gameObject);
            s_roots.Clear();
            s_behaviours.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_destroyQueue.Clear();
            s_deferDepth = 0;
            FrameCount = 0;
            GameTime = 0f;
            RealTime = 0f;
            QuitRequested = false;
            ExceptionCount = 0;
            LastException = null;
            SceneManagement.SceneManager.ResetScenes();
            Resources.ClearCache();
            Input.Clear();
        }
        #endregion

        #region instantiate
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Unity's Instantiate also copies other Objects, such as a ScriptableObject or a
            // Material, but this stub throws for anything that is not a GameObject or a component.
            if (source == null) throw new NotSupportedException("stand-in: Instantiate copies GameObjects and components only");
            var map = new Dictionary<object, object>();
            BeginDeferAwake();
            GameObject copy;
            try
            {
                copy = CloneTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component from && !(from is Transform))
                        CopyFields(from, pair.Value, map, 0);
                if (parent != null) copy.transform.SetParent(parent, false);
                if (worldPositionStays) { copy.transform.position = source.transform.position; copy.transform.rotation = source.transform.rotation; }
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            }
            finally { EndDeferAwake(); }
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.m_activeSelf = source.m_activeSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.CopyLocalFrom(source.transform);
            ((RectTransform)go.transform).CopyRectFrom((RectTransform)source.transform);
            foreach (Component c in source.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.Attach(go);
                go.m_components.Add(nc);
                if (c is Behaviour b) ((Behaviour)nc).SetEnabledSilently(b.enabled);
                ComponentAdded(nc);
                map[c] = nc;
            }
            foreach (Transform child in source.transform.m_children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.SetParent(go.transform, false);
            }
            return go;
        }

        static readonly Assembly s_engineAssembly = typeof(EngineLoop).Assembly;

        static bool EngineOwned(Type t) { return t.Assembly == s_engineAssembly; }

        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!EngineOwned(t) && !Serialized(f)) continue;
                    bool ok;
                    object v = CloneValue(f.GetValue(from), f.FieldType, map, depth, out ok);
                    if (ok) f.SetValue(to, v);
                }
            }
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsNotSerialized) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static object CloneValue(object v, Type type, Dictionary<object, object> map, int depth, out bool ok)
        {
            ok = true;
            if (v == null) return null;
            Type vt = v.GetType();
            if (v is Object uo) { object m; return map.TryGetValue(uo, out m) ? m : v; }
            if (vt.IsPrimitive || vt.IsEnum || v is string || vt.IsValueType) return v;
            if (v is Delegate || depth > 10) { ok = false; return null; }
            if (v is Array arr)
            {
                Type et = vt.GetElementType();
                var list = new ArrayList();
                foreach (object e in arr)
                {
                    bool eok;
                    object ev = CloneValue(e, et, map, depth + 1, out eok);
                    if (eok || e == null) list.Add(ev);
                }
                Array na = Array.CreateInstance(et, list.Count);
                list.CopyTo(na);
                return na;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(vt);
                Type et = vt.GetGenericArguments()[0];
                foreach (object e in (IList)v)
                {
                    bool eok;
                    object ev = CloneValue(e, et, map, depth + 1, out eok);
                    if (eok || e == null) nl.Add(ev);
                }
                return nl;
            }
            if (!EngineOwned(vt) && !vt.IsDefined(typeof(SerializableAttribute), false)) { ok = false; return null; }
            object copy = vt.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(vt, true)
                        : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
        #endregion
    }
}
