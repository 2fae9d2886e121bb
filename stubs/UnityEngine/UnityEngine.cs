// A plain stand-in for the Unity engine, not Unity itself: only what the game's scripts, the example and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum KeyCode { W, A, S, D, Escape }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero => new(0, 0);
        public static Vector2 up => new(0, 1);
        public static Vector2 down => new(0, -1);
        public static Vector2 left => new(-1, 0);
        public static Vector2 right => new(1, 0);
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
        public override string ToString() => $"({x + 0f}, {y + 0f})";
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => new(0, 0, 0);
        public override string ToString() => $"({x + 0f}, {y + 0f}, {z + 0f})";
    }

    public record struct Bounds(Vector3 min, Vector3 max);

    public static class Mathf
    {
        public static float Round(float f) => MathF.Round(f);
    }

    public static class Random
    {
        static System.Random random = new();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float deltaTime, timeScale = 1f, fixedDeltaTime = 0.02f;
    }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live in memory only, unlike Unity, which keeps PlayerPrefs between runs.
        /// </summary>
        static Dictionary<string, int> values = new();
        public static void SetInt(string key, int value) => values[key] = value;
        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out var value) ? value : defaultValue;
        public static void DeleteAll() => values.Clear();
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    public class Object
    {
        public static T Instantiate<T>(T original) where T : Component
        {
            var from = original.gameObject;
            // The copy keeps the original's name, unlike Unity, which appends "(Clone)".
            var copy = new GameObject(from.name) { tag = from.tag, activeSelf = from.activeSelf };
            copy.components = from.components.Select(c => c.CopyTo(copy)).ToList();
            copy.transform = (Transform)copy.components[0];
            return (T)copy.components[from.components.IndexOf(original)];
        }

        /// <summary>
        /// Removes the object at once, unlike Unity, which delays destruction until after the
        /// current update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.objects.Remove((GameObject)obj);
            Engine.pending.Remove((GameObject)obj);
        }
    }

    public class GameObject : Object
    {
        public string name, tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform;
        internal List<Component> components = new();

        public GameObject(string name, bool inScene = true)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inScene) Engine.pending.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        internal Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localPosition { get => position; set => position = value; }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// Each later frame resumes the routine whatever it yielded, unlike Unity, which honours
        /// yielded waits such as WaitForSeconds.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) Engine.routines.Add((this, routine));
        }

        internal void Send(string message, params object[] args) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    public class Collider2D : Component { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new(1, 1);

        public Bounds bounds
        {
            get
            {
                var p = transform.position;
                return new(new(p.x - size.x / 2, p.y - size.y / 2, p.z), new(p.x + size.x / 2, p.y + size.y / 2, p.z));
            }
        }
    }

    public class AudioSource : Component
    {
        public void Play() => Engine.played.Add(gameObject.name);
    }

    public class ParticleSystem : Component
    {
        public void Play() => Engine.played.Add(gameObject.name);
    }

    /// <summary>
    /// The host's side of the stand-in: the scene's objects, and one frame of a fixed physics step.
    /// </summary>
    public static class Engine
    {
        public static bool quit;
        public static List<string> played = new();
        internal static List<GameObject> objects = new(), pending = new();
        internal static List<(MonoBehaviour owner, IEnumerator routine)> routines = new();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new();

        public static void Press(KeyCode key) => Input.down.Add(key);

        internal static void Load(int index)
        {
            objects.Clear();
            pending.Clear();
            routines.Clear();
            touching.Clear();
            SceneManagement.SceneManager.scenes[index]();
        }

        public static void Frame()
        {
            objects.AddRange(pending);
            pending.Clear();
            var resume = routines.ToList();
            foreach (var behaviour in Live(objects))
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            if (Time.timeScale > 0)
            {
                foreach (var behaviour in Live(objects)) behaviour.Send("FixedUpdate");
                Contacts();
            }
            foreach (var behaviour in Live(objects)) behaviour.Send("Update");
            foreach (var running in resume)
            {
                if (!objects.Contains(running.owner.gameObject) || !running.routine.MoveNext()) routines.Remove(running);
            }
            Input.down.Clear();
        }

        static IEnumerable<MonoBehaviour> Live(IEnumerable<GameObject> from) =>
            from.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList()
                .Where(b => b.gameObject.activeSelf && objects.Contains(b.gameObject));

        /// <summary>
        /// Any overlapping pair of active boxes raises OnTriggerEnter2D on both sides, unlike
        /// Unity, which needs a trigger collider and a Rigidbody2D.
        /// </summary>
        static void Contacts()
        {
            var boxes = objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<BoxCollider2D>()).ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    Bounds a = boxes[i].bounds, b = boxes[j].bounds;
                    if (a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y) now.Add((boxes[i], boxes[j]));
                }
            }
            var entered = now.Except(touching).ToList();
            touching = now;
            foreach (var (a, b) in entered)
            {
                foreach (var behaviour in Live(new[] { a.gameObject })) behaviour.Send("OnTriggerEnter2D", b);
                foreach (var behaviour in Live(new[] { b.gameObject })) behaviour.Send("OnTriggerEnter2D", a);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer
    {
        Dictionary<string, float> values = new();

        /// <summary>
        /// Accepts any name and returns true, unlike Unity, which returns false for a parameter
        /// that is not exposed.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static List<Action> scenes = new();

        /// <summary>
        /// Builds the scene at once, unlike Unity, where a load completes in the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.Load(sceneBuildIndex);
    }
}
