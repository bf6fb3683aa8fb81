// Stand-in for Unity (UnityEngine): the player loop, scenes, time and input. Engine is the
// example's side only: it registers scene builders, runs frames and delivers the player's input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float due;
        }

        private const float FRAME = 1f / 60;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static bool loading;
        internal static float time;
        internal static string sceneName;
        internal static string pendingScene;
        /// <summary>Raised once a frame after Update: tweens and answers of the ad stand-in.</summary>
        internal static event Action Tick;
        /// <summary>Raised when a new run starts, for stand-ins that keep state of their own.</summary>
        internal static event Action Restart;

        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static GameObject touched;

        public static bool HasQuit { get; internal set; }

        /// <summary>The root objects of the loaded scenes, kept ones included.</summary>
        public static IEnumerable<GameObject> Roots
        {
            get { return objects.Where(g => g.transform.parent == null).ToList(); }
        }

        public static void Register(string scene, Action build)
        {
            builders[scene] = build;
        }

        /// <summary>Clears everything of an earlier run and loads the first scene.</summary>
        public static void Start(string scene)
        {
            foreach (GameObject g in objects.ToList()) DestroyNow(g);
            invokes.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            keys.Clear();
            Tick = null;
            Restart?.Invoke();
            time = 0;
            Time.timeScale = 1;
            pendingScene = null;
            touched = null;
            Input.touchCount = 0;
            HasQuit = false;
            Load(scene);
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FRAME); i++)
            {
                Step();
            }
        }

        public static void Step()
        {
            time += Time.deltaTime;
            List<Behaviour> behaviours = Starts();
            foreach (Behaviour b in behaviours.Where(b => b.started).ToList())
            {
                if (Runs(b)) Call(b, "Update");
            }
            foreach (Invocation i in invokes.Where(i => i.due <= time).OrderBy(i => i.due).ToList())
            {
                if (invokes.Remove(i) && !i.owner.destroyed) Call(i.owner, i.method);
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                // Whatever the routine yields is ignored, so WaitForSeconds or a nested routine
                // waits just one frame; Unity honours them.
                if (coroutines.Contains(c) && (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy || !c.routine.MoveNext()))
                {
                    coroutines.Remove(c);
                }
            }
            Tick?.Invoke();
            foreach (Behaviour b in behaviours.Where(b => b.started))
            {
                if (Runs(b)) Call(b, "LateUpdate");
            }
            keys.Clear();
            foreach (Object o in destroyQueue.ToList())
            {
                if (o is GameObject g) DestroyNow(g);
                else if (o is Component c && c.gameObject.components.Remove(c)) c.destroyed = true;
            }
            destroyQueue.Clear();
            if (pendingScene != null)
            {
                Load(pendingScene);
            }
        }

        public static void Click(string name)
        {
            GameObject target = Find(name);
            if (target.GetComponent<Toggle>() is Toggle toggle)
            {
                toggle.isOn = !toggle.isOn;
            }
            else if (target.GetComponent<Button>() is Button button && button.interactable)
            {
                button.onClick.Invoke();
            }
        }

        public static void Choose(string name, int index)
        {
            Find(name).GetComponent<Dropdown>().value = index;
        }

        /// <summary>The key reads as pressed during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            keys.Add(key);
        }

        public static void Press(string name)
        {
            foreach (IPointerDownHandler h in Find(name).GetComponents<IPointerDownHandler>())
            {
                h.OnPointerDown(new PointerEventData(EventSystem.current));
            }
        }

        public static void Release(string name)
        {
            foreach (IPointerUpHandler h in Find(name).GetComponents<IPointerUpHandler>())
            {
                h.OnPointerUp(new PointerEventData(EventSystem.current));
            }
        }

        /// <summary>Calls the method on the object, as SendMessage does.</summary>
        public static void Send(string name, string method)
        {
            Find(name).SendMessage(method);
        }

        /// <summary>A finger goes down on the object's collider.</summary>
        public static void Touch(string name)
        {
            touched = Find(name);
            Input.touchCount = 1;
            Input.mousePosition = Camera.main.WorldToScreenPoint(touched.transform.position);
            // Sent straight to the named object, with no raycast, no collider needed and nothing
            // in front able to catch it; Unity sends OnMouseDown to the collider under the
            // pointer.
            touched.SendMessage("OnMouseDown");
        }

        /// <summary>The finger moves to a point in world units.</summary>
        public static void Move(Vector2 world)
        {
            Input.mousePosition = Camera.main.WorldToScreenPoint(world);
            // Sent once per Move; Unity sends OnMouseDrag every frame while the button is held,
            // moved or not.
            touched.SendMessage("OnMouseDrag");
        }

        public static void Lift()
        {
            touched.SendMessage("OnMouseUp");
            Input.touchCount = 0;
            touched = null;
        }

        internal static void Wake(GameObject g)
        {
            if (!g.inScene || loading || !g.activeInHierarchy)
            {
                return;
            }
            g.live = true;
            foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
            {
                if (!g.activeInHierarchy) return;
                if (!b.awoken) Awake(b);
            }
            foreach (Transform child in g.transform.children.ToList())
            {
                Wake(child.gameObject);
            }
        }

        internal static void Awake(Behaviour b)
        {
            b.awoken = true;
            // Only Awake is called; Unity follows it with OnEnable, and the frame loop here never
            // calls OnEnable, OnDisable, FixedUpdate or OnDestroy.
            Call(b, "Awake");
        }

        /// <summary>Calls a method by name, private ones included, as SendMessage does.</summary>
        internal static void Call(Object target, string method, params object[] args)
        {
            var key = (target.GetType(), method, args.Length);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = target.GetType(); m == null && t != null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(i => i.Name == method && i.GetParameters().Length == args.Length);
                }
                methods[key] = m;
            }
            // DoNotWrapExceptions lets an exception from the script escape and end the Step; Unity
            // logs such an exception and goes on with the other scripts.
            m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        /// <summary>Starts what has not started yet; hands back the awake behaviours of active objects.</summary>
        private static List<Behaviour> Starts()
        {
            List<Behaviour> behaviours = objects.Where(g => g.live && g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).Where(b => b.awoken).ToList();
            foreach (Behaviour b in behaviours.Where(b => !b.started))
            {
                if (Runs(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            return behaviours;
        }

        private static bool Runs(Behaviour b)
        {
            return b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;
        }

        /// <summary>Input arrives in a frame's update, so what has not started starts first.</summary>
        private static GameObject Find(string name)
        {
            Starts();
            return GameObject.Find(name) ?? throw new UnityException("no active object named " + name);
        }

        private static void DestroyNow(GameObject g)
        {
            g.destroyed = true;
            objects.Remove(g);
            g.transform.parent?.children.Remove(g.transform);
            foreach (Component c in g.components) c.destroyed = true;
            foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
        }

        /// <summary>
        /// Destroys what is not kept, builds the named scene, then wakes its active objects.
        /// </summary>
        private static void Load(string scene)
        {
            pendingScene = null;
            Action build = builders.TryGetValue(scene, out Action b) ? b : throw new UnityException("no scene named " + scene);
            foreach (GameObject g in Roots.Where(g => !g.kept)) DestroyNow(g);
            sceneName = scene;
            Debug.Log("scene: " + scene);
            loading = true;
            try
            {
                build();
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject g in Roots) Wake(g);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;

        /// <summary>A frame is 1/60 s, scaled by timeScale.</summary>
        public static float deltaTime
        {
            // Unity measures the real time between frames; here every frame lasts the same.
            get { return timeScale / 60f; }
        }
    }

    public static class Input
    {
        public static int touchCount { get; internal set; }
        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keys.Contains(key);
        }
    }

    public enum KeyCode
    {
        Escape = 27
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>The scene loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.pendingScene = sceneName;
        }

        public static Scene GetActiveScene()
        {
            // Only the name is filled in; Unity's Scene also carries the build index, path and
            // load state.
            return new Scene { name = Engine.sceneName };
        }
    }
}
