// Stand-in for the Unity engine: objects, game objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int g_NextId;
        internal readonly int m_Id = ++g_NextId;
        internal bool m_Destroyed;
        private string m_Name = string.Empty;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        internal static bool Alive(Object o)
        {
            return (object)o != null && !o.m_Destroyed;
        }

        // A destroyed object compares equal to null and tests false.
        public static implicit operator bool(Object o)
        {
            return Alive(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aliveA = Alive(a), aliveB = Alive(b);
            if (!aliveA || !aliveB)
            {
                return aliveA == aliveB;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            // Plain reference equality in this stub, so a destroyed object's Equals(null) is
            // false, whereas Unity treats a destroyed object as equal to null here just as with
            // ==.
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return m_Id;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            Player.ScheduleDestroy(obj, t);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Player.Clone(original, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Player.Clone(original, parent, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // The rotation argument is ignored in this stub; Unity applies it to the clone.
            return Player.Clone(original, null, position);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        public Transform transform { get; private set; }
        public int layer;
        public string tag { get; set; } = "Untagged";

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            transform = (Transform)Player.Attach(this, rect ? typeof(RectTransform) : typeof(Transform), false);
            Player.Register(this);
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && (transform.m_Parent == null || transform.m_Parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            Player.HierarchyChanged(this, was);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T t && Alive(c))
                {
                    return t;
                }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            return Player.Attach(this, type, true);
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            // Makes a bare object named after the type with only a Transform; Unity also adds a
            // mesh, a renderer and a collider.
            return new GameObject(type.ToString());
        }
    }

    public enum PrimitiveType
    {
        Sphere
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awoken;
        internal bool m_Enabled;
        internal bool m_Started;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        public string tag
        {
            get { return m_GameObject.tag; }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        // Engine-side hooks for the stand-in's own components.
        internal virtual void EngineEnable()
        {
        }

        internal virtual void EngineDisable()
        {
        }

        internal virtual void EngineUpdate(float dt)
        {
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        internal bool m_EnabledFlag = true;

        public bool enabled
        {
            get { return m_EnabledFlag; }
            set
            {
                if (m_EnabledFlag == value)
                {
                    return;
                }
                m_EnabledFlag = value;
                Player.EnabledChanged(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            Player.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Player.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke(string methodName)
        {
            Player.CancelInvoke(this, methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Player.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Player.StopCoroutines(this);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal double m_WakeAt;
        internal int m_Frame;
        internal bool m_Done;
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        [SerializeField]
        internal Vector3 m_LocalPosition;
        [SerializeField]
        internal Vector3 m_EulerAngles;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            bool was = gameObject.activeInHierarchy;
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = newParent;
            if (newParent != null)
            {
                newParent.m_Children.Add(this);
            }
            if (worldPositionStays)
            {
                position = world;
            }
            Player.HierarchyChanged(gameObject, was);
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        // The hierarchy carries translation only.
        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
            set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        public Vector3 eulerAngles
        {
            get { return m_EulerAngles; }
            // The remainder keeps the sign, so setting -30 reads back as -30 here, while Unity
            // reads it back as 330, in the range 0 to 360.
            set { m_EulerAngles = new Vector3(value.x % 360f, value.y % 360f, value.z % 360f); }
        }

        public void Rotate(float x, float y, float z)
        {
            eulerAngles = m_EulerAngles + new Vector3(x, y, z);
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        public IEnumerator GetEnumerator()
        {
            // Walks a copy of the child list, so reparenting during the loop does not change what
            // it visits; Unity's enumerator reads the live children by index.
            return new List<Transform>(m_Children).GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
    }
}
