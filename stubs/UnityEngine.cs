// Stand-in for the Unity engine, which is not rebuilt here: only the members that the game's
// code calls. The scene is the list of live GameObjects; frames are stepped by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// A GameObject leaves the scene at once, detached from its parent.
        /// </summary>
        public static void Destroy(Object obj)
        {
            DestroyImmediate(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            GameObject gameObject = obj as GameObject;
            if (gameObject != null)
            {
                gameObject.transform.parent = null;
                gameObject.LeaveScene();
            }
        }
    }

    public class GameObject : Object
    {
        private static readonly List<GameObject> s_Scene = new List<GameObject>();
        private readonly List<Component> m_Components = new List<Component>();

        public string name;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            activeSelf = true;
            s_Scene.Add(this);
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; }

        bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// The object of that name that is active in the hierarchy, else null.
        /// </summary>
        public static GameObject Find(string name)
        {
            return s_Scene.Find(obj => obj.name == name && obj.activeInHierarchy);
        }

        public T GetComponent<T>()
        {
            foreach (Component component in m_Components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            m_Components.Add(component);
            return component;
        }

        internal void LeaveScene()
        {
            s_Scene.Remove(this);
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.LeaveScene();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        private readonly List<Transform> m_Children = new List<Transform>();
        private Transform m_Parent;

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        /// <summary>
        /// Setting it moves this object from the old parent's children to the new one's.
        /// </summary>
        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                if (m_Parent != null)
                {
                    m_Parent.m_Children.Remove(this);
                }
                m_Parent = value;
                if (m_Parent != null)
                {
                    m_Parent.m_Children.Add(this);
                }
            }
        }

        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public static class Time
    {
        /// <summary>
        /// One frame at 60 frames a second; whoever calls Update steps the frames.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
    }

    public static class Debug
    {
        /// <summary>
        /// The Development Build switch, set by the host.
        /// </summary>
        public static bool isDebugBuild { get; set; }

        public static void LogError(object message)
        {
            System.Console.Error.WriteLine(message);
        }
    }
}
