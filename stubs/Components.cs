// Stand-in for UnityEngine's built-in components and assets: sound, animation, cameras, physics
// parts, renderers and the art placeholders (Sprite, Texture, AudioClip, Material).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }
    public class Sprite : Object { }
    public class Texture : Object { }
    public class Rigidbody : Component { }
    public class Collider : Component { }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Camera : Behaviour
    {
        // Every layer at first
        public int cullingMask = -1;
    }

    // Makes no sound: a one-shot is logged, and isPlaying tells whether Play or Stop came last
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => Debug.Log("sound " + clip?.name);
    }

    // States are names; the host gives the entry state and the events that a state sends after a time
    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, (float length, string method)> events = new Dictionary<string, (float, string)>();
        float stateTime;
        bool sent;

        public string entryState;
        public string currentState { get; private set; }

        public void Play(string stateName)
        {
            currentState = stateName;
            stateTime = 0f;
            sent = false;
        }

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
        public void SetTrigger(string name) => bools[name] = true;

        // After state has played for length seconds, method is sent to this object
        public void AddEvent(string state, float length, string method) => events[state] = (length, method);

        internal override void Enabled()
        {
            if (entryState != null) Play(entryState);
        }

        internal override void Step(float deltaTime)
        {
            stateTime += deltaTime;
            if (!sent && currentState != null && events.TryGetValue(currentState, out var e) && stateTime >= e.length)
            {
                sent = true;
                gameObject.SendMessage(e.method);
            }
        }
    }
}

namespace UnityEngine.AI
{
    // Moves its transform by its velocity each frame
    public class NavMeshAgent : Behaviour
    {
        public Vector3 velocity;
        internal override void Step(float deltaTime) => transform.position = transform.position + velocity * deltaTime;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public AudioMixerSnapshot currentSnapshot;
        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool ClearFloat(string name) => values.Remove(name);
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer;
        public void TransitionTo(float timeToReach) => audioMixer.currentSnapshot = this;
    }
}
