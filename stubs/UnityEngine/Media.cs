// Stand-in for the Unity engine: animation, sound, art and cameras. Nothing is drawn or heard;
// each keeps the values set, so the host and the tests can read them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // SetTrigger plays the animation events that the scene gives for that trigger: each is called,
    // that many seconds later, on the behaviours of the animator's object.
    public class Animator : Behaviour
    {
        internal Dictionary<string, (float, string)[]> events = new Dictionary<string, (float, string)[]>();
        List<(int, string)> due = new List<(int, string)>();
        public string trigger;

        public void SetTrigger(string name)
        {
            trigger = name;
            if (isActiveAndEnabled && events.TryGetValue(name, out var list))
                foreach (var (seconds, method) in list) due.Add((Engine.frame + (int)Math.Ceiling(seconds * 60), method));
        }

        internal void Play()
        {
            foreach (var e in due.Where(e => e.Item1 <= Engine.frame).ToList())
            {
                due.Remove(e);
                Engine.SendAll(gameObject, e.Item2);
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public AudioClip played; // the last clip started, one-shots included
        public bool isPlaying;

        public void Play()
        {
            played = clip;
            isPlaying = true;
        }

        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { played = clip; }
    }

    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Material : Object
    {
        public Dictionary<string, float> values = new Dictionary<string, float>();

        public Material(string name) { this.name = name; }
        public void SetFloat(string name, float value) { values[name] = value; }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Camera : Behaviour
    {
        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); } }
    }
}

namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour
    {
        public double duration;
    }
}
