// A plain stand-in for the Unity engine, which can't be had here: not Unity's code, only the members
// that src/ and example/ call, each doing what Unity does with it. Objects, components and prefab copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // As in Unity, a destroyed Object compares equal to null.
        public static bool operator ==(Object a, Object b) { return (object)a == (object)b || Gone(a) && Gone(b); }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object o) { return base.Equals(o); }

        public override int GetHashCode() { return base.GetHashCode(); }

        static bool Gone(Object o) { return (object)o == null || o.destroyed; }

        /// <summary>
        /// Copies the whole GameObject with its components into the scene; a component passed in gives back
        /// the copy's component.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.components.Clear();
            foreach (Component c in source.components) copy.Add(c.Clone());
            return original is GameObject ? copy : (Object)copy.components[source.components.IndexOf((Component)original)];
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Instantiate(original);
            (copy as GameObject ?? ((Component)copy).gameObject).transform.position = position;
            return copy;
        }

        public static void Destroy(Object o)
        {
            o.destroyed = true;
            if (o is GameObject go)
            {
                go.components.ForEach(c => c.destroyed = true);
                Engine.objects.Remove(go);
            }
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.SelectMany(o => o.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform { get { return GetComponent<Transform>(); } }

        public T AddComponent<T>() where T : Component, new() { return (T)Add(new T()); }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.name == name); }

        // Each public List field gets a list of its own, empty where it was null, as Unity's serializer
        // gives a scene's objects; prefabs, which Unity does not wake, get no Awake.
        internal Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(c, f.GetValue(c) == null ? Activator.CreateInstance(f.FieldType) : Activator.CreateInstance(f.FieldType, f.GetValue(c)));
            if (Engine.objects.Contains(this)) Engine.Call(c, "Awake");
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public Transform transform { get { return gameObject.transform; } }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        internal virtual Component Clone() { return (Component)MemberwiseClone(); }
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time) { Engine.invokes.Add(Tuple.Create(this, methodName, Time.time + time)); }

        // Runs the routine to its first yield now, and on from there once a frame.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) Engine.coroutines.Add(Tuple.Create(this, routine, Engine.frame));
        }
    }

    public class Material
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Renderer : Component
    {
        public Material material = new Material();

        internal override Component Clone()
        {
            Renderer copy = (Renderer)base.Clone();
            copy.material = new Material();
            copy.material.color = material.color;
            return copy;
        }
    }

    public class AudioSource : Component
    {
        public float volume = 1;
        internal bool playing;

        public void Play() { playing = true; }

        public void Stop() { playing = false; }
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { }
    }

    public class ExecuteInEditMode : Attribute { }
}
