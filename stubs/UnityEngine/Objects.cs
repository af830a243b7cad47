// Stand-in for the Unity engine: game objects, their components and the messages between them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        public string name;

        public static void Destroy(Object obj, float t = 0.0f)
        {
            // Only a GameObject can be destroyed here, since a component passed in fails the cast,
            // while Unity's Destroy also removes a single component.
            Engine.destroys.Add(new KeyValuePair<GameObject, float>((GameObject)obj, Time.time + t));
        }

        public static void DontDestroyOnLoad(Object target) { ((GameObject)target).keep = true; }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject g in Engine.objects.ToArray())
            {
                if (type.IsInstanceOfType(g)) { found.Add(g); }
                found.AddRange(g.components.FindAll(type.IsInstanceOfType));
            }
            return found.ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool keep;
        public readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get { return GetComponent<Transform>(); } }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            Behaviour b = c as Behaviour;
            if (b != null)
            {
                Engine.Call(b, "Awake");
                b.awake = true;
                if (b.enabled) { Engine.Call(b, "OnEnable"); }
            }
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
            {
                if (c is T) { return c as T; }
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) { return Engine.objects.Find(g => g.tag == tag); }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            // Every component is tried, built-in ones too, so a Play message also plays
            // AudioSource and Animation here, while Unity sends messages to MonoBehaviour scripts
            // only.
            foreach (Component c in components.ToArray())
            {
                received |= Engine.Call(c, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        internal bool awake, started;
        bool on = true;

        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value) { return; }
                on = value;
                if (awake) { Engine.Call(this, value ? "OnEnable" : "OnDisable"); }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invoked { owner = this, method = methodName, time = Time.time + time }); }

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) { Engine.coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(this, routine)); }
        }

        public void StopAllCoroutines() { Engine.coroutines.RemoveAll(c => c.Key == this); }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 position;
        public Quaternion localRotation = Quaternion.identity;
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null) { parentTransform.children.Remove(this); }
                parentTransform = value;
                if (value != null) { value.children.Add(this); }
            }
        }

        public void Translate(Vector3 translation) { position += localRotation * translation; }
        public IEnumerator GetEnumerator() { return children.GetEnumerator(); }
    }

    public class Renderer : Component { public bool enabled = true; }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class MeshFilter : Component { public Mesh mesh; }
    public class Animation : Component
    {
        public bool isPlaying;
        public bool Play() { return isPlaying = true; }
    }

    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
        /// <summary>
        /// Computes nothing, while Unity rebuilds the mesh normals from its triangles.
        /// </summary>
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
    }

    public class Texture2D : Object { }
    public class AudioClip : Object { public float length; }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool mute;
        float startTime = float.MinValue;
        public void Play() { startTime = Time.time; }
        public bool isPlaying { get { return clip != null && Time.time < startTime + clip.length; } }
    }

    public struct Plane { }

    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    /// <summary>
    /// The type is ignored, so AddComponent adds nothing more, while Unity adds the required
    /// component too.
    /// </summary>
    public class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }
}
