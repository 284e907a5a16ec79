// Stand-in for the Unity engine (UnityEngine): game objects, components, and the frame loop that
// runs the game's scripts the way Unity does (Awake, OnEnable, Start, Update, coroutines). The host
// in example/ builds the scenes and drives the frames through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Takes effect at once, where Unity destroys at the end of the frame, and neither
        /// OnDisable nor OnDestroy is called on the removed scripts; only their coroutines stop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            var component = obj as Component;
            if (component != null)
            {
                component.gameObject.components.Remove(component);
                Engine.Drop(component as MonoBehaviour);
            }
            var go = obj as GameObject;
            if (go != null)
            {
                go.transform.parent = null;
                Engine.roots.Remove(go);
                Engine.Unload(go);
            }
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            var component = obj as Component;
            Engine.kept.Add(component != null ? component.gameObject : (GameObject)obj);
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.roots.Add(this);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get; private set; }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }
            activeSelf = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            components.Add(component);
            Engine.Refresh(this);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Engine.Tree(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        public void SendMessage(string methodName, object value = null)
        {
            int receivers = 0;
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                var method = Engine.Method(behaviour.GetType(), methodName);
                if (method != null)
                {
                    receivers++;
                    Engine.Call(behaviour, method, method.GetParameters().Length == 0 ? new object[0] : new[] { value });
                }
            }
            if (receivers == 0)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set { isEnabled = value; Engine.Refresh(gameObject); }
        }

        public bool isActiveAndEnabled
        {
            get { return isEnabled && gameObject.activeInHierarchy && gameObject.components.Contains(this); }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float until;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        /// <summary>
        /// The routine runs at once to its first yield even on an inactive object, where Unity
        /// refuses to start a coroutine there.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            if (Engine.Step(coroutine))
            {
                Engine.coroutines.Add(coroutine);
            }
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            Engine.coroutines.RemoveAll(c => c.owner == this);
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion rotation { get; set; } = Quaternion.identity;

        /// <summary>
        /// The local position is kept, so the world position changes, where Unity's parent setter
        /// keeps the world position.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                else
                {
                    Engine.roots.Remove(gameObject);
                }
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                else if (!gameObject.destroyed)
                {
                    Engine.roots.Add(gameObject);
                }
                Engine.Refresh(gameObject);
            }
        }

        /// <summary>
        /// World position is the sum of the parents' local positions; their rotation and scale are
        /// ignored, unlike Unity.
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Vector3 lossyScale
        {
            get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (var part in path.Split('/'))
            {
                current = current.children.FirstOrDefault(c => c.name == part);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }
    }

    /// <summary>
    /// The host's side of the engine: scenes, frames, and the objects alive in them.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        private static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static bool building;
        internal static AsyncOperation loading;
        internal static string loadingScene;

        public static bool QuitRequested;
        public static HashSet<string> InstalledPackages = new HashSet<string>();
        public static Action<string> Print = line => { Console.WriteLine(line); Console.Out.Flush(); };

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// Drops the old scene's objects (but those kept by DontDestroyOnLoad), lets the scene's
        /// builder make the new objects and set their fields, then runs Awake and OnEnable.
        /// </summary>
        public static void LoadScene(string name)
        {
            foreach (var root in roots.Where(r => !kept.Contains(r)).ToList())
            {
                roots.Remove(root);
                Unload(root);
            }
            var old = roots.ToList();
            building = true;
            try
            {
                scenes[name]();
            }
            finally
            {
                building = false;
            }
            foreach (var root in roots.Except(old).ToList())
            {
                Refresh(root);
            }
        }

        public static IEnumerable<GameObject> Objects
        {
            get { return roots.ToList().SelectMany(Tree); }
        }

        public static GameObject Find(string name)
        {
            return Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            Input.BeginFrame();
            if (loading != null)
            {
                if (loading.progress < 1f)
                {
                    loading.progress = Math.Min(1f, loading.progress + 0.25f);
                }
                else
                {
                    LoadScene(loadingScene);
                    loading.isDone = true;
                    loading = null;
                }
            }
            var behaviours = Objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.isActiveAndEnabled).ToList();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                if (behaviour.isActiveAndEnabled)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            // FixedUpdate runs exactly once per frame, not on Unity's fixed time step, and
            // LateUpdate is never called.
            foreach (var name in new[] { "FixedUpdate", "Update" })
            {
                foreach (var behaviour in behaviours.Where(b => b.isActiveAndEnabled))
                {
                    Call(behaviour, name);
                }
            }
            foreach (var coroutine in coroutines.ToList())
            {
                if (coroutines.Contains(coroutine) && Ready(coroutine) && !Step(coroutine))
                {
                    coroutines.Remove(coroutine);
                }
            }
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 0.0001f && !QuitRequested; t += Time.deltaTime)
            {
                Frame();
            }
        }

        /// <summary>
        /// Tells every active script that the player left the game or came back.
        /// </summary>
        public static void Focus(bool focus)
        {
            foreach (var behaviour in Objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.isActiveAndEnabled).ToList())
            {
                Call(behaviour, "OnApplicationFocus", focus);
            }
        }

        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (var child in root.transform.children.ToList())
            {
                foreach (var g in Tree(child.gameObject))
                {
                    yield return g;
                }
            }
        }

        /// <summary>
        /// Brings each script under root in line with its object's state: Awake on the first
        /// activation, OnEnable or OnDisable when that state changes.
        /// </summary>
        internal static void Refresh(GameObject root)
        {
            if (building)
            {
                return;
            }
            foreach (var go in Tree(root).ToList())
            {
                foreach (var behaviour in go.components.OfType<MonoBehaviour>().ToList())
                {
                    bool active = go.activeInHierarchy;
                    if (active && !behaviour.awoken)
                    {
                        behaviour.awoken = true;
                        Call(behaviour, "Awake");
                    }
                    bool live = behaviour.isActiveAndEnabled;
                    if (live && !behaviour.live)
                    {
                        behaviour.live = true;
                        Call(behaviour, "OnEnable");
                    }
                    else if (!live && behaviour.live)
                    {
                        behaviour.live = false;
                        Call(behaviour, "OnDisable");
                    }
                    if (!active)
                    {
                        behaviour.StopAllCoroutines();
                    }
                }
            }
        }

        /// <summary>
        /// Objects unloaded here also get no OnDisable or OnDestroy, unlike Unity.
        /// </summary>
        internal static void Unload(GameObject root)
        {
            foreach (var go in Tree(root).ToList())
            {
                go.destroyed = true;
                foreach (var behaviour in go.components.OfType<MonoBehaviour>())
                {
                    Drop(behaviour);
                }
            }
        }

        internal static void Drop(MonoBehaviour behaviour)
        {
            if (behaviour != null)
            {
                behaviour.StopAllCoroutines();
            }
        }

        private static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        internal static MethodInfo Method(Type type, string name)
        {
            MethodInfo found;
            var key = type.FullName + "." + name;
            if (!methods.TryGetValue(key, out found))
            {
                methods[key] = found = Lookup(type, name);
            }
            return found;
        }

        private static MethodInfo Lookup(Type type, string name)
        {
            for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                if (method != null)
                {
                    return method;
                }
            }
            return null;
        }

        internal static void Call(MonoBehaviour behaviour, string name, params object[] args)
        {
            var method = Method(behaviour.GetType(), name);
            if (method != null)
            {
                Call(behaviour, method, method.GetParameters().Length == args.Length ? args : new object[0]);
            }
        }

        /// <summary>
        /// Calls a script method; an exception is printed as Unity logs it and the frame goes on.
        /// </summary>
        internal static void Call(MonoBehaviour behaviour, MethodInfo method, object[] args)
        {
            try
            {
                var routine = method.Invoke(behaviour, args) as IEnumerator;
                if (routine != null)
                {
                    behaviour.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        internal static void Report(Exception e)
        {
            var trace = (e.StackTrace ?? string.Empty).Split('\n')[0].Split('[')[0].Trim();
            Print(e.GetType().Name + ": " + e.Message + (trace.Length > 0 ? " (" + trace + ")" : string.Empty));
        }

        /// <summary>
        /// Only these three kinds are waited on; a yielded IEnumerator or Coroutine is neither run
        /// nor waited for, and the routine goes on next frame as after yield null.
        /// </summary>
        internal static bool Ready(Coroutine coroutine)
        {
            var wait = coroutine.wait;
            if (wait is WaitForSeconds)
            {
                return Time.time >= coroutine.until - 0.0001f;
            }
            if (wait is AsyncOperation)
            {
                return ((AsyncOperation)wait).isDone;
            }
            if (wait is WWW)
            {
                return ((WWW)wait).isDone;
            }
            return true;
        }

        internal static bool Step(Coroutine coroutine)
        {
            try
            {
                if (!coroutine.routine.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Report(e);
                return false;
            }
            coroutine.wait = coroutine.routine.Current;
            var seconds = coroutine.wait as WaitForSeconds;
            if (seconds != null)
            {
                coroutine.until = Time.time + seconds.seconds;
            }
            return true;
        }
    }
}
