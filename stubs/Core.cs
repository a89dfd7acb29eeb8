// Stand-in for the core of UnityEngine: objects, components, scripts, transforms, attributes,
// time, logging, the application, saved preferences and the achievements service (Social).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // A copy of original with its children and components, made active if original is
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = original.Copy(null, "(Clone)");
            Engine.Enable(copy);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy =>
            activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (value) Engine.Enable(this);
            else Engine.Disable(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default;
        }

        public T[] GetComponents<T>() => components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            Engine.Enable(this);
            return c;
        }

        // Calls the method on every script of this object that has it
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray()) Engine.Call(c, methodName, value);
        }

        internal GameObject Copy(Transform parent, string suffix)
        {
            GameObject copy = new GameObject(name + suffix) { tag = tag, activeSelf = activeSelf };
            copy.transform.SetParent(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            foreach (Component c in components)
            {
                if (c is Transform) continue;
                Component k = (Component)c.Clone();
                k.gameObject = copy;
                k.awoken = k.started = k.live = false;
                copy.components.Add(k);
            }
            foreach (Transform child in transform) child.gameObject.Copy(copy.transform, "");
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool awoken, started, live;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal object Clone() => MemberwiseClone();
        // The engine's own work when the component becomes active, and on each frame
        internal virtual void Enabled() { }
        internal virtual void Step(float deltaTime) { }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
    }

    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Transform parent { get; private set; }
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
        public Vector3 forward => rotation * new Vector3(0, 0, 1);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        // Keeps the world position and rotation
        public void SetParent(Transform newParent)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
            position = p;
            rotation = r;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        // The frame's step times timeScale
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static event Action quitting;
        public static int loadedLevel => SceneManagement.SceneManager.current;
        /// <summary>
        /// Quit here only raises quitting and the process keeps running, unlike a built Unity
        /// player, which closes.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
        internal static void Reset() => quitting = null;
    }

    // Kept in memory for as long as the process runs
    public static class PlayerPrefs
    {
        /// <summary>
        /// Nothing is written to disk, so values are lost when the process ends, unlike Unity's
        /// PlayerPrefs, which survive a restart.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    // The achievements service: keeps each achievement reported complete and answers true
    public static class Social
    {
        internal static readonly List<string> reported = new List<string>();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (progress >= 100 && !reported.Contains(achievementID)) reported.Add(achievementID);
            // The callback gets true for every report here, while the real service can answer
            // false.
            callback(true);
        }

        /// <summary>
        /// Only logs the IDs reported so far instead of opening the platform's achievements screen.
        /// </summary>
        public static void ShowAchievementsUI() => Debug.Log("Achievements: " + string.Join(", ", reported));
    }
}
