// Stand-in for the Unity engine API (not Unity itself): the host's Engine (scene, frames, messages), Time, Resources, Application, Debug.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // What the host drives: builds, frames, and a look at the scene.
    public static class Engine
    {
        // Real seconds per frame.
        public static float frameTime = 1f / 60f;

        // Exceptions thrown by script messages, in order.
        public static readonly List<Exception> errors = new List<Exception>();

        // Scene objects and their components, in creation order (destroyed ones are swept out between phases).
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();

        internal static bool inFrame;

        // While above 0, new objects are prefab templates that stay out of the scene.
        internal static int templateDepth;

        private static int buildDepth;
        private static readonly List<Component> builtComponents = new List<Component>();

        private const double DueSlack = 1e-6;
        private static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        private static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
        private static long invokeCount;

        private static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

        private sealed class PendingInvoke
        {
            public MonoBehaviour target;
            public string methodName;
            public double due;
            public long order;
        }

        private sealed class PendingDestroy
        {
            public Object target;
            public double due;
        }

        internal static bool Building
        {
            get { return buildDepth > 0; }
        }

        // Forgets everything: the scene, registered scenes and prefabs, invokes, destroys, input, time, cursor, errors.
        public static void Reset()
        {
            foreach (GameObject gameObject in objects)
            {
                MarkDestroyed(gameObject);
            }
            objects.Clear();
            components.Clear();
            builtComponents.Clear();
            buildDepth = 0;
            templateDepth = 0;
            inFrame = false;
            invokes.Clear();
            destroys.Clear();
            SceneManager.Reset();
            Resources.Reset();
            Input.Reset();
            Time.Reset();
            Cursor.Reset();
            Application.quitRequested = false;
            errors.Clear();
        }

        // One frame: input and time, Starts, Updates, agents, due Invokes, due Destroys, then a pending scene load.
        public static void Frame()
        {
            inFrame = true;
            try
            {
                Input.BeginFrame();
                Time.Advance(frameTime);
                StartPhase();
                UpdatePhase();
                MoveAgents();
                RunDueInvokes();
                RunDueDestroys();
            }
            finally
            {
                inFrame = false;
            }
            SceneManager.LoadPending();
        }

        // Runs frames for that many seconds (at least one frame).
        public static void Wait(float seconds)
        {
            int frames = Math.Max(1, Mathf.CeilToInt(seconds / frameTime));
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        // Scene root objects in creation order, inactive ones included.
        public static List<GameObject> Roots()
        {
            return objects.Where(o => !o.destroyed && o.transform.parent == null).ToList();
        }

        // "a/b/c": the root named a, its direct child b, and so on; inactive objects included.
        public static GameObject FindPath(string path)
        {
            string[] names = path.Split('/');
            GameObject root = Roots().FirstOrDefault(o => o.name == names[0]);
            if (root == null)
            {
                return null;
            }
            Transform current = root.transform;
            for (int i = 1; i < names.Length && current != null; i++)
            {
                current = current.children.FirstOrDefault(c => c.name == names[i]);
            }
            return current == null ? null : current.gameObject;
        }

        // Runs build with the lifecycle held back; when the outermost build ends, its new enabled
        // MonoBehaviours on active objects get OnEnable, in creation order.
        public static void Build(Action build)
        {
            buildDepth++;
            bool finished = false;
            try
            {
                build();
                finished = true;
            }
            finally
            {
                buildDepth--;
                if (buildDepth == 0 && !finished)
                {
                    builtComponents.Clear();
                }
            }
            if (buildDepth > 0)
            {
                return;
            }
            Component[] built = builtComponents.ToArray();
            builtComponents.Clear();
            foreach (Component component in built)
            {
                if (component is MonoBehaviour behaviour)
                {
                    Sync(behaviour);
                }
            }
        }

        internal static bool AddObject(GameObject gameObject)
        {
            if (templateDepth > 0)
            {
                return false;
            }
            objects.Add(gameObject);
            return true;
        }

        internal static void ComponentAdded(Component component)
        {
            if (!component.gameObject.inScene)
            {
                return;
            }
            components.Add(component);
            if (Building)
            {
                builtComponents.Add(component);
            }
            else if (component is MonoBehaviour behaviour)
            {
                Sync(behaviour);
            }
        }

        // Sends OnEnable or OnDisable when the behaviour's enabled-and-active state no longer
        // matches the last message it got. Nothing is sent during a build or outside the scene.
        internal static void Sync(MonoBehaviour behaviour)
        {
            if (Building || behaviour.destroyed || behaviour.gameObject == null || !behaviour.gameObject.inScene)
            {
                return;
            }
            bool shouldLive = behaviour.enabled && behaviour.gameObject.activeInHierarchy;
            if (shouldLive == behaviour.live)
            {
                return;
            }
            behaviour.live = shouldLive;
            // Only OnEnable and OnDisable are ever sent from here. This stub never sends Awake,
            // unlike Unity, which calls Awake once before a behaviour's first OnEnable.
            Send(behaviour, shouldLive ? "OnEnable" : "OnDisable", null);
        }

        private static void StartPhase()
        {
            // An index loop: Starts may add components, which start in this same phase.
            for (int i = 0; i < components.Count; i++)
            {
                if (components[i] is MonoBehaviour behaviour && !behaviour.started && IsRunning(behaviour))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start", null);
                }
            }
        }

        private static void UpdatePhase()
        {
            List<MonoBehaviour> started = components.OfType<MonoBehaviour>().Where(b => b.started).ToList();
            foreach (MonoBehaviour behaviour in started)
            {
                if (IsRunning(behaviour))
                {
                    // Only Update is sent each frame in this stub, unlike Unity, which also sends
                    // FixedUpdate and LateUpdate.
                    Send(behaviour, "Update", null);
                }
            }
        }

        private static void MoveAgents()
        {
            foreach (NavMeshAgent agent in components.OfType<NavMeshAgent>().ToList())
            {
                if (!agent.destroyed && agent.enabled && agent.gameObject.activeInHierarchy)
                {
                    agent.Move(Time.deltaTime);
                }
            }
        }

        private static bool IsRunning(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        // Finds the method by name in the class chain (private ones of base classes too) and calls it:
        // a 1-parameter method gets value, a 0-parameter one nothing. No such method: nothing happens.
        // Returns whether a method was found.
        internal static bool Send(MonoBehaviour target, string methodName, object value)
        {
            MethodInfo[] candidates = FindMethods(target.GetType(), methodName);
            if (candidates.Length == 0)
            {
                return false;
            }
            int wanted = value == null ? 0 : 1;
            MethodInfo method = candidates.FirstOrDefault(m => m.GetParameters().Length == wanted) ?? candidates[0];
            try
            {
                object[] arguments = method.GetParameters().Length == 0 ? null : new object[] { value };
                // The return value is dropped, so a Start or other message declared as an
                // IEnumerator never runs its body here. Unity runs such a method as a coroutine.
                method.Invoke(target, arguments);
            }
            catch (TargetInvocationException e)
            {
                ReportError(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                ReportError(e);
            }
            return true;
        }

        private static MethodInfo[] FindMethods(Type type, string methodName)
        {
            if (methodCache.TryGetValue((type, methodName), out MethodInfo[] cached))
            {
                return cached;
            }
            MethodInfo[] found = new MethodInfo[0];
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(flags)
                    .Where(m => m.Name == methodName && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                    .ToArray();
                if (found.Length > 0)
                {
                    break;
                }
            }
            methodCache[(type, methodName)] = found;
            return found;
        }

        private static void ReportError(Exception e)
        {
            errors.Add(e);
            Console.WriteLine("Exception: " + e);
        }

        internal static void QueueInvoke(MonoBehaviour target, string methodName, float delay)
        {
            invokes.Add(new PendingInvoke
            {
                target = target,
                methodName = methodName,
                due = Time.exactTime + delay,
                order = invokeCount++,
            });
        }

        internal static void CancelInvokes(MonoBehaviour target, string methodName)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.target, target) && (methodName == null || i.methodName == methodName));
        }

        private static void RunDueInvokes()
        {
            List<PendingInvoke> due = invokes
                .Where(i => i.due <= Time.exactTime + DueSlack)
                .OrderBy(i => i.due)
                .ThenBy(i => i.order)
                .ToList();
            foreach (PendingInvoke invoke in due)
            {
                // An earlier one may have cancelled it.
                if (!invokes.Remove(invoke) || invoke.target.destroyed)
                {
                    continue;
                }
                if (!Send(invoke.target, invoke.methodName, null))
                {
                    Console.WriteLine("Trying to Invoke method: " + invoke.target.GetType().Name + "." + invoke.methodName + " couldn't be called.");
                }
            }
        }

        internal static void QueueDestroy(Object target, float delay)
        {
            if (Object.IsNull(target))
            {
                return;
            }
            destroys.Add(new PendingDestroy { target = target, due = Time.exactTime + delay });
        }

        private static void RunDueDestroys()
        {
            while (true)
            {
                List<PendingDestroy> due = destroys.Where(d => d.due <= Time.exactTime + DueSlack).ToList();
                if (due.Count == 0)
                {
                    break;
                }
                foreach (PendingDestroy pending in due)
                {
                    destroys.Remove(pending);
                    DestroyNow(pending.target);
                }
            }
            Sweep();
        }

        private static void DestroyNow(Object target)
        {
            if (Object.IsNull(target))
            {
                return;
            }
            if (target is GameObject gameObject)
            {
                DestroyGameObject(gameObject);
            }
            else if (target is Transform transform)
            {
                Console.WriteLine("Can't destroy Transform component of '" + transform.name + "'. Destroy the game object instead.");
            }
            else if (target is Component component)
            {
                if (component is MonoBehaviour behaviour && behaviour.live)
                {
                    behaviour.live = false;
                    // Only OnDisable is sent when a component or object is destroyed here, unlike
                    // Unity, which then also sends OnDestroy.
                    Send(behaviour, "OnDisable", null);
                }
                component.gameObject.components.Remove(component);
                component.destroyed = true;
            }
            else
            {
                target.destroyed = true;
            }
        }

        private static void DestroyGameObject(GameObject gameObject)
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            gameObject.CollectBehaviours(behaviours);
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.live && !behaviour.destroyed)
                {
                    behaviour.live = false;
                    Send(behaviour, "OnDisable", null);
                }
            }
            if (gameObject.destroyed)
            {
                return;
            }
            gameObject.transform.SetParent(null, true);
            MarkDestroyed(gameObject);
        }

        private static void MarkDestroyed(GameObject gameObject)
        {
            gameObject.destroyed = true;
            foreach (Component component in gameObject.components)
            {
                component.destroyed = true;
            }
            foreach (Transform child in gameObject.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        private static void Sweep()
        {
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        // Destroys every scene object (with OnDisable) and drops pending invokes and destroys.
        internal static void UnloadScene()
        {
            foreach (GameObject root in Roots())
            {
                DestroyNow(root);
            }
            invokes.Clear();
            destroys.Clear();
            Sweep();
        }

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject template = original as GameObject;
            Func<GameObject> builder = template == null ? null : Resources.BuilderOf(template);
            if (builder == null)
            {
                // Unlike Unity, which clones any GameObject or component, this stub clones only
                // templates from Resources.Load. It clones by running the registered builder
                // again, so changes made to the template after Load do not reach the clone.
                throw new NotSupportedException("The stand-in instantiates only prefabs from Resources.Load, not " + original.name + ".");
            }
            GameObject root = null;
            Build(() =>
            {
                root = builder();
                root.name = template.name + "(Clone)";
                if (position.HasValue)
                {
                    root.transform.position = position.Value;
                }
                if (rotation.HasValue)
                {
                    root.transform.rotation = rotation.Value;
                }
            });
            return root;
        }
    }

    public static class Time
    {
        // Kept in double so that due times of Invoke and Destroy do not drift.
        internal static double exactTime;

        public static float time
        {
            get { return (float)exactTime; }
        }

        public static float deltaTime { get; private set; }

        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float frameTime)
        {
            deltaTime = frameTime * timeScale;
            exactTime += deltaTime;
        }

        internal static void Reset()
        {
            exactTime = 0;
            deltaTime = 0f;
            timeScale = 1f;
        }
    }

    // Prefabs: the host registers a builder per name; Load gives a template kept out of the scene,
    // and Instantiate of that template runs the builder again into the scene.
    public static class Resources
    {
        private static readonly Dictionary<string, Func<GameObject>> builders = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();
        private static readonly Dictionary<GameObject, string> templateNames = new Dictionary<GameObject, string>();

        public static void Register(string name, Func<GameObject> build)
        {
            builders[name] = build;
            templates.Remove(name);
        }

        // The template of that prefab, or null when no prefab has that name.
        public static Object Load(string name)
        {
            if (templates.TryGetValue(name, out GameObject template))
            {
                return template;
            }
            if (!builders.TryGetValue(name, out Func<GameObject> build))
            {
                return null;
            }
            Engine.templateDepth++;
            try
            {
                template = build();
            }
            finally
            {
                Engine.templateDepth--;
            }
            templates[name] = template;
            templateNames[template] = name;
            return template;
        }

        internal static Func<GameObject> BuilderOf(GameObject template)
        {
            if (templateNames.TryGetValue(template, out string name) && builders.TryGetValue(name, out Func<GameObject> build))
            {
                return build;
            }
            return null;
        }

        internal static void Reset()
        {
            builders.Clear();
            templates.Clear();
            templateNames.Clear();
        }
    }

    public static class Application
    {
        // Set by Quit; the host ends its run on it.
        public static bool quitRequested;

        public static void Quit()
        {
            // This stub only sets the flag, unlike Unity, where a player build shuts the
            // application down.
            quitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message == null ? "Null" : message.ToString());
        }

        public static void LogWarning(object message)
        {
            // Printed the same way as Log here, unlike Unity, which marks the message as a warning
            // in the console.
            Log(message);
        }

        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which shows the ray in the Scene view for the
        /// given duration.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }
}
