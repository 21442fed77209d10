// Stand-in for the Unity engine: the player loop that the host and the tests drive. It holds the
// scene, calls the scripts' lifecycle methods by reflection, runs frames on a simulated clock,
// timers, coroutines, deferred destroys and input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        private class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float repeat;
        }

        private static readonly List<GameObject> g_Objects = new List<GameObject>();
        private static readonly List<Component> g_Components = new List<Component>();
        private static readonly List<Component> g_Tickers = new List<Component>();
        private static readonly List<Component> g_PendingStarts = new List<Component>();
        private static readonly List<Timer> g_Timers = new List<Timer>();
        private static readonly List<Coroutine> g_Coroutines = new List<Coroutine>();
        private static readonly List<(Object obj, double at)> g_Destroys = new List<(Object, double)>();
        private static readonly Dictionary<(Type, string), MethodInfo> g_Methods = new Dictionary<(Type, string), MethodInfo>();
        private static bool g_Building = true;
        private static bool g_Cloning;

        internal static double g_Time;
        internal static int g_Frame;
        internal static bool g_MouseDown;
        internal static bool g_PointerOverUI;
        internal static KeyCode g_Key = KeyCode.None;
        internal static Vector3 g_MousePosition;

        /// <summary>
        /// Exceptions thrown by the scripts; each is printed and the frame goes on, as in Unity.
        /// </summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static bool HasQuit { get; internal set; }

        public static IEnumerable<GameObject> SceneRoots
        {
            get { return g_Objects.Where(o => Object.Alive(o) && !o.m_IsAsset && o.transform.m_Parent == null).ToList(); }
        }

        public static void Reset(string saveFile)
        {
            foreach (GameObject go in g_Objects)
            {
                go.m_Destroyed = true;
            }
            foreach (Component c in g_Components)
            {
                c.m_Destroyed = true;
            }
            g_Objects.Clear();
            g_Components.Clear();
            g_Tickers.Clear();
            g_PendingStarts.Clear();
            g_Timers.Clear();
            g_Coroutines.Clear();
            g_Destroys.Clear();
            Errors.Clear();
            Resources.g_Folders.Clear();
            Physics2D.Clear();
            g_Building = true;
            g_Time = 0;
            g_Frame = 0;
            ClearInput();
            g_MousePosition = Vector3.zero;
            HasQuit = false;
            AudioListener.volume = 1f;
            EventSystem.current = null;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            PlayerPrefs.Open(saveFile);
        }

        public static void Load()
        {
            g_Building = false;
            foreach (Component c in g_Components.ToList())
            {
                if (Live(c.gameObject) && c.gameObject.activeInHierarchy)
                {
                    Wake(c);
                }
            }
        }

        public static GameObject Asset(GameObject go)
        {
            go.m_IsAsset = true;
            foreach (Transform child in go.transform)
            {
                Asset(child.gameObject);
            }
            return go;
        }

        public static void Frame()
        {
            g_Time += Time.deltaTime;
            g_Frame++;
            RunStarts();
            Physics2D.Step(Time.deltaTime);
            // Only Update is sent each frame, and physics steps once per frame with
            // Time.deltaTime; unlike Unity, FixedUpdate and LateUpdate are never called and there
            // is no fixed physics timestep.
            foreach (Component c in g_Tickers.ToList())
            {
                if (Object.Alive(c) && c.m_Started && IsRunning(c))
                {
                    if (c is MonoBehaviour)
                    {
                        Send(c, "Update");
                    }
                    else
                    {
                        Guard(() => c.EngineUpdate(Time.deltaTime));
                    }
                }
            }
            RunTimers();
            RunCoroutines();
            RunDestroys();
            ClearInput();
            PlayerPrefs.Flush();
        }

        public static void Wait(float seconds)
        {
            double end = g_Time + seconds - 1e-6;
            while (g_Time < end && !HasQuit)
            {
                Frame();
            }
        }

        public static void Tap(Vector2 world)
        {
            g_MousePosition = world;
            g_MouseDown = true;
            Collider2D hit = Physics2D.TopmostAt(world);
            if (hit != null)
            {
                // OnMouseDown and OnMouseUp both reach the hit object in this one call before the
                // frame runs, where Unity sends them on the press frame and the release frame;
                // OnMouseUpAsButton is not sent.
                SendAll(hit.gameObject, "OnMouseDown");
                SendAll(hit.gameObject, "OnMouseUp");
            }
            Frame();
        }

        public static bool Click(GameObject button)
        {
            g_MouseDown = true;
            g_PointerOverUI = true;
            if (EventSystem.current != null)
            {
                EventSystem.current.currentSelectedGameObject = button;
            }
            Button b = button.GetComponent<Button>();
            bool ran = b != null && button.activeInHierarchy && b.enabled && b.interactable
                && (b.targetGraphic == null || b.targetGraphic.raycastTarget);
            if (ran)
            {
                Guard(() => b.onClick.Invoke());
            }
            Frame();
            return ran;
        }

        public static void Key(KeyCode key)
        {
            g_Key = key;
            Frame();
        }

        // Sends OnApplicationQuit to the running scripts once, then ends the player loop.
        public static void Quit()
        {
            if (HasQuit)
            {
                return;
            }
            foreach (Component c in g_Components.ToList())
            {
                if (Object.Alive(c) && IsRunning(c))
                {
                    Send(c, "OnApplicationQuit");
                }
            }
            HasQuit = true;
        }

        private static void ClearInput()
        {
            g_MouseDown = false;
            g_PointerOverUI = false;
            g_Key = KeyCode.None;
        }

        // ---- objects and lifecycle ----

        internal static void Register(GameObject go)
        {
            g_Objects.Add(go);
        }

        private static bool Live(GameObject go)
        {
            return !g_Building && !g_Cloning && !go.m_IsAsset && Object.Alive(go);
        }

        private static bool IsRunning(Component c)
        {
            return c.m_Enabled && c.gameObject.activeInHierarchy && !c.gameObject.m_IsAsset;
        }

        internal static Component Attach(GameObject go, Type type, bool wake)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            g_Components.Add(c);
            if (c is Collider2D || c is Rigidbody2D)
            {
                Physics2D.Add(c);
            }
            if (c is Animator || (c is MonoBehaviour && Find(type, "Update") != null))
            {
                g_Tickers.Add(c);
            }
            if (wake && Live(go) && go.activeInHierarchy)
            {
                Wake(c);
            }
            return c;
        }

        private static bool IsEnabled(Component c)
        {
            return !(c is Behaviour b) || b.m_EnabledFlag;
        }

        // Awake once, then OnEnable if the component is enabled and its object still active.
        private static void Wake(Component c)
        {
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                Send(c, "Awake");
            }
            if (Object.Alive(c) && !c.m_Enabled && IsEnabled(c) && c.gameObject.activeInHierarchy)
            {
                c.m_Enabled = true;
                if (!c.m_Started)
                {
                    g_PendingStarts.Add(c);
                }
                Guard(c.EngineEnable);
                Send(c, "OnEnable");
            }
        }

        private static void Sleep(Component c)
        {
            if (c.m_Enabled)
            {
                c.m_Enabled = false;
                Guard(c.EngineDisable);
                Send(c, "OnDisable");
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!Live(b.gameObject) || !b.gameObject.activeInHierarchy)
            {
                return;
            }
            if (b.m_EnabledFlag)
            {
                Wake(b);
            }
            else
            {
                Sleep(b);
            }
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            if (!Live(go) || wasActive == go.activeInHierarchy)
            {
                return;
            }
            Walk(go, wasActive ? (Action<Component>)Sleep : Wake);
        }

        private static void Walk(GameObject go, Action<Component> action)
        {
            foreach (Component c in go.m_Components.ToList())
            {
                if (Object.Alive(c))
                {
                    action(c);
                }
            }
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.m_ActiveSelf)
                {
                    Walk(child.gameObject, action);
                }
            }
        }

        private static void RunStarts()
        {
            foreach (Component c in g_PendingStarts.ToList())
            {
                if (!c.m_Started && Object.Alive(c) && IsRunning(c))
                {
                    c.m_Started = true;
                    Send(c, "Start");
                }
            }
            g_PendingStarts.RemoveAll(c => c.m_Started || !Object.Alive(c));
        }

        // ---- messages ----

        private static MethodInfo Find(Type type, string method)
        {
            if (!g_Methods.TryGetValue((type, method), out MethodInfo info))
            {
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && info == null; t = t.BaseType)
                {
                    info = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == method && m.GetParameters().Length <= 1);
                }
                g_Methods[(type, method)] = info;
            }
            return info;
        }

        /// <summary>
        /// Calls a script's own method by name, as Unity's messages do.
        /// </summary>
        internal static void Send(Component c, string method, object arg = null)
        {
            if (!(c is MonoBehaviour))
            {
                return;
            }
            MethodInfo info = Find(c.GetType(), method);
            if (info != null)
            {
                object[] args = info.GetParameters().Length == 1 ? new[] { arg } : null;
                Guard(() => info.Invoke(c, args));
            }
        }

        internal static void SendAll(GameObject go, string method, object arg = null)
        {
            foreach (Component c in go.m_Components.ToList())
            {
                if (Object.Alive(c) && go.activeInHierarchy)
                {
                    Send(c, method, arg);
                }
            }
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                Errors.Add(e);
                Console.WriteLine("error: " + e);
            }
        }

        // ---- timers and coroutines ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            g_Timers.Add(new Timer { owner = owner, method = method, due = g_Time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            g_Timers.RemoveAll(t => t.owner == (object)owner && t.method == method);
        }

        // Timers keep firing while their object is inactive and stop when it is destroyed.
        private static void RunTimers()
        {
            while (true)
            {
                Timer next = null;
                foreach (Timer t in g_Timers)
                {
                    if (t.due <= g_Time + 1e-6 && (next == null || t.due < next.due))
                    {
                        next = t;
                    }
                }
                if (next == null)
                {
                    return;
                }
                if (next.repeat > 0f)
                {
                    next.due += next.repeat;
                }
                else
                {
                    g_Timers.Remove(next);
                }
                if (Object.Alive(next.owner))
                {
                    Send(next.owner, next.method);
                }
                else
                {
                    g_Timers.Remove(next);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine };
            g_Coroutines.Add(co);
            Resume(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in g_Coroutines)
            {
                if (co.m_Owner == (object)owner)
                {
                    co.m_Done = true;
                }
            }
        }

        private static void Resume(Coroutine co)
        {
            bool more = false;
            Guard(() => more = co.m_Routine.MoveNext());
            if (!more)
            {
                co.m_Done = true;
                return;
            }
            object yielded = co.m_Routine.Current;
            co.m_Frame = g_Frame;
            // Only WaitForSeconds and WaitForSecondsRealtime delay, and the realtime wait counts
            // simulated time; any other yield, including another Coroutine or IEnumerator, resumes
            // on the next frame, where Unity would wait for that coroutine to finish.
            co.m_WakeAt = yielded is WaitForSeconds w ? g_Time + w.m_Seconds
                : yielded is WaitForSecondsRealtime r ? g_Time + r.m_Seconds : 0;
        }

        // Deactivating or destroying the owner stops its coroutines.
        private static void RunCoroutines()
        {
            foreach (Coroutine co in g_Coroutines.ToList())
            {
                if (!co.m_Done && (!Object.Alive(co.m_Owner) || !co.m_Owner.gameObject.activeInHierarchy))
                {
                    co.m_Done = true;
                }
                if (!co.m_Done && co.m_Frame < g_Frame && co.m_WakeAt <= g_Time + 1e-6)
                {
                    Resume(co);
                }
            }
            g_Coroutines.RemoveAll(co => co.m_Done);
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (Object.Alive(obj))
            {
                g_Destroys.Add((obj, g_Time + t));
            }
        }

        private static void RunDestroys()
        {
            List<(Object obj, double at)> due = g_Destroys.Where(d => d.at <= g_Time + 1e-6).ToList();
            if (due.Count == 0)
            {
                return;
            }
            g_Destroys.RemoveAll(d => d.at <= g_Time + 1e-6);
            // Destroyed scripts get OnDisable if they were running but never OnDestroy, which
            // Unity also sends to the scripts it destroys.
            foreach ((Object obj, double at) in due)
            {
                if (!Object.Alive(obj))
                {
                    continue;
                }
                if (obj is GameObject go)
                {
                    if (Live(go) && go.activeInHierarchy)
                    {
                        Walk(go, Sleep);
                    }
                    if (go.transform.m_Parent != null)
                    {
                        go.transform.m_Parent.m_Children.Remove(go.transform);
                        go.transform.m_Parent = null;
                    }
                    MarkDestroyed(go);
                }
                else if (obj is Component c)
                {
                    if (Live(c.gameObject) && c.gameObject.activeInHierarchy)
                    {
                        Sleep(c);
                    }
                    c.gameObject.m_Components.Remove(c);
                    c.m_Destroyed = true;
                }
                else
                {
                    obj.m_Destroyed = true;
                }
            }
            g_Objects.RemoveAll(o => o.m_Destroyed);
            g_Components.RemoveAll(c => c.m_Destroyed);
            g_Tickers.RemoveAll(c => c.m_Destroyed);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components)
            {
                c.m_Destroyed = true;
            }
            foreach (Transform child in go.transform.m_Children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        // ---- instantiate ----

        internal static T Clone<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            g_Cloning = true;
            GameObject copy;
            try
            {
                copy = CopyTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map.ToList())
                {
                    if (pair.Key is Component)
                    {
                        CopyFields(pair.Key, pair.Value, map);
                    }
                }
                copy.name = source.name + "(Clone)";
                copy.transform.SetParent(parent, false);
                if (position.HasValue)
                {
                    copy.transform.position = position.Value;
                }
            }
            finally
            {
                g_Cloning = false;
            }
            if (Live(copy) && copy.activeInHierarchy)
            {
                Walk(copy, Wake);
            }
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            Type[] rect = source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0];
            GameObject copy = new GameObject(source.name, rect);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.m_ActiveSelf = source.m_ActiveSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.m_Components)
            {
                if (!(c is Transform) && Object.Alive(c))
                {
                    map[c] = copy.AddComponent(c.GetType());
                }
            }
            foreach (Transform child in source.transform.m_Children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.m_Parent = copy.transform;
                copy.transform.m_Children.Add(childCopy.transform);
            }
            return copy;
        }

        // Copies serialized fields (public or [SerializeField]); references into the copied tree
        // point at the copies. Delegates, dictionaries and events keep the new object's initializers.
        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly;
                    Type ft = f.FieldType;
                    // UnityEvent fields are skipped here, so persistent listeners set on the
                    // original are not carried over, whereas Unity's Instantiate copies them.
                    if (!serialized || typeof(Delegate).IsAssignableFrom(ft) || typeof(Events.UnityEventBase).IsAssignableFrom(ft)
                        || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
                    {
                        continue;
                    }
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (value is Array array)
            {
                Array result = (Array)array.Clone();
                for (int i = 0; i < result.Length; i++)
                {
                    result.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return result;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList result = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    result.Add(CopyValue(item, map));
                }
                return result;
            }
            // Any other reference, such as an instance of a plain [Serializable] class, is shared
            // with the original rather than copied, unlike Unity's Instantiate, which gives the
            // clone its own copy.
            return value;
        }
    }
}
