// Stand-in for Unity (UnityEngine): objects, game objects, components and transforms, as far as the
// game's scripts and the example's scenes use them. Not Unity's code; written from its callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// No == overload: a destroyed object still differs from null, where Unity's Object equals null
    /// once destroyed; the code here reads the destroyed flag instead.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        /// <summary>
        /// Copies the whole hierarchy; the copy's references into the original point at the copy's
        /// own parts. The copy wakes at once when it is active in the scene.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, map);
            copy.name = source.name + "(Clone)";
            foreach (Component c in map.Values.OfType<Component>())
            {
                Remap(c, map);
            }
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            Engine.Wake(copy);
            return (T)map[original];
        }

        public static void Destroy(Object obj)
        {
            Engine.destroyQueue.Add(obj);
        }

        /// <summary>
        /// Flags any object; Load spares kept roots only, so a kept child goes with its root, while
        /// Unity expects a root object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? (target as Component).gameObject).kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject g in Engine.objects)
            {
                T found = g.activeInHierarchy ? g.GetComponent<T>() : null;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, true);
            copy.activeSelf = source.activeSelf;
            map[source] = copy;
            foreach (Component c in source.components)
            {
                // MemberwiseClone copies every field, non-serialized ones too, and shares lists
                // and other references with the original; Unity copies serialized fields only,
                // lists included.
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is Behaviour b)
                {
                    b.awoken = b.started = false;
                }
                copy.components.Add(clone);
                map[c] = clone;
            }
            copy.transform = (Transform)map[source.transform];
            copy.transform.parentTransform = null;
            copy.transform.children = new List<Transform>();
            foreach (Transform child in source.transform.children)
            {
                Transform childCopy = Copy(child.gameObject, map).transform;
                childCopy.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy);
            }
            return copy;
        }

        private static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    // Only plain fields, arrays and UnityEvents are redirected to the copy;
                    // references held in a List still point into the original, which Unity would
                    // redirect.
                    if (value is Object o && map.TryGetValue(o, out Object mapped))
                    {
                        f.SetValue(c, mapped);
                    }
                    else if (value is Object[] array)
                    {
                        var copy = (Object[])array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            if (copy[i] != null && map.TryGetValue(copy[i], out mapped)) copy[i] = mapped;
                        }
                        f.SetValue(c, copy);
                    }
                    else if (value is UnityEventBase e)
                    {
                        f.SetValue(c, e.Copy(map));
                    }
                }
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;
        internal bool live;
        internal bool kept;

        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; internal set; }
        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Made while a scene loads, the object belongs to it; made outside, it is an asset (a
        /// prefab) that never wakes, updates or is found.
        /// </summary>
        public GameObject(string name, params Type[] components) : this(name, Engine.loading)
        {
            transform = (Transform)AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (Type t in components.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(t);
            }
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            if (inScene)
            {
                Engine.objects.Add(this);
            }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value)
            {
                Engine.Wake(this);
            }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return new T[0];
            }
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds what [RequireComponent] asks for first. Array fields start empty, as Unity's
        /// serializer leaves them.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(r.type.IsInstanceOfType)) AddComponent(r.type);
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            foreach (FieldInfo f in type.GetFields().Where(f => !f.IsStatic && f.FieldType.IsArray && f.GetValue(c) == null))
            {
                f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
            }
            components.Add(c);
            if (live && activeInHierarchy && c is Behaviour b)
            {
                Engine.Awake(b);
            }
            return c;
        }

        public static GameObject Find(string name)
        {
            // Matches whole names only; Unity also reads a name with slashes as a path down the
            // hierarchy.
            return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public void SendMessage(string methodName)
        {
            foreach (Component c in components.ToArray())
            {
                // A name that no component has is skipped silently; Unity's SendMessage logs an
                // error when nothing receives it.
                Engine.Call(c, methodName);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform
        {
            get { return gameObject.transform; }
        }
        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }
    }

    public class Behaviour : Component
    {
        internal bool awoken;
        internal bool started;

        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Calls the method by name after that many seconds of scaled time.</summary>
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Engine.time + time });
        }

        public void CancelInvoke()
        {
            Engine.invokes.RemoveAll(i => i.owner == this);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        }

        /// <summary>Runs the routine to its first yield now, then one step a frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            // Runs even on an inactive object, where Unity refuses with an error; Step drops it on
            // the next frame.
            if (routine.MoveNext())
            {
                Engine.coroutines.Add(coroutine);
            }
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.coroutines.Remove(routine);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
    }

    /// <summary>
    /// A 2D transform: position, scale and a rotation about z, each relative to the parent.
    /// </summary>
    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        internal Transform parentTransform;
        private float angle;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public int childCount
        {
            get { return children.Count; }
        }
        public Transform parent
        {
            get { return parentTransform; }
        }
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }
        public Vector3 eulerAngles
        {
            // The plain sum of turns up the chain, not wrapped into 0 to 360 like Unity's; after
            // Rotate by -90 this reads -90, Unity 270.
            get { return new Vector3(0, 0, WorldAngle); }
        }
        private float WorldAngle
        {
            get { return angle + (parentTransform == null ? 0 : parentTransform.WorldAngle); }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            // Only the position is kept; angle and scale stay local, so the world rotation and
            // scale follow the new parent, where Unity keeps all three.
            if (worldPositionStays)
            {
                position = world;
            }
        }

        public void Rotate(Vector3 eulers)
        {
            angle += eulers.z;
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector2 scale = LossyScale();
            return position + Turn(new Vector3(point.x * scale.x, point.y * scale.y, point.z), WorldAngle);
        }

        private Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector2 scale = LossyScale();
            Vector3 local = Turn(point - position, -WorldAngle);
            return new Vector3(local.x / scale.x, local.y / scale.y, local.z);
        }

        private Vector2 LossyScale()
        {
            Vector2 own = localScale;
            Vector2 above = parentTransform == null ? new Vector2(1, 1) : parentTransform.LossyScale();
            return new Vector2(own.x * above.x, own.y * above.y);
        }

        private static Vector3 Turn(Vector3 v, float degrees)
        {
            double r = degrees * Math.PI / 180;
            return new Vector3((float)(v.x * Math.Cos(r) - v.y * Math.Sin(r)), (float)(v.x * Math.Sin(r) + v.y * Math.Cos(r)), v.z);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        /// <summary>Anchors sit at the parent's centre, so this is the local x and y.</summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
