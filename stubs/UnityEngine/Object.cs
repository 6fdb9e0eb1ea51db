// Stand-in for the Unity engine (see README): objects, components, the transform hierarchy,
// active state, cloning and destruction, run the way the project's scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        /// <summary>
        /// This compares references only, so a destroyed object's Equals(null) is false; in Unity,
        /// Equals follows == and a destroyed object equals null.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        /// <summary>
        /// Clones the whole hierarchy of a GameObject (or of a component's GameObject, returning the
        /// clone's component), then runs Awake and OnEnable where the clone is active.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // An original that is neither a GameObject nor a Component, such as a
            // ScriptableObject, throws InvalidCastException here; Unity clones those as well.
            GameObject source = original is Component c ? c.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            GameObject clone = Cloner.CloneHierarchy(source, map);
            clone.name = source.name + "(Clone)";
            Cloner.CopyFields(map);
            if (parent != null) clone.transform.SetParent(parent, false);
            Host.Activate(clone);
            return (T)map[original];
        }

        /// <summary>Runs OnDisable and OnDestroy at once; the object then compares equal to null.</summary>
        public static void Destroy(Object obj)
        {
            // Unity defers destruction to the end of the current frame. Here the object is
            // unparented, and it and its children are destroyed, before Destroy returns.
            if (obj == null) return;
            if (obj is GameObject go)
            {
                go.transform.SetParent(null, true);
                foreach (var t in go.transform.SelfAndDescendants().ToList())
                {
                    foreach (var component in t.gameObject.components.ToList()) Host.DestroyComponent(component);
                    t.gameObject.destroyed = true;
                    Host.gameObjects.Remove(t.gameObject);
                }
            }
            else if (obj is Component component && !(obj is Transform))
            {
                Host.DestroyComponent(component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        /// <summary>
        /// Empty in this stub; in Unity the object would survive the loading of another scene.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        /// <summary>Components of active objects in the scene, in the order they were made.</summary>
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Host.gameObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Type[0]) { }

        /// <summary>Passing typeof(RectTransform) gives the object a RectTransform, as for UI objects.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            var transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Host.gameObjects.Add(this);
            foreach (var type in components.Where(t => t != typeof(RectTransform) && t != typeof(Transform)))
            {
                AddComponent(type);
            }
        }

        public Transform transform => (Transform)components[0];

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Runs OnDisable (and stops coroutines) or Awake and OnEnable down the hierarchy.</summary>
        public void SetActive(bool value)
        {
            if (active == value) return;
            if (!value) Host.Deactivate(this);
            active = value;
            if (value) Host.Activate(this);
        }

        /// <summary>Sets the flag with no callbacks; for the host while it builds assets.</summary>
        internal void SetActiveSilently(bool value) => active = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type) == null) AddComponent(require.m_Type);
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            Cloner.FillSerializedFields(component);
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Host.behaviours.Add(behaviour);
                if (activeInHierarchy) Host.Wake(behaviour);
            }
            return component;
        }

        internal Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>Looks on this object first, then down its children (hidden ones too).</summary>
        public T GetComponentInChildren<T>() =>
            transform.SelfAndDescendants().SelectMany(t => t.gameObject.components).OfType<T>().FirstOrDefault();

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        /// <summary>Runs the named method on every script of this object, as Unity's messages do.</summary>
        public void SendMessage(string methodName)
        {
            // A method name that no script defines is ignored here; Unity's default SendMessage
            // logs an error that the message has no receiver.
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) Host.Call(behaviour, methodName);
        }

        /// <summary>The first active object of that name in the scene.</summary>
        public static GameObject Find(string name) =>
            Host.gameObjects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        internal Transform() { }

        public Transform parent { get => parentTransform; set => SetParent(value); }

        public int childCount => children.Count;

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        /// <summary>A direct child by name, hidden ones too.</summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 worldPosition = position, worldScale = lossyScale;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (!worldPositionStays) return;
            rotation = worldRotation;
            position = worldPosition;
            Vector3 parentScale = p == null ? Vector3.one : p.lossyScale;
            localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
        }

        static float Divide(float a, float b) => b == 0 ? 0 : a / b;

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        internal Vector3 lossyScale
        {
            get
            {
                Vector3 p = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }

        public Vector3 position
        {
            get
            {
                if (parentTransform == null) return localPosition;
                Vector3 s = parentTransform.lossyScale;
                Vector3 scaled = new Vector3(localPosition.x * s.x, localPosition.y * s.y, localPosition.z * s.z);
                return parentTransform.position + parentTransform.rotation * scaled;
            }
            set
            {
                if (parentTransform == null) { localPosition = value; return; }
                Vector3 s = parentTransform.lossyScale;
                Vector3 local = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
                localPosition = new Vector3(Divide(local.x, s.x), Divide(local.y, s.y), Divide(local.z, s.z));
            }
        }

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (var child in children.ToList())
                foreach (var t in child.SelfAndDescendants())
                    yield return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, enabledCalled, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>
        /// Runs the routine up to its first yield at once, then once a frame after Update; a
        /// WaitForSeconds holds it until that much real time has gone by.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(routine);
            coroutines.Add(coroutine);
            coroutine.Step(Time.frameCount);
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in coroutines) c.done = true;
            coroutines.Clear();
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only the constructor runs here; Unity's CreateInstance also calls Awake and OnEnable on
        /// the new instance.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    public sealed class Coroutine
    {
        readonly IEnumerator routine;
        double resumeAt;
        int lastFrame = -1;
        internal bool done;

        internal Coroutine(IEnumerator routine) { this.routine = routine; }

        /// <summary>Resumes the routine at most once a frame.</summary>
        internal void Step(int frame)
        {
            if (done || lastFrame == frame || Time.time < resumeAt) return;
            lastFrame = frame;
            try
            {
                if (!routine.MoveNext()) { done = true; return; }
                // Any other yielded value, including a Coroutine or a nested IEnumerator, simply
                // resumes the next frame; Unity would wait for a yielded coroutine to finish.
                // WaitForSeconds also counts real time here, not Unity's scaled time.
                if (routine.Current is WaitForSeconds wait) resumeAt = Time.time + wait.seconds;
            }
            catch (Exception e)
            {
                done = true;
                Debug.LogException(e);
            }
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Copies a hierarchy the way Instantiate does.</summary>
    static class Cloner
    {
        internal static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            clone.SetActiveSilently(source.activeSelf);
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (var component in source.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.gameObject = clone;
                clone.components.Add(copy);
                if (copy is MonoBehaviour behaviour) Host.behaviours.Add(behaviour);
                map[component] = copy;
            }
            foreach (Transform child in source.transform)
            {
                CloneHierarchy(child.gameObject, map).transform.SetParent(clone.transform, false);
            }
            return clone;
        }

        /// <summary>
        /// Copies what Unity serializes (public and [SerializeField] fields), pointing references
        /// into the original hierarchy at their clones.
        /// </summary>
        internal static void CopyFields(Dictionary<Object, Object> map)
        {
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Transform from && pair.Value is Transform to)
                {
                    to.localPosition = from.localPosition;
                    to.localRotation = from.localRotation;
                    to.localScale = from.localScale;
                    if (from is RectTransform rect) ((RectTransform)to).sizeDelta = rect.sizeDelta;
                    continue;
                }
                if (!(pair.Key is Component)) continue;
                foreach (var field in SerializedFields(pair.Key.GetType()).Where(f => IsCopied(f.FieldType)))
                {
                    field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
                }
            }
        }

        /// <summary>
        /// What Unity's deserializer leaves in a new component: no serialized string, array, list
        /// or [Serializable] class is null.
        /// </summary>
        internal static void FillSerializedFields(Component component)
        {
            foreach (var field in SerializedFields(component.GetType()).Where(f => f.GetValue(component) == null))
            {
                var type = field.FieldType;
                if (type == typeof(string)) field.SetValue(component, "");
                else if (type.IsArray) field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
                else if ((type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) ||
                    (type.IsSerializable && !type.IsAbstract && !typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null))
                    field.SetValue(component, Activator.CreateInstance(type));
            }
        }

        /// <summary>The public and [SerializeField] fields of the script and its bases.</summary>
        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != typeof(MonoBehaviour) && type != typeof(Component) && type != null; type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && !field.IsNotSerialized && !field.IsInitOnly)
                        yield return field;
        }

        /// <summary>
        /// A field whose type is a [Serializable] class, or an array or list of one, is not copied,
        /// so the clone keeps what its own constructor and initializers set; Unity copies such
        /// fields by value.
        /// </summary>
        static bool IsCopied(Type type) =>
            type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type) ||
            (type.IsArray && IsCopied(type.GetElementType())) ||
            (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && IsCopied(type.GetGenericArguments()[0]));

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var clone) ? clone : o;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }
}
