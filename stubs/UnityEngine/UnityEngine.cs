// A plain stand-in for the Unity engine, which is not to be had here: only the members that the
// game's scripts and the start in example/ call, written from those callers. The scene is a list in
// memory, a sound is a line of text and nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// The scene: every GameObject made and not destroyed.
        /// </summary>
        internal static readonly List<GameObject> Scene = new List<GameObject>();

        public string name;

        /// <summary>
        /// Copies a GameObject with copies of its components, at the given position.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = (GameObject) original;
            var copy = new GameObject(source.name + "(Clone)");
            copy.transform.position = position;
            foreach (var component in source.Components)
                copy.Components.Add(component.CopyTo(copy));
            return copy;
        }

        public static void Destroy(Object obj)
        {
            Scene.Remove(obj as GameObject);
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return Scene.Cast<Object>().Concat(Scene.SelectMany(g => g.Components))
                .Where(type.IsInstanceOfType).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();

        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Scene.Add(this);
        }

        public static GameObject Find(string name)
        {
            return Scene.FirstOrDefault(g => g.name == name);
        }

        public Component GetComponent(string type)
        {
            return Components.FirstOrDefault(c => c.GetType().Name == type);
        }

        public Component GetComponent(Type type)
        {
            return Components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            Components.Add(component);
            return component;
        }

        /// <summary>
        /// Calls the named method, public or private, on each component that has one.
        /// </summary>
        public void SendMessage(string methodName)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (var component in Components.ToArray())
            {
                var method = component.GetType().GetMethod(methodName, flags, null, Type.EmptyTypes, null);
                if (method != null)
                    method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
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

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        internal Component CopyTo(GameObject owner)
        {
            var copy = (Component) MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class BoxCollider2D : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// The speaker's stand-in: one line naming the object that plays.
        /// </summary>
        public void Play()
        {
            Console.WriteLine("sound: " + gameObject.name);
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize;
        public int pixelWidth;
        public int pixelHeight;

        public static Camera main
        {
            get { return (Camera) FindObjectsOfType(typeof(Camera)).FirstOrDefault(); }
        }

        /// <summary>
        /// Orthographic: the screen's centre is the camera's position, its height 2 * orthographicSize.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var unitsPerPixel = 2 * orthographicSize / pixelHeight;
            return new Vector3(transform.position.x + (position.x - pixelWidth / 2f) * unitsPerPixel,
                transform.position.y + (position.y - pixelHeight / 2f) * unitsPerPixel, position.z);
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
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y) : this(x, y, 0f)
        {
        }

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Quaternion
    {
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        /// <summary>
        /// Set by the host for each frame.
        /// </summary>
        public static Touch[] touches = new Touch[0];
    }

    /// <summary>
    /// Kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> Ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Ints[key] = value;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }
}
