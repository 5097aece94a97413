// Stand-in for Unity (UnityEngine), not Unity: objects, components and the serializer's defaults,
// only the members that src/, stubs/ and example/ call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None, HideInHierarchy }

    public class Object
    {
        public string name { get; set; }
        public HideFlags hideFlags;

        /// <summary>
        /// Casts to GameObject, so passing a component or an asset throws InvalidCastException
        /// here, whereas Unity can clone any Object; Awake on the copy waits for the next Frame
        /// instead of running inside this call.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            var copy = ((GameObject)original).Clone();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var copy = (GameObject)Instantiate(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (obj != null) PlayerLoop.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((target as Component)?.gameObject ?? (GameObject)target).keep = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, inScene, keep, destroyed;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            PlayerLoop.AddRoot(this);
        }

        // Stand-in only: a prefab is an object kept out of the scene.
        public static GameObject CreatePrefab(string name)
        {
            var prefab = new GameObject(name);
            PlayerLoop.RemoveRoot(prefab);
            return prefab;
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null ? inScene : transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only sets the flag, so no OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => active = value;

        /// <summary>
        /// Awake runs at the next Frame, not inside this call as in Unity, and adding a Transform
        /// replaces the existing one where Unity refuses to add a second.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            if (component is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            Serializer.Fill(component);
            return Attach(component);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => PlayerLoop.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        // Deep copy with children and components, field values copied.
        internal GameObject Clone()
        {
            var copy = new GameObject(name) { tag = tag, active = active, hideFlags = hideFlags };
            copy.components.Clear();
            foreach (var c in components)
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsDefined(typeof(NonSerializedAttribute))) f.SetValue(n, f.GetValue(c));
                copy.Attach(n);
                if (n is Transform nt) copy.transform = nt;
            }
            foreach (Transform child in transform)
                child.gameObject.Clone().transform.SetParent(copy.transform, false);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        [NonSerialized] internal bool awoken, started;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);
        public static void print(object message) => Console.WriteLine(message);
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var instance = (ScriptableObject)Activator.CreateInstance(type);
            Serializer.Fill(instance);
            return instance;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so AddComponent adds no required component here, unlike Unity.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    // As Unity's serializer leaves them: no serialized list, array or [Serializable] class field is null.
    static class Serializer
    {
        internal static void Fill(object target)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.GetValue(target) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                    var type = f.FieldType;
                    if (type.IsArray)
                        f.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                    else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)
                        || type.IsClass && type != typeof(string) && !type.IsSubclassOf(typeof(Object))
                            && type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null)
                    {
                        var value = Activator.CreateInstance(type);
                        if (!(value is IList)) Fill(value);
                        f.SetValue(target, value);
                    }
                }
        }
    }
}
