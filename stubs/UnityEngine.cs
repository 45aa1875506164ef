// Stand-in for the Unity engine, which these machines don't have: a plain replacement of just the
// members that the scripts in src/ and the example call. It renders nothing and plays no sound.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    #region Objects

    public class Object
    {
        /// <summary>
        /// Copies the object with its components, named as Unity names its copies.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.position = position;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components)
            {
                // Fields are copied one for one, so a reference to the original or its components
                // still points there; Unity redirects such references to the copy.
                copy.components.Add(component.CopyTo(copy));
            }
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Only whole objects are removed, and at once; Unity also destroys a single component
            // and delays destruction until after the current Update loop.
            GameObject.scene.Remove(obj as GameObject);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return GameObject.scene.Where(o => o.activeSelf).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class GameObject : Object
    {
        // Every live object, in the order it was made: the scene.
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public string name;
        public string tag = "Untagged";
        public Transform transform = new Transform();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            scene.Add(this);
        }

        public GameObject gameObject => this;

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            return scene.FirstOrDefault(o => o.activeSelf && o.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return scene.FirstOrDefault(o => o.activeSelf && o.tag == tag);
        }

        /// <summary>
        /// Calls the method of that name on each behaviour of an active object, private ones too.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            // Nothing is reported when no behaviour has the method; Unity's default SendMessage
            // logs an error then.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                if (activeSelf)
                {
                    behaviour.Receive(methodName, value);
                }
            }
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class Transform
    {
        /// <summary>
        /// A field, so transform.position.z = -10f sets it in place; Unity's position is a
        /// property, and such a line does not compile there.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        internal void Receive(string methodName, object value)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            object[] args = method?.GetParameters().Length == 1 ? new[] { value } : null;
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    #endregion

    #region The Frame

    /// <summary>
    /// The host's side of the engine: clears the scene and runs one frame with the keys held.
    /// </summary>
    public static class Engine
    {
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        public static void Reset()
        {
            GameObject.scene.Clear();
            started.Clear();
            Physics2D.Clear();
            // Twice, so no key counts as held on the frame before either.
            Input.Hold();
            Input.Hold();
            Time.timeScale = 1f;
            Time.frameCount = 0;
            Application.loadedLevelName = "";
        }

        public static void Frame(params KeyCode[] held)
        {
            Input.Hold(held);
            Broadcast("Start", b => started.Add(b));
            if (Time.timeScale != 0f)
            {
                Broadcast("FixedUpdate", started.Contains);
                Physics2D.Step(Time.fixedDeltaTime);
            }
            Broadcast("Update", started.Contains);
            Time.frameCount++;
        }

        static void Broadcast(string methodName, Func<MonoBehaviour, bool> when)
        {
            foreach (GameObject o in GameObject.scene.ToList())
            {
                foreach (MonoBehaviour behaviour in o.components.OfType<MonoBehaviour>().ToList())
                {
                    if (o.activeSelf && when(behaviour))
                    {
                        behaviour.Receive(methodName, null);
                    }
                }
            }
        }
    }

    public static class Time
    {
        // One frame is one step of Unity's default fixed timestep.
        public static readonly float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static int frameCount;

        /// <summary>
        /// Fixed at 0.02 s, scaled; Unity measures the real time of the last frame.
        /// </summary>
        public static float deltaTime => fixedDeltaTime * timeScale;
    }

    public enum KeyCode
    {
        Space = 32,
        A = 97,
        D = 100,
        F = 102,
        S = 115,
        W = 119
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> before = new HashSet<KeyCode>();

        internal static void Hold(params KeyCode[] keys)
        {
            before = held;
            held = new HashSet<KeyCode>(keys);
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);

        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && before.Contains(key);
    }

    #endregion

    #region Values

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);

        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2})");
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public static class Mathf
    {
        /// <summary>
        /// Moves current toward target over Time.deltaTime as a critically damped spring whose
        /// frequency is 2 / smoothTime, solved exactly for the step.
        /// </summary>
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
        {
            float omega = 2f / smoothTime;
            float t = Time.deltaTime;
            float offset = current - target;
            float slope = currentVelocity + omega * offset;
            // Unity approximates this exponential with a polynomial and also caps the speed and
            // stops overshoot past the target, so its values differ slightly.
            float decay = (float)Math.Exp(-omega * t);
            currentVelocity = (currentVelocity - omega * slope * t) * decay;
            return target + (offset + slope * t) * decay;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    #endregion

    #region Services

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static string loadedLevelName = "";

        // Scenes are not written here: the name is only recorded.
        public static void LoadLevel(string name)
        {
            loadedLevelName = name;
            Debug.Log("level loaded: " + name);
        }
    }

    // The speaker's stand-in: playing and stopping write the source's name.
    public class AudioSource : Component
    {
        /// <summary>
        /// Stays true until Stop; in Unity it turns false when the clip finishes.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("sound plays: " + gameObject.name);
        }

        public void Stop()
        {
            isPlaying = false;
            Debug.Log("sound stops: " + gameObject.name);
        }
    }

    public class Animator : Component
    {
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        public void SetInteger(string name, int value) => integers[name] = value;

        public int GetInteger(string name) => integers.GetValueOrDefault(name);
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SpaceAttribute : Attribute
    {
    }

    public class SerializeField : Attribute
    {
    }

    #endregion
}
