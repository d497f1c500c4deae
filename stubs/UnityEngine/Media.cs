// Stand-in for the Unity engine, written for this project: animation, sound, sprites, trails and UI
// text. Nothing is drawn or heard; each keeps what it was told, so that a reader can see it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1;
        public List<string> triggers = new List<string>();
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public void SetTrigger(string name) => triggers.Add(name);
        public void SetBool(string name, bool value) => values[name] = value ? 1 : 0;
        public void SetFloat(string name, float value) => values[name] = value;
        public bool GetBool(string name) => GetFloat(name) != 0;
        public float GetFloat(string name) => values.TryGetValue(name, out float value) ? value : 0;
    }

    public class AudioSource : Behaviour
    {
        public int plays;
        public List<AudioClip> oneShots = new List<AudioClip>();

        public void Play() => plays++;
        public void PlayOneShot(AudioClip clip) => oneShots.Add(clip);
    }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class TrailRenderer : Component
    {
        public bool enabled = true;
        public Color startColor, endColor;

        /// <summary>A stand-in trail keeps no points, so there is nothing to clear.</summary>
        public void Clear() { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public Color color = Color.white;
    }
}
