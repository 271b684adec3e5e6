// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform and RectTransform, as plain C# objects that the frame loop drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>Removes the object at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
                EngineLoop.destroyQueue.Add(obj);
        }

        /// <summary>
        /// Copies the GameObject of the original with its children and components; references
        /// inside the copy point at the copied parts. The copy comes to life unless the loop is
        /// still loading.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = source.CopyTree(null, map);
            copy.name = source.name + "(Clone)";
            foreach (Component component in map.Values.OfType<Component>())
                Repoint(component, map);
            EngineLoop.Wake(copy);
            return (T)map[original];
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Components stay in live after their object is deactivated, so this can return
            // inactive ones, which Unity leaves out.
            return EngineLoop.live.OfType<T>().ToArray();
        }

        /// <summary>The instance fields of the component's own classes, base classes included.</summary>
        internal static IEnumerable<FieldInfo> Fields(Component component)
        {
            for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return field;
        }

        static void Repoint(Component component, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in Fields(component))
            {
                object value = field.GetValue(component);
                // Arrays stay shared between original and copy and their elements are not
                // repointed, while Unity copies serialized arrays and remaps references inside
                // them.
                if (value is Object obj && map.TryGetValue(obj, out Object copied))
                    field.SetValue(component, copied);
                else if (value is IList && !(value is Array))
                {
                    var copy = (IList)Activator.CreateInstance(value.GetType(), value);
                    for (int i = 0; i < copy.Count; i++)
                        if (copy[i] is Object item && map.TryGetValue(item, out Object copiedItem))
                            copy[i] = copiedItem;
                    field.SetValue(component, copy);
                }
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool destroyed;

        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }

        public GameObject(string name = "GameObject", params Type[] componentTypes)
        {
            this.name = name;
            transform = (Transform)Attach(componentTypes.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            EngineLoop.Created(this);
            foreach (Type type in componentTypes.Where(t => !typeof(Transform).IsAssignableFrom(t)))
                AddComponent(type);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            EngineLoop.Wake(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = Attach((Component)Activator.CreateInstance(type, true));
            EngineLoop.Wake(this);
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

        /// <summary>
        /// Serialized lists and strings are never null in the engine, so they start empty here.
        /// </summary>
        Component Attach(Component component)
        {
            component.gameObject = this;
            foreach (FieldInfo field in Fields(component))
            {
                bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField));
                if (serialized && field.GetValue(component) == null && (field.FieldType == typeof(string) || field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
                    field.SetValue(component, field.FieldType == typeof(string) ? "" : Activator.CreateInstance(field.FieldType));
            }
            components.Add(component);
            return component;
        }

        internal GameObject CopyTree(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = (GameObject)MemberwiseClone();
            copy.components = new List<Component>();
            map[this] = copy;
            foreach (Component component in components)
            {
                // MemberwiseClone carries over every field, private and unserialized ones too,
                // which Unity leaves at their initial values in a copy, and nested class instances
                // stay shared where Unity copies serializable ones.
                var copied = (Component)component.MemberwiseCopy();
                copied.gameObject = copy;
                copied.awake = false;
                if (copied is MonoBehaviour behaviour)
                    behaviour.started = false;
                copy.components.Add(copied);
                map[component] = copied;
            }
            copy.transform = (Transform)map[transform];
            copy.transform.children = new List<Transform>();
            copy.transform.parent = parent;
            foreach (Transform child in transform.children)
                child.gameObject.CopyTree(copy.transform, map);
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool awake;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal object MemberwiseCopy()
        {
            return MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Runs the routine up to its first yield now, and on from there every frame.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // Nothing is returned here, while Unity returns a Coroutine that can be yielded on or
            // stopped.
            EngineLoop.Run(this, routine);
        }

        public void StartCoroutine(string methodName)
        {
            StartCoroutine((IEnumerator)EngineLoop.Method(GetType(), methodName).Invoke(this, null));
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        /// <summary>
        /// A plain field: moving a parent does not move its children here, while Unity's position
        /// follows the parent chain.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        /// <summary>Turns the transform by angle degrees about the axis through its own position.</summary>
        public void RotateAround(Vector3 axis, float angle)
        {
            rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    public class RectTransform : Transform { }
}
