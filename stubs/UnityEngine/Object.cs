// Stand-in for the Unity engine, not the engine itself: objects, components and their copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        internal virtual bool Destroyed => destroyed;

        static bool Alive(Object o) => (object)o != null && !o.Destroyed;

        public static implicit operator bool(Object o) => Alive(o);

        public static bool operator ==(Object a, Object b) => (object)a == null || (object)b == null ? Alive(a) == Alive(b) : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => base.Equals(other);

        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original, Transform parent) => Instantiate(original, parent.position, parent.rotation, parent);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            // The copy's references to the original's own parts point at the copy's parts.
            GameObject clone = (GameObject)original.MemberwiseClone();
            // Only the object's own components are copied, not child objects, and arrays and lists
            // in their fields stay shared with the original. Unity's Instantiate copies the whole
            // hierarchy and gives the copy its own serialized arrays and lists.
            clone.components = new List<Component>();
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { [original] = clone };
            foreach (Component component in original.components)
            {
                Component copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                copy.awoken = copy.started = false;
                map[component] = copy;
                clone.components.Add(copy);
            }
            foreach (Component copy in clone.components)
            {
                for (Type type = copy.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(copy);
                        if (value != null && map.TryGetValue(value, out object own))
                        {
                            field.SetValue(copy, own);
                        }
                        else if (value is UnityEvent unityEvent)
                        {
                            field.SetValue(copy, unityEvent.Remap(map));
                        }
                    }
                }
            }
            clone.transform = (Transform)map[original.transform];
            clone.transform.parent = parent;
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            // The copy is always active, even when the original is not. Unity keeps the original's
            // active state.
            clone.activeSelf = true;
            Engine.objects.Add(clone);
            foreach (MonoBehaviour behaviour in clone.components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Awake(behaviour);
            }
            return clone;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.destroys.Add((obj, Time.time + t));
        }

        public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() => Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public bool activeSelf = true;
        internal List<Component> components = new List<Component>();

        public Transform transform { get; internal set; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake is not called here; it waits for the next Engine.Step. Unity calls Awake
            // inside AddComponent on an active object.
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            // Only the flag changes; no OnEnable or OnDisable is called, unlike in Unity.
            activeSelf = value;
        }

        public bool CompareTag(string tag) => this.tag == tag;
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        internal override bool Destroyed => destroyed || gameObject.destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }
    }

    public class ScriptableObject : Object
    {
    }

    /// <summary>
    /// Positions are kept relative to the parent's position; the parent's rotation and scale do
    /// not carry over to children.
    /// </summary>
    public class Transform : Component
    {
        public Transform parent;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        Vector3 localPosition;

        public Vector3 position
        {
            get => parent ? parent.position + localPosition : localPosition;
            set => localPosition = parent ? value - parent.position : value;
        }

        public void Rotate(float x, float y, float z)
        {
            rotation = Quaternion.Euler(0f, 0f, rotation.eulerAngles.z + z);
        }

        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }
}
