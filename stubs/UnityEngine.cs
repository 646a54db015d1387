// Stand-in for Unity (UnityEngine and its SceneManagement, Events, EventSystems and UI) and for
// TextMeshPro: not the engine, only the types and members that src/ and example/ call, doing their
// work plainly. No rendering, assets, real audio or full physics.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>Marks a private field that the inspector sets.</summary>
    public class SerializeField : Attribute
    {
    }

    /// <summary>Groups fields in the inspector; nothing here.</summary>
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public enum FindObjectsSortMode
    {
        None,
        InstanceID
    }

    /// <summary>Base of what a scene holds; converts to false once destroyed.</summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object obj) => obj is not null && !(obj is Component c ? c.gameObject : obj).destroyed;

        /// <summary>The object leaves, with its children, at the end of the frame.</summary>
        public static void Destroy(GameObject obj) => obj.doomed = true;

        public static void DontDestroyOnLoad(Component target) => target.transform.Root.keptOnLoad = true;

        /// <summary>A new active object with the original's tag and copies of its components.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.transform.position = position;
            foreach (var component in original.components)
            {
                var clone = (Component)component.MemberwiseClone();
                clone.started = false;
                copy.Add(clone);
            }
            return copy;
        }

        /// <summary>Components of type T on the scene's active objects, oldest first.</summary>
        public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) =>
            GameObject.live.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>().ToArray();

        public static T FindAnyObjectByType<T>() => FindObjectsByType<T>(FindObjectsSortMode.None).FirstOrDefault();

        public static T FindObjectOfType<T>() => FindAnyObjectByType<T>();
    }

    /// <summary>A part of a GameObject.</summary>
    public class Component : Object
    {
        internal bool started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>A script: Engine calls its messages (Awake, Start, Update, ...) by name.</summary>
    public class MonoBehaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>An object of the scene, live from its making until destroyed.</summary>
    public class GameObject : Object
    {
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool doomed;
        internal bool keptOnLoad;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            live.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            Engine.Send(component, "Awake");
            return component;
        }
    }

    /// <summary>World position and parent of a GameObject.</summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Transform parent;

        internal GameObject Root => parent == null ? gameObject : parent.Root;

        public void Translate(Vector3 translation) => position += translation;
    }

    public struct Vector3
    {
        public float x;
        public float y;

        public Vector3(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector3 up => new Vector3(0f, 1f);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp(t, 0f, 1f);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 up => new Vector2(0f, 1f);

        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    /// <summary>Float helpers.</summary>
    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    /// <summary>Random numbers, from System.Random.</summary>
    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        public static float value => (float)generator.NextDouble();

        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    /// <summary>Frame time: Engine.Step sets deltaTime to its step times timeScale.</summary>
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
    }

    /// <summary>A sound, known by its name.</summary>
    public class AudioClip : Object
    {
    }

    /// <summary>The speaker's stand-in: a played clip's name goes to standard output.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;

        public void Play() => Console.WriteLine(clip.name);

        public void PlayOneShot(AudioClip clip) => Console.WriteLine(clip.name);
    }

    /// <summary>Keeps its bools and triggers; GetBool reads both.</summary>
    public class Animator : Component
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => parameters[name] = value;

        public void SetTrigger(string name) => parameters[name] = true;

        public bool GetBool(string name) => parameters.GetValueOrDefault(name);
    }

    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    /// <summary>A body: a Dynamic one falls (see Engine).</summary>
    public class Rigidbody2D : Component
    {
        internal float fallSpeed;
        public RigidbodyType2D bodyType;
    }

    /// <summary>A box of this size, centred on the transform; a trigger or solid.</summary>
    public class Collider2D : Component
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1f, 1f);
    }

    /// <summary>What OnCollisionEnter2D is told: the other object.</summary>
    public class Collision2D
    {
        public GameObject gameObject;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    /// <summary>Scenes are build indices that the host fills on sceneLoaded.</summary>
    public static class SceneManager
    {
        static Scene active;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (var gameObject in GameObject.live.Where(g => !g.transform.Root.keptOnLoad).ToList())
            {
                Engine.Remove(gameObject);
            }
            active = new Scene { buildIndex = sceneBuildIndex };
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>Keeps its listeners and calls them on Invoke.</summary>
    public class UnityEvent
    {
        UnityAction listeners;

        public void AddListener(UnityAction call) => listeners += call;

        public void Invoke() => listeners?.Invoke();
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>A press or release; carries nothing here.</summary>
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    /// <summary>A UI button; src/ only declares one.</summary>
    public class Button : MonoBehaviour
    {
    }
}

namespace TMPro
{
    /// <summary>A UI text: its string, not drawn.</summary>
    public class TMP_Text : UnityEngine.Component
    {
        public string text = "";
    }
}
