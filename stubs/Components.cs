// Stand-in of the engine: the built-in components. They keep their state; nothing is drawn or
// heard, and the physics only moves bodies by their velocity.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private Dictionary<string, object> parameters = new Dictionary<string, object>();

        /// <summary>
        /// The state last started with Play; it plays no clips.
        /// </summary>
        public string state { get; private set; }

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0f;
        // A trigger stays set, as nothing here consumes it.
        public void SetTrigger(string name) => parameters[name] = true;
        public void Play(string stateName, int layer, float normalizedTime) => state = stateName;

        /// <summary>
        /// The bools and triggers that are set.
        /// </summary>
        public IEnumerable<string> setParameters => parameters.Where(p => p.Value is bool b && b).Select(p => p.Key);

        internal override Component Clone()
        {
            var copy = (Animator)base.Clone();
            copy.parameters = new Dictionary<string, object>(parameters);
            return copy;
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute, loop, playOnAwake = true;
        private double startedAt = double.NaN, oneShotEnd;
        private AudioClip oneShot;

        // Sound plays in real time, whatever the time scale.
        public bool isPlaying => clip != null && !double.IsNaN(startedAt) && (loop || Engine.unscaledTime - startedAt < clip.length);

        /// <summary>
        /// The clip of the last PlayOneShot while it still sounds.
        /// </summary>
        public AudioClip playingOneShot => Engine.unscaledTime < oneShotEnd ? oneShot : null;

        public void Play() => startedAt = Engine.unscaledTime;
        public void Stop() => startedAt = double.NaN;

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            oneShot = clip;
            oneShotEnd = Engine.unscaledTime + clip.length;
        }

        internal override void Message(string methodName, object value)
        {
            if (methodName == "OnEnable" && playOnAwake)
            {
                Play();
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool simulated = true;
        private Vector2? target;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void MovePosition(Vector2 position) => target = position;

        // One physics step: to the MovePosition target if one is set, else along the velocity.
        internal void Step()
        {
            if (!simulated)
            {
                return;
            }
            position = target ?? position + velocity * Time.fixedDeltaTime;
            target = null;
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
    }

    public class CapsuleCollider2D : Collider2D
    {
    }

    public sealed class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        /// <summary>
        /// A plain orthographic mapping of the camera's view onto the screen in pixels.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            float halfWidth = orthographicSize * Screen.width / Screen.height;
            return new Vector3((d.x / halfWidth + 1) * 0.5f * Screen.width, (d.y / orthographicSize + 1) * 0.5f * Screen.height, d.z);
        }
    }

    public class Canvas : Behaviour
    {
    }
}
