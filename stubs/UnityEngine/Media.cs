// Stand-in for the Unity engine's camera, sound and animation: a pinhole or orthographic camera on a
// 1280 x 800 screen, sounds that print when they start, an animator that sends its clip's event.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Component
    {
        public const float width = 1280f, height = 800f;
        public float aspect = width / height;
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 1f;

        /// <summary>The camera on the live object tagged MainCamera.</summary>
        public static Camera main
        {
            get { GameObject g = Engine.Live().FirstOrDefault(o => o.tag == "MainCamera" && o.activeInHierarchy); return g == null ? null : g.GetComponent<Camera>(); }
        }

        float Scale(float depth)
        {
            return orthographic ? (height / 2) / orthographicSize : (height / 2) / (depth * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float k = Scale(l.z);
            return new Vector3(width / 2 + l.x * k, height / 2 + l.y * k, l.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float k = Scale(position.z);
            var l = new Vector3((position.x - width / 2) / k, (position.y - height / 2) / k, position.z);
            return transform.position + transform.rotation * l;
        }
    }

    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f;
        float endsAt = -1f;

        public bool isPlaying { get { return Time.unscaledTime < endsAt; } }

        public void Play() { PlayOneShot(clip); }
        public void PlayOneShot(AudioClip sound)
        {
            if (sound == null) return;
            endsAt = Time.unscaledTime + sound.length;
            Engine.Print("sound " + gameObject.path + ": " + sound.name);
        }
        public void Stop() { endsAt = -1f; }
    }

    /// <summary>Plays one looping clip while enabled: every eventEvery seconds it sends eventName to its object.</summary>
    public class Animator : Component
    {
        public string eventName;
        public float eventEvery = 1f;
        float played;

        internal void Tick()
        {
            if (eventName == null) return;
            played += Time.deltaTime;
            if (played < eventEvery) return;
            played -= eventEvery;
            gameObject.SendMessage(eventName);
        }
    }
}
