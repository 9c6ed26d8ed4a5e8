// Stand-in for the Unity engine (not Unity itself): animators, legacy animations, audio, renderers,
// canvases and the UI widgets, holding the state that the game's scripts set and read.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1;
        [System.NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        [System.NonSerialized] string state = "";

        public Vector3 rootPosition { get { return transform.position; } }

        /// <summary>A trigger reads true through GetBool until ResetTrigger.</summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters[name] = false; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) ? (float)v : 0; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) ? (int)v : 0; }

        public void Play(string stateName) { state = stateName; }
        /// <summary>
        /// The layerIndex argument is ignored, so every layer reports the one state last given to
        /// Play.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(state); }
    }

    /// <summary>A state's tag is its name.</summary>
    public struct AnimatorStateInfo
    {
        readonly string tag;
        internal AnimatorStateInfo(string tag) { this.tag = tag; }
        public bool IsTag(string tag) { return this.tag == tag; }
    }

    public class Animation : Behaviour
    {
        [System.NonSerialized] string playing;
        [System.NonSerialized] readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        /// <summary>
        /// Play always returns true and records any name, while Unity returns false when the
        /// animation has no such clip.
        /// </summary>
        public bool Play(string animation) { playing = animation; return true; }
        public bool IsPlaying(string name) { return playing == name; }

        public AnimationState this[string name]
        {
            get
            {
                // An unknown name makes and keeps a new state here, where Unity's indexer gives
                // null.
                if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState();
                return s;
            }
        }
    }

    public class AnimationState
    {
        public float speed = 1;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>A clip plays for its length in real time, or until Stop.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public float spatialBlend;
        [System.NonSerialized] AudioClip sounding;
        [System.NonSerialized] double endsAt;

        public bool isPlaying { get { return sounding != null && Engine.realTime < endsAt; } }

        public void Play() { Sound(clip); }
        public void PlayOneShot(AudioClip oneShot) { Sound(oneShot); }
        public void Stop() { sounding = null; }

        void Sound(AudioClip c)
        {
            sounding = c;
            endsAt = Engine.realTime + (c == null ? 0 : c.length);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    public class Canvas : Behaviour { }

    public class Sprite : Object { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}
