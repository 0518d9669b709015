// Stand-in for the Unity engine API (not Unity itself): GameObject, a named node of the scene holding components.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        // False for the templates that Resources.Load builds: they are never found and get no messages.
        internal readonly bool inScene;

        private bool active = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            inScene = Engine.AddObject(this);
            transform = new Transform();
            Attach(transform);
        }

        public string tag { get; set; } = "Untagged";

        public Transform transform { get; }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    if (!t.gameObject.active)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        // Outside a build, sends OnEnable / OnDisable to the MonoBehaviours whose state changes.
        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            active = value;
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            CollectBehaviours(behaviours);
            foreach (MonoBehaviour behaviour in behaviours)
            {
                Engine.Sync(behaviour);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            return component;
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            Engine.ComponentAdded(component);
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        // The first component whose type name equals typeName.
        public Component GetComponent(string typeName)
        {
            foreach (Component component in components)
            {
                if (component.GetType().Name == typeName)
                {
                    return component;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component component in components)
            {
                if (component is T match)
                {
                    found.Add(match);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        // Self first, then depth first with the children in order; only active objects count.
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            CollectInChildren(this, found);
            return found.ToArray();
        }

        private static void CollectInChildren<T>(GameObject gameObject, List<T> found)
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in gameObject.components)
            {
                if (component is T match)
                {
                    found.Add(match);
                }
            }
            foreach (Transform child in gameObject.transform.children)
            {
                CollectInChildren(child.gameObject, found);
            }
        }

        // Every MonoBehaviour of this object and its descendants, active or not.
        internal void CollectBehaviours(List<MonoBehaviour> found)
        {
            foreach (Component component in components)
            {
                if (component is MonoBehaviour behaviour)
                {
                    found.Add(behaviour);
                }
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.CollectBehaviours(found);
            }
        }

        // Calls the method on every MonoBehaviour of this object, enabled or not; no receiver is fine.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.destroyed)
                {
                    // A missing receiver passes silently here, unlike Unity, whose default
                    // SendMessage option logs an error when no behaviour has the method.
                    Engine.Send(behaviour, methodName, value);
                }
            }
        }

        // The first active scene object with that name, at any depth.
        public static GameObject Find(string name)
        {
            foreach (GameObject gameObject in Engine.objects)
            {
                // The name is compared whole here, so a path such as "a/b" finds nothing. Unity
                // reads '/' in the name as a path through the hierarchy.
                if (!gameObject.destroyed && gameObject.name == name && gameObject.activeInHierarchy)
                {
                    return gameObject;
                }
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
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject gameObject in Engine.objects)
            {
                // Any tag string is accepted here, unlike Unity, which throws when the tag is not
                // defined in the project.
                if (!gameObject.destroyed && gameObject.tag == tag && gameObject.activeInHierarchy)
                {
                    found.Add(gameObject);
                }
            }
            return found.ToArray();
        }
    }
}
