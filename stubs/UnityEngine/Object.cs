// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour, Transform);
// the engine is not rebuilt here: EngineHost drives the lifecycle.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;
        string m_Name = "";

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public static void Destroy(Object obj)
        {
            if (obj != null && !EngineHost.s_ToDestroy.Contains(obj))
            {
                EngineHost.s_ToDestroy.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                // A component or child object marks its root as kept in this stub; Unity only
                // keeps root objects and warns otherwise.
                go.transform.root.gameObject.m_Keep = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in EngineHost.s_Objects)
            {
                if (go.m_Destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T found)
                {
                    return found;
                }
                foreach (var c in go.m_Components)
                {
                    if (c is T t)
                    {
                        return t;
                    }
                }
            }
            return null;
        }

        static bool IsNull(Object o)
        {
            return (object)o == null || o.m_Destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Keep;
        bool m_Active = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            EngineHost.s_Objects.Add(this);
            transform = (Transform)AddComponent(typeof(Transform));
        }

        public Transform transform { get; }
        public int layer { get; set; }
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Deactivating sends no OnDisable here, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            m_Active = value;
            if (activeInHierarchy)
            {
                AwakeAll();
            }
        }

        internal void AwakeAll()
        {
            foreach (var c in m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_Awoken && activeInHierarchy)
                {
                    mb.m_Awoken = true;
                    EngineHost.Send(mb, "Awake");
                }
            }
            for (int i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i).gameObject;
                if (child.activeInHierarchy)
                {
                    child.AwakeAll();
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (req.m_Type != null && GetComponent(req.m_Type) == null)
                {
                    AddComponent(req.m_Type);
                }
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObject = this;
            m_Components.Add(c);
            if (c is MonoBehaviour mb)
            {
                EngineHost.s_Behaviours.Add(mb);
                if (activeInHierarchy)
                {
                    AwakeAll();
                }
            }
            return c;
        }

        public Component GetComponent(Type type)
        {
            return m_Components.Find(c => type.IsInstanceOfType(c) && !c.m_Destroyed);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (var c in m_Components)
            {
                if (c is T t && !c.m_Destroyed)
                {
                    list.Add(t);
                }
            }
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.Collect(list, includeInactive);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled only stores the flag in this stub; Unity also sends OnEnable or
        /// OnDisable.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
    }

    public class Transform : Component
    {
        readonly List<Transform> m_Children = new List<Transform>();
        Transform m_Parent;

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value); }
        }

        internal Transform root => m_Parent == null ? this : m_Parent.root;
        public int childCount => m_Children.Count;

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        public void SetParent(Transform p)
        {
            m_Parent?.m_Children.Remove(this);
            m_Parent = p;
            p?.m_Children.Add(this);
            if (gameObject.activeInHierarchy)
            {
                gameObject.AwakeAll();
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type;

        public RequireComponent(Type requiredComponent)
        {
            m_Type = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName, int order = 0)
        {
        }
    }
}
